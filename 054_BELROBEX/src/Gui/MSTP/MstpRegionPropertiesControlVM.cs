/*
 * Shows MSTP region settings from wizard data as one table with a row per selected service, each
 * placed under the created protocol and grouped by a header made from the region name and
 * revision. The constructor builds the table through an MstpDataHandler and runs Refresh and
 * CheckFirstTable only when performRefresh is set.
 */
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using System.Collections.ObjectModel;

namespace BELROBEX.Gui.MSTP
{
    public class MstpRegionPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring RegionProperties { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetRegionPropsTable(MstpDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            Protocol protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);
            // An empty selection gives an empty table; unlike the instance tables, no placeholder
            // row is added.
            foreach (Address serviceAddress in handler.SelectedServices)
            {
                GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(serviceAddress);
                var row = new ElementPropertyRowTag(service, protocol);
                // The header is the same for every row, since it depends only on the region name
                // and revision.
                string header = string.Format(GuiRD.GuiTranslation.Translate("MstpRegionPropertiesGroupHeaderFormat", GuiRD.ModuleType.Wizard), handler.RegionName, handler.RegionRevision);
                row.AddValue("IST", header);
                row.AddValue("Name", string.Format(GuiRD.GuiTranslation.Translate("MstpRegionPropertiesServiceNameFormat", GuiRD.ModuleType.Wizard), serviceAddress.Name));                
                collection.Add(row);
            }
            return collection;
        }

        public MstpRegionPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            var handler = new MstpDataHandler(data as MstpWizardData);

            RegionProperties = new Monitoring("RegionProperties") { Collection = GetRegionPropsTable(handler) };
            Tables.Add(RegionProperties);

            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
