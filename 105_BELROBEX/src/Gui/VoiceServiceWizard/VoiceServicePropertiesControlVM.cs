/*
 * Builds the read-only property view of a voice service wizard result as two tables. The first is
 * a single row with mode, DHCP, routable flag and gateway. The second has one row per card address
 * assignment with the formatted IP and the service instance for that card. Both tables read from
 * one data handler made from the wizard data, and the refresh and first-table check run only after
 * both tables are added.
 */
using VS = BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.EvveLia;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.Gui.WizardService;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    public class VoiceServicePropertiesControlVM : EthernetServiceBasePropertiesControlVM
    {
        public bool IsRoutableService { get; private set; }

        public Monitoring VoiceService { get; set; }
        public Monitoring AddressAssignments { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetVoiceServiceTable(VS.IVoiceServiceWizardDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            // The row is bound to the service model element that the wizard created.
            var row = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService), (string)null);
            row.AddValue("SelectedMode", handler.SelectedMode.ToLocalizedLabel());
            row.AddValue("UseDhcpIpConfiguration", handler.UseDhcpIpConfiguration);
            // IsRoutableService is set while this table is built, so it is only valid after the
            // constructor has called this method.
            IsRoutableService = handler.IsRoutableService;
            row.AddValue("IsRoutableService", handler.IsRoutableService);
            // A missing gateway is shown as "-".
            row.AddValue("GatewayIpAddress", handler.GatewayIpAddress?.ToString() ?? "-");
            collection.Add(row);
            return collection;
        }

        private ObservableCollection<ElementPropertyRowTag> GetAddressAssignmentsTable(VS.IVoiceServiceWizardDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            var configuredService = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService);

            // One row per entry in CardIpAddressAssignments, including entries whose IP is null.
            foreach (var addressIpPair in handler.CardIpAddressAssignments)
            {
                var result = MethodResult.OK;
                // The IP is combined with the range mask only when both are present; if either is
                // null the row shows "-", and result is not inspected afterwards.
                var ipResult = addressIpPair.Value != null && handler.IpAssignmentRangeNetworkMask != null ? IPAddressHelper.FromIPAddress(addressIpPair.Value, handler.IpAssignmentRangeNetworkMask, ref result).ToString() : "-";
                var row = new ElementPropertyRowTag(configuredService, (string)null);
                row.AddValue("Address", addressIpPair.Key.ToString());
                row.AddValue("IpAddress", ipResult);
                // The service instance is looked up per card address from the handler, not from
                // the row data.
                row.AddValue("ServiceInstance", handler.GetServiceInstanceForCard(addressIpPair.Key).ToString());
                collection.Add(row);
            }
            return collection;
        }

        /// <summary>
        /// Base refresh is turned off so that it does not run before the two tables are added.
        /// </summary>
        public VoiceServicePropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true) : base(data, graph, false)
        {
            var handler = new VS.VoiceServiceWizardDataHandler(data as VS.VoiceServiceWizardData);

            VoiceService = new Monitoring("VoiceService") { Collection = GetVoiceServiceTable(handler) };
            this.Tables.Add(VoiceService);

            AddressAssignments = new Monitoring("AddressAssignments") { Collection = GetAddressAssignmentsTable(handler) };
            this.Tables.Add(AddressAssignments);

            if (performRefresh)
            {
                Refresh();
                // CheckFirstTable runs only together with Refresh, so callers passing false must
                // do both themselves.
                CheckFirstTable();
            }
        }
    }
}
