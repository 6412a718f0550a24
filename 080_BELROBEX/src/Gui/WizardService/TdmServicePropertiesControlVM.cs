/*
 * View model for the properties of a TDM service in the wizard: it builds a single "Tdm" table
 * from the wizard data and adds it to the inherited Tables. It also exposes flags that the view
 * binds to for hitless switching, short-haul ports and serial or optical low-speed interfaces.
 */
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardService
{
    public partial class TdmServicePropertiesControlVM : ServicePropertiesControlVM
    {
        public Monitoring Tdm { get; set; }

        public bool HasHitlessSwitching { get; private set; }

        public bool HasHitlessSwitchingAndExpertEnabled
        {
            // Read on every access, so it follows the application's expert mode as it changes.
            get { return HasHitlessSwitching && Statics.ItsIModel.AppExpertMode; }
        }

        public bool SupportsShortHaulPort1 { get; private set; }
        public bool SupportsShortHaulPort2 { get; private set; }

        /// <summary>
        /// True if either interface flag is set.
        /// </summary>
        public bool IsSerialOrOls { get { return IsSerial || IsOpticalLowSpeed; } }
        public bool IsSerial { get; private set; }
        public bool IsOpticalLowSpeed { get; private set; }

        public TdmServicePropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true)
            : base(data, graph, false)
        {
            TdmWizardDataHandler handler = new TdmWizardDataHandler(data);

            Tdm = new Monitoring("Tdm") {Collection = GetTdmTable(handler)};
            Tables.Add(Tdm);

            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
