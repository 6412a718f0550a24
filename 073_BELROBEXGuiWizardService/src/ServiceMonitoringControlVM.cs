/*
 * Builds a monitoring view with a single PseudoWire table from service monitoring data. Each
 * pseudowire in the data handler becomes a row keyed by its node and pseudowire id, holding its
 * name, admin and operational status, interface index and inbound and outbound labels. The
 * constructor fills and registers the table, refreshes it if asked, then calls CheckFirstTable.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.ObjectModel;

namespace BELROBEX.Gui.WizardService
{
    public class ServiceMonitoringControlVM : MonitoringControlVM
    {
        public Monitoring PseudoWire { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetPseudoWireTable(ServiceMonitoringDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            foreach (ConnectionMonitoringDataPseudoWire pw in handler.PseudoWires)
            {
                var node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(pw.NodeAddress);
                // Pseudowires whose node address has no configured node in the model are skipped,
                // so the table can hold fewer rows than the handler lists.
                if (node != null)
                {
                    var pseudowire = new ElementPropertyRowTag(node, pw.PseudoWireId);
                    pseudowire.AddProperty("PwName", GetStringProperty(pw.Name));
                    pseudowire.AddProperty("AdminStatus", GetIntProperty(pw.AdminStatus));
                    pseudowire.AddProperty("OperStatus", GetIntProperty(pw.OperStatus));
                    pseudowire.AddProperty("IfIndex", GetIntProperty(pw.IfIndex));
                    pseudowire.AddProperty("InboundLabel", GetUintProperty(pw.InboundLabel));
                    pseudowire.AddProperty("OutboundLabel", GetUintProperty(pw.OutboundLabel));
                    collection.Add(pseudowire);
                }
            }
            return collection;
        }

        public ServiceMonitoringControlVM(ServiceMonitoringData data, bool performRefresh = true)
        {
            var handler = new ServiceMonitoringDataHandler(data);
            PseudoWire = new Monitoring("PseudoWire") { Collection = GetPseudoWireTable(handler) };
            Tables.Add(PseudoWire);

            // CheckFirstTable runs whether or not a refresh was requested.
            if (performRefresh)
            {
                Refresh();
            }
            CheckFirstTable();
        }
    }
}
