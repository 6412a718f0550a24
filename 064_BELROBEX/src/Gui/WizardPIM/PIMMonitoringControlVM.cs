/*
 * Shows PIM monitoring data as four Monitoring tables: Bootstraps, RvPoints, Neighbors and
 * Multicasts. Each table gets one row per item of a PIMMonitoringDataHandler that wraps the data.
 * The constructor fills the tables from the data it receives. Refresh fetches new data for the
 * stored protocol address from the network configurator service and rebuilds the tables. Both
 * paths clear or fill Tables in the same fixed order, and CanRefresh stays false while a refresh
 * runs. PIMMonitor wraps a new view model as its MonitorBaseControl.
 */
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;
using static BELROBEX.GUIModel.Statics;
using PIMMonitoringData = BELROBEX.NetworkConfigurator.Wizard.PIMMonitoringData;

namespace BELROBEX.Gui.WizardPIM
{
    public class PIMMonitoringControlVM : MonitoringControlVM
    {
        /// <summary>
        /// call handler with data from Configurator
        /// </summary>
        private PIMMonitoringDataHandler pimMonitoringDataHandler;
        /// <summary>
        /// Taken once from the first handler and used for every Refresh, so later refreshes always
        /// query the same protocol.
        /// </summary>
        private readonly Address protocolAddress;

        /// <summary>
        /// Collections of PIM parameters under control
        /// </summary>
        private Monitoring bootstrapMonitoring;
        public Monitoring Bootstraps
        {
            get { return bootstrapMonitoring; }
            // The change notification lets the view rebind when Refresh replaces the whole
            // Monitoring object; the other three table properties work the same way.
            set { bootstrapMonitoring = value; OnPropertyChanged("Bootstraps"); }
        }

        private Monitoring rvPointMonitoring;
        public Monitoring RvPoints
        {
            get { return rvPointMonitoring; }
            set { rvPointMonitoring = value; OnPropertyChanged("RvPoints"); }
        }

        private Monitoring neighborMonitoring;
        public Monitoring Neighbors
        {
            get { return neighborMonitoring; }
            set { neighborMonitoring = value; OnPropertyChanged("Neighbors"); }
        }

        private Monitoring multicastMonitoring;
        public Monitoring Multicasts
        {
            get { return multicastMonitoring; }
            set { multicastMonitoring = value; OnPropertyChanged("Multicasts"); }
        }

        /// <summary>
        /// Each row is tied to the configured Protocol element of the item's virtual router and
        /// carries VRF name, interface address, IP address and active flag; no items gives an empty
        /// table.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetBootstrapPropertiesTable(PIMMonitoringDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var item in handler.PIMBoostraps)
            {
                var tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<Protocol>(item.VirtualRouter));
                tag.AddValue("VRFName", item.VirtualRouter.Name);
                tag.AddValue("InterfaceAddress", item.InterfaceAddress.ToString());
                tag.AddValue("IPAddress", item.InterfaceIPAddress);
                tag.AddValue("Active", item.ActiveBootstrap);
                itemsSource.Add(tag);
            }

