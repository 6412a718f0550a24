using BELROBEX.Common;
using BELROBEX.Gui.MSTP;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MSTP.Wizard
{
    /// <summary>
    /// Draws an MSTP instance in the service graph as its region is drawn (GuiRegionInfo); its
    /// properties, monitor and protocol list are those of the instance.
    /// </summary>
    public class GuiMstpInfo : GuiRegionInfo
    {
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new MstpPropertiesControlVM(data, true);
        }

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return new MstpMonitor(data as MstpMonitoringData);
        }

        public override BaseControl CustomProtocolControlVM()
        {
            return new MstpCustomProtocolControlVM();
        }
    }
}
