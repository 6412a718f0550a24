/*
 * Turns VRF monitoring data into a monitoring view with one table. A VRFMonitoringDataHandler
 * wraps the data, and each routing rule becomes a row showing destination, via address, type and
 * cost. The constructor builds the first table from the data it receives and keeps the VRF
 * address. Refresh later uses that address to fetch fresh data from the network configurator
 * service and rebuild the table. VRFMonitor only wraps a new view model so it can be exposed
 * through IElementMonitor.
 */
using System;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardVRF
{   
    /// <summary>
    /// Monitoring Control for VRF
    /// </summary>
    public class VRFMonitoringControlVM : MonitoringControlVM
    {
        #region Fields
        /// <summary>
        /// Taken from the constructor's data so that Refresh can request monitoring properties for
        /// the same VRF.
        /// </summary>
        private readonly Address protocolAddress;
        /// <summary>
        /// VRF monitoring
        /// </summary>
        private Monitoring vrfMonitoring;


        #endregion

        #region properties

        /// <summary>
        /// Monitoring for VRF
        /// </summary>
        public Monitoring VRF
        {
            get
            {
                return vrfMonitoring;
            }
            set
            {
                vrfMonitoring = value;
                OnPropertyChanged("VRF");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets Monitoring Data for VRF
        /// </summary>
        /// <returns>Monitoring Data</returns>
        private ObservableCollection<ElementPropertyRowTag> GetVRFMonitoringTable(VRFMonitoringDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> rows = new ObservableCollection<ElementPropertyRowTag>();

            // Every row is tied to the protocol element found at the VRF address. The lookup runs
            // once per table, and an empty rule list yields an empty collection.
            Protocol prot = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.VRFAddress);

            foreach (RoutingRule rule in handler.Rules)
            {
                ElementPropertyRowTag row = new ElementPropertyRowTag(prot, (string)null);

                row.AddValue("Destination", rule.DestinationAddress);
                row.AddValue("Via", rule.ViaAddress);
                row.AddValue("Type", rule.RuleType.ToString());
                row.AddValue("Cost", rule.Cost.ToString());

                rows.Add(row);
            }

            return rows;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="data">VRF monitoring data</param>
        /// <param name="performRefresh">Perform refresh at the first create monitoring control</param>
        public VRFMonitoringControlVM(VRFMonitoringData data, bool performRefresh = true)
        {
            VRFMonitoringDataHandler handler = new VRFMonitoringDataHandler(data);
            protocolAddress = handler.VRFAddress;

            VRF = new Monitoring("VRF")
            {
                Collection = this.GetVRFMonitoringTable(handler),
            };

            Tables.Add(VRF);
            CheckFirstTable();

            CanRefresh = true;
        }

        protected override void Refresh()
        {
            // Refresh is disabled while the table is rebuilt. The table list is cleared so that
            // the VRF table is added back once rather than twice.
            CanRefresh = false;
            Tables.Clear();
            
            MethodResult result;
            VRFMonitoringData data = ((IWCFNetworkConfigurator)Statics.IWCF_NC).GetMonitoringProperties(protocolAddress, Statics.UserCookie, out result) as VRFMonitoringData;
            // If the request fails, the previous VRF table is kept and added back unchanged, so
            // the view still shows the last data that loaded.
            if (result.Success)
            {
                VRFMonitoringDataHandler handler = new VRFMonitoringDataHandler((VRFMonitoringData)data);
                VRF = new Monitoring("VRF")
                {
                    Collection = this.GetVRFMonitoringTable(handler),
                };
            }

            Tables.Add(VRF);
            CheckFirstTable();

            CanRefresh = true;
        }
        #endregion
    }

    /// <summary>
    /// Monitor for VRF
    /// </summary>
    public class VRFMonitor : IElementMonitor
    {
        private BaseControl monitorBaseControl;
        /// <summary>
        /// View Model for VRF
        /// </summary>
        public BaseControl MonitorBaseControl
        {
            get
            {
                return this.monitorBaseControl;
            }
        }

        /// <summary>
        /// The view model is created right away, so the monitoring data is turned into rows when
        /// the monitor is built.
        /// </summary>
        public VRFMonitor(VRFMonitoringData data)
        {
            monitorBaseControl = new VRFMonitoringControlVM(data);
        }
    }
}