            return itemsSource;
        }

        /// <summary>
        /// Same row layout as the bootstrap table, plus the MulticastGroup column.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetRvPointPropertiesTable(PIMMonitoringDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var item in handler.PIMRvPoints)
            {
                var tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<Protocol>(item.VirtualRouter));
                tag.AddValue("VRFName", item.VirtualRouter.Name);
                tag.AddValue("InterfaceAddress", item.InterfaceAddress.ToString());
                tag.AddValue("MulticastGroup", item.MulticastGroup);
                tag.AddValue("IPAddress", item.InterfaceIPAddress);
                tag.AddValue("Active", item.ActiveRvPoint);
                itemsSource.Add(tag);
            }

            return itemsSource;
        }

        /// <summary>
        /// Neighbor items carry their router as VRFAddress, which serves both as the element lookup
        /// key and as the source of the VRF name; DRIPAddress replaces the active flag.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetNeighborsPropertiesTable(PIMMonitoringDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var item in handler.PIMNeighbors)
            {
                var tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<Protocol>(item.VRFAddress));
                tag.AddValue("VRFName", item.VRFAddress.Name);
                tag.AddValue("InterfaceAddress", item.InterfaceAddress.ToString());
                tag.AddValue("IPAddress", item.IPAddress);
                tag.AddValue("DRIPAddress", item.DRIPAddress);
                itemsSource.Add(tag);
            }

            return itemsSource;
        }

        private ObservableCollection<ElementPropertyRowTag> GetMulticastTable(PIMMonitoringDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var item in handler.PIMMulticasts)
            {
                // Multicast rows are tied to the Service element of the interface address, not to
                // a Protocol.
                var tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(item.InterfaceAddress));
                tag.AddValue("InterfaceAddress", item.InterfaceAddress.ToString());
                tag.AddValue("SourceIP", item.SourceIPAddress);
                tag.AddValue("GroupIP", item.GroupIPAddress);
                tag.AddValue("ProtocolAddress", item.ProtocolAddress.ToString());

                itemsSource.Add(tag);
            }

            return itemsSource;
        }

        public PIMMonitoringControlVM(PIMMonitoringData data, bool performRefresh = true)
        {
            pimMonitoringDataHandler = new PIMMonitoringDataHandler(data);
            this.protocolAddress = pimMonitoringDataHandler.ProtocolAddress;

            this.Bootstraps = new Monitoring("Bootstraps")
            {
                Collection = this.GetBootstrapPropertiesTable(this.pimMonitoringDataHandler)
            };

            this.RvPoints = new Monitoring("RvPoints")
            {
                Collection = this.GetRvPointPropertiesTable(this.pimMonitoringDataHandler)
            };

            this.Neighbors = new Monitoring("Neighbors")
            {
                Collection = this.GetNeighborsPropertiesTable(this.pimMonitoringDataHandler)
            };

            this.Multicasts = new Monitoring("Multicasts")
            {
                Collection = this.GetMulticastTable(this.pimMonitoringDataHandler)
            };

            // The order of these adds is the order of the tables in the view, and Refresh repeats
            // it.
            this.Tables.Add(this.Bootstraps);
            this.Tables.Add(this.RvPoints);
            this.Tables.Add(this.Neighbors);
            this.Tables.Add(this.Multicasts);

            // The constructor uses only the data it was given and makes no service call;
            // refreshing is enabled afterwards.
            this.CheckFirstTable();
            this.CanRefresh = true;
        }

        protected override void Refresh()
        {
            try
            {
                // Disabling refresh first keeps a second refresh from starting while this one
                // runs.
                this.CanRefresh = false;

                // Tables stays empty during the service call and is refilled below whether or not
                // the call succeeds.
                this.Tables.Clear();

                MethodResult result;
                // The `as` cast gives null when the service returns anything other than
                // PIMMonitoringData.
                var monAttributes = ((IWCFNetworkConfigurator)Statics.IWCF_NC).GetMonitoringProperties(this.protocolAddress, Statics.UserCookie, out result) as PIMMonitoringData;

                // On failure the previous Monitoring objects are added back, so the view keeps the
                // last data instead of going empty.
                if (result.Success)
                {
                    this.pimMonitoringDataHandler = new PIMMonitoringDataHandler(monAttributes);

                    this.Bootstraps = new Monitoring("Bootstraps")
                    {
                        Collection = this.GetBootstrapPropertiesTable(this.pimMonitoringDataHandler)
                    };

                    this.RvPoints = new Monitoring("RvPoints")
                    {
                        Collection = this.GetRvPointPropertiesTable(this.pimMonitoringDataHandler)
                    };

                    this.Neighbors = new Monitoring("Neighbors")
                    {
                        Collection = this.GetNeighborsPropertiesTable(this.pimMonitoringDataHandler)
                    };

                    this.Multicasts = new Monitoring("Multicasts")
                    {
                        Collection = this.GetMulticastTable(this.pimMonitoringDataHandler)
                    };
                }

                this.Tables.Add(this.Bootstraps);
                this.Tables.Add(this.RvPoints);
                this.Tables.Add(this.Neighbors);
                this.Tables.Add(this.Multicasts);

                this.CheckFirstTable();
            }
            finally
            {
                // Refresh is enabled again even when the fetch or the table building throws.
                this.CanRefresh = true;
            }
        }
    }

    public class PIMMonitor : IElementMonitor
    {
        private BaseControl monitorBaseControl;
        public BaseControl MonitorBaseControl { get { return this.monitorBaseControl; } }

        /// <summary>
        /// The view model is built once here, and MonitorBaseControl returns that same instance on
        /// every read.
        /// </summary>
        public PIMMonitor(PIMMonitoringData data)
        {
            monitorBaseControl = new PIMMonitoringControlVM(data);
        }
    }
}
