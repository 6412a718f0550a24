/*
 * Builds a properties view model with two tables from ring wizard data. SelectedPortsAndService
 * holds at most one row, for the created protocol, and AvailableServices holds one row per service
 * key in the handler's DataServices. The constructor also copies the handler's port-based flag
 * into PortBased. When performRefresh is false, neither Refresh nor CheckFirstTable runs.
 */
using System.Collections.ObjectModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;

namespace BELROBEX.Gui.MRP
{
    public class RGERPPropertiesControlVM : MonitoringControlVM
    {
        #region Members

        public Monitoring SelectedPortsAndService { get; set; }

        public Monitoring AvailableServices { get; set; }

        public bool PortBased { get; set; }

        #endregion

        #region Fill model  elements

        private ObservableCollection<ElementPropertyRowTag> GetSelectedElements(RGERPDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> nodes = new ObservableCollection<ElementPropertyRowTag>();

            // A null port list leaves the table empty, while an empty list still yields the row
            // with both port cells blank.
            if (handler.InsertedPorts != null)
            {
                ElementPropertyRowTag pro = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol));
                pro.AddValue("SelectedService", handler.SelectedServiceAddress.Name);
                // Only the first two ports are shown: with one port, Port2 is an empty string, and
                // a third port is not displayed.
                pro.AddValue("Port1", handler.InsertedPorts.Count > 0 ? handler.InsertedPorts[0].ToString() : string.Empty);
                pro.AddValue("Port2", handler.InsertedPorts.Count > 1 ? handler.InsertedPorts[1].ToString() : string.Empty);
                pro.AddValue("RingId", handler.RingId.ToString());
                nodes.Add(pro);
            }

            return nodes;
        }

        private ObservableCollection<ElementPropertyRowTag> GetAvailableServices(RGERPDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> nodes = new ObservableCollection<ElementPropertyRowTag>();

            if (handler.DataServices != null)
            {
                // Only the dictionary keys are used, each resolved to a configured service, and
                // the values are ignored.
                foreach (Common.Address a in handler.DataServices.Keys)
                {
                    ElementPropertyRowTag serv = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(a));
                    nodes.Add(serv);
                }
            }

            return nodes;
        }

        #endregion

        public RGERPPropertiesControlVM(RGERPWizardData data, bool performRefresh = true)
        {
            RGERPDataHandler handler = new RGERPDataHandler(data);
            PortBased = handler.IsPortBased;

            // Tables are added in this order, so SelectedPortsAndService is the first table.
            SelectedPortsAndService = new Monitoring("SelectedPortsAndService")
            {
                Collection = GetSelectedElements(handler)
            };
            Tables.Add(SelectedPortsAndService);

            AvailableServices = new Monitoring("AvailableServices")
            {
                Collection = GetAvailableServices(handler)
            };
            Tables.Add(AvailableServices);

            if (performRefresh)
            {
                Refresh();

                CheckFirstTable();
            }
        }
    }
}
