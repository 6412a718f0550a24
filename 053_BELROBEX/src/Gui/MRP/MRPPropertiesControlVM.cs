/*
 * View model that shows an MRP configuration as two tables: the chosen service with its ring ports
 * and VLAN, and the services available for selection. Both tables are filled once in the
 * constructor from an MRPDataHandler built over the given wizard data. The handler is not kept in
 * a field, so later changes to it do not reach these tables.
 */
using System;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public class MRPPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring SelectedPortsAndService { get; set; }
        public Monitoring AvailableServices { get; set;}
        public bool PortBased { get; set; }

        /// <summary>
        /// Yields zero or one row: a row only when InsertedPorts is set, tagged with the configured
        /// protocol at CreatedProtocol. InsertedPorts must then hold at least two entries, because
        /// indices 0 and 1 are read. All values are stored as strings.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetSelectedElements(MRPDataHandler handler)
        {
            var selectedElements = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.InsertedPorts != null)
            {
                var newElement = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Protocol>(handler.CreatedProtocol), (string)null);
                newElement.AddValue("SelectedService", handler.SelectedServiceAddress.Name);
                newElement.AddValue("Port1", handler.InsertedPorts[0].ToString());
                newElement.AddValue("Port2", handler.InsertedPorts[1].ToString());
                newElement.AddValue("VlanId", handler.VlanId.ToString());
                selectedElements.Add(newElement);
            }

            return selectedElements;
        }

        /// <summary>
        /// Produces one row per DataServices key that resolves to a configured service; keys with
        /// no configured service are dropped. A null DataServices gives an empty collection.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetAvailableServices(MRPDataHandler handler)
        {
            var availableServices = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.DataServices != null)
            {
                foreach (Address dataService in handler.DataServices.Keys)
                {
                    var newElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(dataService);
                    if (newElement != null)
                    {
                        var tag = new ElementPropertyRowTag(newElement, (string)null);
                        availableServices.Add(tag);
                    }
                }
            }

            return availableServices;
        }

        public MRPPropertiesControlVM (MRPWizardData data, Boolean performRefresh = true)
        {
            var dataHandler = new MRPDataHandler (data);

            // PortBased is copied once here and is not updated from the handler afterwards.
            PortBased = dataHandler.IsPortBased;

            SelectedPortsAndService = new Monitoring("SelectedPortsAndService")
            {
                Collection = GetSelectedElements(dataHandler)
            };

            // The selected-ports table is added before the available-services table, which fixes
            // their order in Tables.
            Tables.Add(SelectedPortsAndService);

            AvailableServices = new Monitoring("AvailableServices")
            {
                Collection = GetAvailableServices(dataHandler)
            };

            Tables.Add(AvailableServices);

            // Both Refresh and CheckFirstTable are skipped when performRefresh is false.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
