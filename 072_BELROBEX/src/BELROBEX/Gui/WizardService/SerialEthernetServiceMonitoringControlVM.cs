/*
 * Builds the monitoring view for a serial-over-Ethernet service. The constructor wraps the
 * monitoring data in a handler, turns its poll entries into one table of rows, adds that table to
 * the inherited Tables and can then refresh. Rows are grouped by master card. Each row names its
 * master card and slave port and carries three poll error properties. SerialEthernetServiceMonitor
 * creates this view model with refresh enabled and exposes it as its base control.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EvveLia=BELROBEX.EvveLia;
using GuiRD=BELROBEX.GuiRD;
using GUIModel=BELROBEX.GUIModel;
using SerialEthernetService.NetworkConfigurator.Service;
using BELROBEX.Common;


namespace BELROBEX.Gui.WizardService
{
    public class SerialEthernetServiceMonitoringControlVM : ServiceMonitoringControlVM
    {
        #region Properties

        public EvveLia.ViewModel.UserControls.Monitoring SerialEthernet { get; set; }

        #endregion

        #region Getter

        private ObservableCollection<EvveLia.ElementPropertyRowTag> GetSerialEthernetTable(SerialEthernetServiceMonitoringDataHandler handler)
        {
            var serialEthernetCollection = new ObservableCollection<EvveLia.ElementPropertyRowTag>();

            // Each group holds the polls of one master card, and rows come out group by group in
            // the order the master cards first appear in the poll list.
            foreach (var cardGroup in handler.Polls.GroupBy(p => p.MasterCard))
            {
                var masterCardAddress = cardGroup.Key;

                // The poll whose slave port is the master card address itself supplies the PortId
                // for every row of the group. If none matches, the rows get no PortId, and more
                // than one match makes SingleOrDefault throw.
                var poll = cardGroup.ToList().SingleOrDefault(e => e.SlavePort.Equals(masterCardAddress));

                var masterCard = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredCard>(masterCardAddress);

                foreach (var serialPollEntry in cardGroup)
                {
                    var serialPort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(serialPollEntry.SlavePort);
                    var row = new EvveLia.ElementPropertyRowTag(serialPort, masterCard);

                    row.AddValue("MasterCardName", masterCard.ElementAddressName);
                    row.AddValue("SlavePortName", serialPort.ElementAddressName);

                    if (poll != null)
                    {
                        row.AddValue("PortId", poll.PortId);
                    }

                    // The three error values are wrapped as int properties through the inherited
                    // GetProperty, keyed by the identifiers stored in the poll entry.
                    row.AddProperty("PollErrorForMaster", GetProperty<int>(serialPollEntry.PollMaster));
                    row.AddProperty("PollErrorForSlave", GetProperty<int>(serialPollEntry.PollSlave));
                    row.AddProperty("SpecificPollErrorForSlave", GetProperty<int>(serialPollEntry.PollSlaveSpec));

                    serialEthernetCollection.Add(row);
                }
            }

            return serialEthernetCollection;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The base is built with refresh off so that the SerialEthernet table is already in Tables
        /// when Refresh runs below.
        /// </summary>
        public SerialEthernetServiceMonitoringControlVM(SerialEthernetServiceMonitoringData data, bool performRefresh = true):
            base(data, false)
        {
            var serialEthernetMonitoringData = new SerialEthernetServiceMonitoringDataHandler(data);

            SerialEthernet = new EvveLia.ViewModel.UserControls.Monitoring("SerialEthernet") { Collection = GetSerialEthernetTable(serialEthernetMonitoringData) };
            Tables.Add(SerialEthernet);

            if(performRefresh)
            {
                Refresh();
            }
        }
        #endregion
    }

    public class SerialEthernetServiceMonitor : GuiRD.IElementMonitor
    {
        #region constructor

        public SerialEthernetServiceMonitor(SerialEthernetServiceMonitoringData data)
        {
            // performRefresh keeps its default, so the view refreshes as soon as the monitor is
            // created.
            this.monitorBaseControl = new SerialEthernetServiceMonitoringControlVM(data);
        }
        #endregion

        #region Member

        GuiRD.BaseControl monitorBaseControl;
        public GuiRD.BaseControl MonitorBaseControl { get { return this.monitorBaseControl; } }

        #endregion
    }
}
