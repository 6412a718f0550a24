/*
 * Shows MSTP region monitoring as a single table titled "MSTP Regions". A data handler reads the
 * monitoring data, and one row is built for each service. Each row carries a formatted region name
 * and revision under "IST" and the formatted service name under "VlanId".
 */
using System.Collections.ObjectModel;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    public class MstpRegionMonitoringControlVM : MonitoringControlVM
    {
        public Monitoring RegionProperties { get; set; }

        /// <summary>
        /// Each row is bound to the configured model element for its service. The header text is
        /// the same on every row because it uses only the region's name and revision.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetRegionPropertiesTable(MstpMonitoringDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> elementTable = new ObservableCollection<ElementPropertyRowTag>();
            foreach (var service in handler.Services)
            {
                var configElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(service);
                ElementPropertyRowTag tag = new ElementPropertyRowTag(configElement, (string)null);

                string header = string.Format(GuiTranslation.Translate("MstpRegionPropertiesGroupHeaderFormat", ModuleType.Wizard), handler.RegionName, handler.RegionRevision);
                tag.AddValue("IST", header);

                string serviceName = string.Format(GuiTranslation.Translate("MstpRegionPropertiesServiceNameFormat", ModuleType.Wizard), service.Name);
                tag.AddValue("VlanId", serviceName);

                elementTable.Add(tag);
            }
            return elementTable;
        }

        /// <summary>
        /// With performRefresh false the table is filled but Refresh is skipped. CheckFirstTable
        /// runs in either case, after the table has been added.
        /// </summary>
        public MstpRegionMonitoringControlVM(MstpMonitoringData data, bool performRefresh = true)
        {
            var handler = new MstpMonitoringDataHandler(data);
            RegionProperties = new Monitoring("MSTP Regions")
            {
                Collection = GetRegionPropertiesTable(handler),
            };
            Tables.Add(RegionProperties);

            if (performRefresh)
            {
                Refresh();
            }

            CheckFirstTable();
        }
    }
}
