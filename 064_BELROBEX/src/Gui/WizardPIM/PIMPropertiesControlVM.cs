/*
 * Shows the PIM wizard settings as read-only tables built from a PIMDataHandler over the wizard
 * data. SelectedInterfaces and SelectedBootstraps get one row per selected entry. The RvPoint rows
 * go to RvPointsCollection, each carrying the handler's hold time. A row is tied to a Service
 * element when the interface address is a service address and to a Port element otherwise. The
 * three Monitoring tables are added to Tables in a fixed order, and Refresh and CheckFirstTable
 * run at the end when performRefresh is true.
 */
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;
using static BELROBEX.GUIModel.Statics;

namespace BELROBEX.Gui.WizardPIM
{
    public class PIMPropertiesControlVM : MonitoringControlVM
    {
        /// <summary>
        /// Copied from the handler before the RvPoint rows are built, because AddRvPoint stamps it
        /// on every row.
        /// </summary>
        private int holdTime;

        /// <summary>
        /// Collection of selected port/service IP interfaces
        /// </summary>
        public Monitoring SelectedInterfaces { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetSelectedInterfacesTable(IPIMDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var item in handler.SelectedInterfaces)
            {
                ElementPropertyRowTag tag;
                // Service addresses resolve to a Service element and every other address type
                // resolves to a Port.
                if (item.Key.InterfaceAddress.AddressType == AddressType.ServiceAddress)
                {
                    tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(item.Key.InterfaceAddress));
                }
                else
                {

                    tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<Port>(item.Key.InterfaceAddress));
                }

                tag.AddValue("VRFAddress", item.Key.VRFAddress.ToString());
                tag.AddValue("InterfaceAddress", item.Key.InterfaceAddress.ToString());
                // The interval and priority columns come from the settings value paired with each
                // interface key.
                tag.AddValue("QueryInterval", item.Value.QueryInterval.ToString());
                tag.AddValue("MessageInterval", item.Value.MessageInterval.ToString());
                tag.AddValue("Priority", item.Value.DrPriority.ToString());
                itemsSource.Add(tag);
            }

            return itemsSource;
        }

        /// <summary>
        /// Collection of selected port/service IP interfaces for Bootstraps
        /// </summary>
        public Monitoring SelectedBootstraps { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetSelectedBootstrapsTable(IPIMDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var item in handler.SelectedBootstraps)
            {
                ElementPropertyRowTag tag;
                // Same Service-or-Port choice as in the interface table.
                if (item.Key.InterfaceAddress.AddressType == AddressType.ServiceAddress)
                {
                    tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(item.Key.InterfaceAddress));
                }
                else
                {
                    tag = new ElementPropertyRowTag(ItsIModel.ModelGetConfiguredElement<Port>(item.Key.InterfaceAddress));
                }

                tag.AddValue("VRFAddress", item.Key.VRFAddress.ToString());
                tag.AddValue("InterfaceAddress", item.Key.InterfaceAddress.ToString());
                // Bootstrap rows carry only the priority besides the two addresses.
                tag.AddValue("Priority", item.Value.Priority.ToString());
                itemsSource.Add(tag);
            }

            return itemsSource;
        }

        /// <summary>
        /// Collection of selected port/service IP interfaces for RvPoints
        /// </summary>
        public ObservableCollection<PIMRvPointConfigurationRowTag> RvPointsCollection { get; set; } = new ObservableCollection<PIMRvPointConfigurationRowTag>();
        public Monitoring SelectedRvPoints { get; set; }

        /// <summary>
        /// The rows land in RvPointsCollection; the returned collection stays empty.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetSelectedRvPointsTable(IPIMDataHandler handler)
        {
            var itemsSource = new ObservableCollection<ElementPropertyRowTag>();

            // Clearing first keeps repeated calls from adding each point twice.
            this.RvPointsCollection.Clear();

            foreach (var item in handler.SelectedRvPoints)
            {
                this.AddRvPoint(item.Value);
            }

            return itemsSource;
        }

        /// <summary>
        /// Wraps one point in a row, sets the shared hold time and copies its ranges one by one
        /// into the row's Ranges.
        /// </summary>
        private void AddRvPoint(PIMRvPoint rvPoint)
        {
            var rowTag = new PIMRvPointConfigurationRowTag(rvPoint);
            rowTag.HoldTime = this.holdTime;

            foreach (string range in rvPoint.Ranges)
            {
                rowTag.Ranges.Add(range);
            }

            this.RvPointsCollection.Add(rowTag);
        }

        public PIMPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            // The `as` cast gives null when data is not PIMWizardData.
            var dataHandler = new PIMDataHandler(data as PIMWizardData);

            // This must run before the RvPoint table is built, or every row would get a hold time
            // of 0.
            this.holdTime = dataHandler.HoldTime;

            this.SelectedInterfaces = new Monitoring("SelectedInterfaces")
            {
                Collection = this.GetSelectedInterfacesTable(dataHandler)
            };

            this.Tables.Add(SelectedInterfaces);


            SelectedBootstraps = new Monitoring("SelectedBootstraps")
            {
                Collection = this.GetSelectedBootstrapsTable(dataHandler)
            };

            this.Tables.Add(SelectedBootstraps);

            SelectedRvPoints = new Monitoring("SelectedRvPoints")
            {
                Collection = this.GetSelectedRvPointsTable(dataHandler)
            };

            // The RvPoint table is made visible explicitly before it is added.
            this.SelectedRvPoints.IsVisible = true;

            this.Tables.Add(SelectedRvPoints);

            // Passing false skips Refresh and CheckFirstTable, so only the tables built above are
            // shown.
            if (performRefresh)
            {
                this.Refresh();
                this.CheckFirstTable();
            }
        }
    }
}
