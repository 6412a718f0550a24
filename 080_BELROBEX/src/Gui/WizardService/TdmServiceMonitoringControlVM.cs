/*
 * Shows monitoring data for a TDM circuit emulation service as two tables, and offers a command
 * that resets bundle buffers on the cards. The constructor wraps the data in a handler, builds the
 * bundle parameter table from the first bundle and the alarm table from every bundle, adds both to
 * the inherited Tables, and only then refreshes. Building the first table also captures, per card
 * address, the property the reset command writes. A value converter formats baud rates as
 * multiples of 64k channels for display.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.Gui.WizardService
{
    public class BaudRateConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A rate that is an exact multiple of 64000 is shown as channels. For example, 128000
            // gives ch = 2 and the text "2 x 64k (128k)". 100000 gives 1.5625, which is not whole,
            // so the plain number "100000" is returned. Zero gives "0 x 64k (0k)".
            double baudRate = System.Convert.ToDouble(value);
            double ch = baudRate / 64000;
            return System.Math.Truncate(ch) == ch
                ? ch + " x 64k (" + baudRate / 1000 + "k)"
                : baudRate.ToString();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back throws, so the converter suits one-way bindings only.
            throw new System.NotImplementedException();
        }
    }
    
    public class TdmServiceMonitoringControlVM : ServiceMonitoringControlVM
    {
        public Monitoring CircuitEmulation { get; set; }
        private ICommand resetBundleBuffersCommand;

        /// <summary>
        /// Builds at most one row, from the first bundle only. With no bundles the table stays
        /// empty. Whatever the bundle count, it also replaces resetBundleProps with the handler's
        /// reset properties, so it must run before the reset command is used.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetCircuitEmulationTable(CircuitEmulationServiceMonitoringDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> elements = new ObservableCollection<ElementPropertyRowTag>();
            var bundleMonData = handler.Bundles.FirstOrDefault();
            if (bundleMonData != null)
            {
                var ca = bundleMonData.CardAddress;
                // The row is tied to the configured node that owns the bundle's card.
                ElementPropertyRowTag ert = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(ca.NodeAddress));
                ert.AddValue("BundleId", bundleMonData.BundleId);
                ert.AddProperty("HSStatus", GetIntProperty(bundleMonData.HitlessStatus));
                ert.AddProperty("TdmFramesPerPacket", GetUintProperty(bundleMonData.NrOfTdmFramesPerPacket));
                ert.AddProperty("NetworkPdvt", GetUintProperty(bundleMonData.NetworkPdvt));
                ert.AddValue("HSPathDelayDiffMax", bundleMonData.HitlessPathDelayDiffMax);
                ert.AddProperty("HSBuffers", GetUintProperty(bundleMonData.NrOfBuffersForHitlessSwitching));
                ert.AddProperty("HSTimeout", GetUintProperty(bundleMonData.HitlessSwitchingTimeoutConfig));
                ert.AddValue("PacketizationDepacketizationDelay", bundleMonData.PacketizationDepacketizationDelay);
                ert.AddValue("NetworkBandwidth", bundleMonData.NetworkBandwidth);
                ert.AddValue("HitlessSwitching", bundleMonData.HitlessSwitching);
                ert.AddProperty("RxJbLevel", GetUintProperty(bundleMonData.RxJbLevelBuffers));
                ert.AddProperty("RxFpgaLevel", GetUintProperty(bundleMonData.RxFpgaLevelBuffers));
                ert.AddProperty("RxDelay", GetUintProperty(bundleMonData.RxDelayBuffers));
                elements.Add(ert);
            }

            resetBundleProps = handler.GetResetBundleProperties();

            return elements;
        }

        public bool HasHitlessSwitching
        {
            get
            {
                // True when any row of the bundle table has HitlessSwitching set. A null value
                // counts as false, and an empty table gives false. CircuitEmulation must already
                // be assigned, which the constructor does.
                return CircuitEmulation.Collection.Any((ElementPropertyRowTag row) =>
                {
                    return (row.BoolColumnValues["HitlessSwitching"].Value ?? false);
                });
            }
        }

        public Monitoring AlarmIndication { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetAlarmIndicationTable(CircuitEmulationServiceMonitoringDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> elements = new ObservableCollection<ElementPropertyRowTag>();
            // One row per bundle, each tied to the node of its card and carrying the received L, R
            // and M indicator frame counts and the received packets.
            foreach (BundleData data in handler.Bundles)
            {
                ElementPropertyRowTag ert = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(data.CardAddress.NodeAddress));
                ert.AddValue("Address", data.CardAddress.ToString());
                ert.AddProperty("RxFrameWithLInd", GetUintProperty(data.RxFrameWithLInd));
                ert.AddProperty("RxFrameWithRInd", GetUintProperty(data.RxFrameWithRInd));
                ert.AddProperty("RxFrameWithMInd", GetUintProperty(data.RxFrameWithMInd));
                ert.AddProperty("RxPacketsReceived", GetIntProperty(data.RxPacketsReceivedProperties));
                elements.Add(ert);
            }

            return elements;
        }

        /// <summary>
        /// Maps card addresses to the property that the reset writes. The empty initial dictionary
        /// is replaced when the bundle table is built in the constructor.
        /// </summary>
        private Dictionary<Address, FullPropertyIdentifier> resetBundleProps = new Dictionary<Address, FullPropertyIdentifier>();
        
        public TdmServiceMonitoringControlVM(CircuitEmulationServiceMonitoringData data, bool performRefresh = true)
            : base(data, false) // No refresh because if it is to be done, it will be performed in this constructor.
        {
            CircuitEmulationServiceMonitoringDataHandler handler = new CircuitEmulationServiceMonitoringDataHandler(data);

            // The bundle table is built before the alarm table and before any refresh, so
            // resetBundleProps is filled by the time Refresh or the reset command runs.
            CircuitEmulation = new Monitoring("Tdm") {Collection = GetCircuitEmulationTable(handler)};
            AlarmIndication = new Monitoring("TdmAlarmInfo") {Collection = GetAlarmIndicationTable(handler)};
            Tables.Add(CircuitEmulation);
            Tables.Add(AlarmIndication);

            if (performRefresh)
            {
                Refresh();
            }
        }

        public ICommand ResetBundleBuffersCommand
        {
            // Created once on first access and then reused. It can execute only while the bundle
            // table is checked, and its argument is ignored.
            get { return resetBundleBuffersCommand ?? (resetBundleBuffersCommand = new RelayCommand<object>(x => ResetBundles(), x => CanResetBundles)); }
        }

        protected bool CanResetBundles
        {
            get { return CircuitEmulation.IsChecked; }
        }


        private void ResetBundles()
        {
            // Each captured address is looked up as a configured card. Addresses with no card are
            // skipped. For the rest, the value 1 is set in the named table property at the stored
            // row and written out.
            foreach (KeyValuePair<Address, FullPropertyIdentifier> pair in resetBundleProps)
            { 
                IElement ie = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(pair.Key);
                if (ie == null)
                    continue;

                BwSetTablePropertyValue.Run<int>(ie, pair.Value.TableName, pair.Value.PropertyName, pair.Value.RowIndex, 1, SetTo.SuppliedValueAndWrite, new Cookie() {IsAdmin = true, IsTrusted = true});
            }
        }
    }
}
