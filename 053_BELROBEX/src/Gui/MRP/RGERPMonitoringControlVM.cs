/*
 * Builds a monitoring view model with one table, named "RGERP", whose rows describe ring nodes
 * from the monitoring data. The constructor wraps the data in a handler and turns each handler
 * node that resolves to a configured node in the model into a row of nine named properties. It
 * then adds the table to the inherited Tables, optionally refreshes, and checks the first table.
 * RGERPMonitor exposes such a view model, built with refresh enabled, as its monitor control.
 */
using System.Collections.ObjectModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;

namespace BELROBEX.Gui.MRP
{
    public class RGERPMonitoringControlVM : MonitoringControlVM
    {
        #region Members

        private readonly RGERPMonitoringDataHandler dataHandler;

        #endregion

        private Monitoring rgerp;
        public Monitoring RGERP
        {
            get { return rgerp; }
            set
            {
                rgerp = value;
                // Raises change notification under the property's own name so bindings to RGERP
                // pick up a replaced table.
                OnPropertyChanged("RGERP");
            }
        }

        private ObservableCollection<ElementPropertyRowTag> GetRGERPTable(RGERPMonitoringDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> newValue = new ObservableCollection<ElementPropertyRowTag>();
            foreach (RGERPNode node in handler.Nodes)
            {
                ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address.NodeAddress);
                // Nodes whose address does not resolve to a configured node are skipped, so three
                // handler nodes with one unknown address give two rows.
                if (n != null)
                {
                    ElementPropertyRowTag element = new ElementPropertyRowTag(n);
                    element.AddProperty("RingID", GetIntProperty(node.RingID));
                    element.AddProperty("DeviceRole", GetIntProperty(node.DeviceRole));
                    element.AddProperty("RingPortList1", GetStringProperty(node.RingPortList1));
                    element.AddProperty("RingPortList2", GetStringProperty(node.RingPortList2));
                    element.AddProperty("RingStatus", GetIntProperty(node.RingStatus));
                    element.AddProperty("RmMac", GetStringProperty(node.RmMac));
                    element.AddProperty("BlockedPort", GetStringProperty(node.BlockedPort));
                    element.AddProperty("RoleTransitionCount", GetIntProperty(node.RoleTransitionCount));
                    element.AddProperty("RingStateTransitionCount", GetIntProperty(node.RingStateTransitionCount));

                    newValue.Add(element);
                }
            }
            return newValue;
        }

        public RGERPMonitoringControlVM(RGERPMonitoringData data, bool performRefresh = true)
        {
            RGERPMonitoringDataHandler handler = new RGERPMonitoringDataHandler(data);
            dataHandler = handler;
            RGERP = new Monitoring("RGERP") { Collection = GetRGERPTable(handler) };
            Tables.Add(RGERP);

            // CheckFirstTable still runs when the refresh is skipped.
            if (performRefresh)
                Refresh();

            CheckFirstTable();
        }
    }

    public class RGERPMonitor : BELROBEX.GuiRD.IElementMonitor
    {
        public GuiRD.BaseControl MonitorBaseControl { get; }

        public RGERPMonitor(RGERPMonitoringData data)
        {
            MonitorBaseControl = new RGERPMonitoringControlVM(data);
        }
    }
}
