/*
 * View model that shows MRP ring monitoring as a single table with one row per monitored node. The
 * constructor wraps the monitoring data in a handler kept for the object's lifetime and builds the
 * table once. It can then run Refresh, which rebuilds the same table from that handler and swaps
 * it into Tables before the base refresh runs.
 */
using System;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using System.Collections.ObjectModel;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public class MRPMonitoringControlVM : MonitoringControlVM
    {
        #region members

        /// <summary>
        /// Set once in the constructor; every Refresh rereads its Nodes from this same handler.
        /// </summary>
        private readonly MRPMonitoringDataHandler dataHandler;
        private Monitoring mrp;

        /// <summary>
        /// Raises the "MRP" change notification on each assignment, including the rebuild done by
        /// Refresh.
        /// </summary>
        public Monitoring MRP
        {
            get { return mrp; }
            set
            {
                mrp = value;
                OnPropertyChanged("MRP");
            }
        }

        #endregion

        #region init

        /// <summary>
        /// Tables is cleared before the new table is added, so afterwards it holds exactly the MRP
        /// table. The finally block makes the base refresh run even when building the table throws.
        /// </summary>
        protected override void Refresh()
        {
            try
            {
                CanRefresh = false;
                MRP = new Monitoring("MRP") { Collection = GetMRPTable(dataHandler) };

                Tables.Clear();
                Tables.Add(MRP);
                CanRefresh = false;
                OnPropertyChanged("Tables");
            }
            finally
            {
                base.Refresh();
            }
        }

        /// <summary>
        /// Entries whose node address does not resolve to a configured node are skipped, so three
        /// monitoring entries with one unknown node give two rows. Each row carries eleven integer
        /// properties, each converted by GetIntProperty.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetMRPTable(MRPMonitoringDataHandler handler)
        {
            var mrp = new ObservableCollection<ElementPropertyRowTag>();
            foreach (var monitoringInfo in handler.Nodes)
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(monitoringInfo.Address.NodeAddress);
                if (node != null)
                {
                    var element = new ElementPropertyRowTag(node, (string)null);
                    element.AddProperty("Ringport1", GetIntProperty(monitoringInfo.Ringport1IfIndex));
                    element.AddProperty("Ringport2", GetIntProperty(monitoringInfo.Ringport2IfIndex));
                    element.AddProperty("Ringport1OperState", GetIntProperty(monitoringInfo.Ringport1OperState));
                    element.AddProperty("Ringport2OperState", GetIntProperty(monitoringInfo.Ringport2OperState));
                    element.AddProperty("VlanID", GetIntProperty(monitoringInfo.VlanID));
                    element.AddProperty("ExpectedRole", GetIntProperty(monitoringInfo.ExpectedRole));
                    element.AddProperty("MRMRealRoleState", GetIntProperty(monitoringInfo.MRMRealRoleState));
                    element.AddProperty("MRMRealRingState", GetIntProperty(monitoringInfo.MRMRealRingState));
                    element.AddProperty("RedOperState", GetIntProperty(monitoringInfo.RedOperState));
                    element.AddProperty("ConfigOperState", GetIntProperty(monitoringInfo.ConfigOperState));
                    element.AddProperty("MRMRecoveryDelay", GetIntProperty(monitoringInfo.MRMRecoveryDelay));
                    mrp.Add(element);
                }
            }
            return mrp;
        }

        #endregion

        #region Con/Dest

        public MRPMonitoringControlVM(MRPMonitoringData data, Boolean performRefresh = true)
        {
            var localDataHandler = new MRPMonitoringDataHandler(data);
            this.dataHandler = localDataHandler;

            // Builds the table directly so that it exists even when performRefresh is false.
            MRP = new Monitoring("MRP") { Collection = GetMRPTable(localDataHandler) };
            Tables.Add(MRP);
            
            if (performRefresh)
            {
                Refresh();
            }

            // Runs whether or not a refresh happened.
            CheckFirstTable();
        }

        #endregion
    }
}
