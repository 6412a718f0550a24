/*
 * Builds the table view models for the voice protocol app. One view model shows the wizard summary
 * as two tables, another shows a monitoring table of per-port registration status, and a small
 * host class creates the monitoring one. Each view model wraps its incoming data in a handler,
 * turns handler values into ElementPropertyRowTag rows, adds the resulting Monitoring containers
 * to the inherited Tables collection and refreshes unless told not to. Optional values that are
 * absent are shown as "-". The summary view model also exposes the service mode, which switches a
 * column header and hides the input-pattern column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.InventoryManager;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// The class defining the containers displayed in the wizard's summary page.
    /// </summary>
    public class VoiceProtocolAppPropertiesControlVM : MonitoringControlVM
    {
        #region Properties, localized labels.
        /// <summary>
        /// Set while the summary table is built; false in RemoteExtension mode, so the view can
        /// hide the ValidInputPattern value.
        /// </summary>
        public bool ValidInputPatternVisible { get; private set; }

        public Mode SelectedServiceMode { get; private set; }

        /// <summary>
        /// Depends on SelectedServiceMode, which the constructor sets by building the first table,
        /// so the header follows the handler's mode.
        /// </summary>
        public string SipServerIpAddressColumnHeader => GuiTranslation.Translate(SelectedServiceMode == Mode.RemoteExtension ? "VoiceProtocolAppWizardSipServerIpAddressRemoteExtensionModeColumnHeader" : "VoiceProtocolAppWizardSipServerIpAddressColumnHeader");

        /// <summary>
        /// The "VoiceProtocolApp" container.
        /// </summary>
        public Monitoring VoiceProtocolApp { get; set; }

        /// <summary>
        /// The "FxsPortProperties" container.
        /// </summary>
        public Monitoring FxsPortProperties { get; set; }
        #endregion

        #region Helper methods for the containers.
        private ObservableCollection<ElementPropertyRowTag> GetVoiceProtocolAppTable(IVoiceProtocolAppWizardDataHandler handler)
        {
            var rollUps = new ObservableCollection<ElementPropertyRowTag>();
            // The summary table has a single row tied to the created protocol element.
            var rollUp = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Protocol>(handler.CreatedProtocolAddress));

            rollUp.AddValue("SelectedService", handler.SelectedServiceAddress.Name);
            rollUp.AddValue("SelectedServiceMode", handler.SelectedServiceMode.ToLocalizedLabel());
            // Storing the mode here is a side effect that the column header and
            // ValidInputPatternVisible rely on.
            SelectedServiceMode = handler.SelectedServiceMode;

            // A null DTMF transmit mode is shown as "-".
            rollUp.AddValue("DtmfTransmitMode", handler.ServiceProperties.DtmfTransmitMode?.ToLocalizedLabel() ?? "-");
            rollUp.AddValue("ValidInputPattern", handler.ServiceProperties.ValidInputPattern);
            ValidInputPatternVisible = handler.SelectedServiceMode != Mode.RemoteExtension;

            rollUps.Add(rollUp);
            return rollUps;
        }

        private ObservableCollection<ElementPropertyRowTag> GetFxsPortPropertiesTable(IVoiceProtocolAppWizardDataHandler handler)
        {
            var rollUps = new ObservableCollection<ElementPropertyRowTag>();

            // Looked up once; every port row is tied to this same protocol element.
            var protocol = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Protocol>(handler.CreatedProtocolAddress);

            // If no FxsPortProperties have been created yet, keep the table empty.
            if (handler.FxsPortPropertiesDictionary != null) 
            { 
                // Create table rows from the FxsPortPropertiesDictionary.
                foreach (var kvp in handler.FxsPortPropertiesDictionary)
                {
                    var rollUp = new ElementPropertyRowTag(protocol);
                    // The card column is the port address's parent address.
                    rollUp.AddValue("CardAddress", kvp.Key.ParentAddress.ToString());
                    rollUp.AddValue("PortAddress", kvp.Key.ToString());
                    rollUp.AddValue("DisplayName", kvp.Value.DisplayName);
                    rollUp.AddValue("UserName", kvp.Value.UserName);
                    rollUp.AddValue("AudioCodec", kvp.Value.AudioCodec.ToString());
                    rollUp.AddValue("UseHotLineDialing", kvp.Value.UseHotLineDialing?.ToYesNoLabel() ?? "-");
                    // The dialing string is shown only when UseHotLineDialing is true; for
                    // example, null or false both give "-" even if a string is stored.
                    rollUp.AddValue("HotLineDialingString", kvp.Value.UseHotLineDialing == null || !kvp.Value.UseHotLineDialing.Value ? "-" : kvp.Value.HotLineDialingString);
                    rollUp.AddValue("AuthUserName", kvp.Value.AuthUserName);
                    rollUp.AddValue("AuthUserPassword", kvp.Value.AuthUserPassword);
                    rollUp.AddValue("UseCallWaitingService", kvp.Value.UseCallWaitingService?.ToYesNoLabel() ?? "-");
                    rollUp.AddValue("SipServerIpAddress", kvp.Value.SipServerIpAddress.ToString());
                    rollUp.AddValue("SipUdpPort", kvp.Value.SipUdpPort.ToString());
                    // When DefaultToNull gives null, this and the next two columns show "-"
                    // instead of the address text.
                    rollUp.AddValue("RedundantSipServerIpAddress", kvp.Value.RedundantSipServerIpAddress.DefaultToNull() == null ? "-" : kvp.Value.RedundantSipServerIpAddress.ToString());
                    rollUp.AddValue("RegistrationServerIpAddress", kvp.Value.RegistrationServerIpAddress.DefaultToNull() == null ? "-" : kvp.Value.RegistrationServerIpAddress.ToString());
                    rollUp.AddValue("RedundantRegistrationServerIpAddress", kvp.Value.RedundantRegistrationServerIpAddress.DefaultToNull() == null ? "-" : kvp.Value.RedundantRegistrationServerIpAddress.ToString());
                    rollUps.Add(rollUp);
                }
            }
            return rollUps;
        }
        #endregion
        #region Constructor.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data"> The WCF wizard data object. </param>
        /// <param name="performRefresh"> Should refresh be performed after construction? </param>
        public VoiceProtocolAppPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            // Both tables read from this one handler, built over the cast wizard data.
            var handler = new VoiceProtocolAppWizardDataHandler(data as VoiceProtocolAppWizardData);

            VoiceProtocolApp = new Monitoring("VoiceProtocolApp") { Collection = GetVoiceProtocolAppTable(handler) };
            Tables.Add(VoiceProtocolApp);

            FxsPortProperties = new Monitoring("FxsPortProperties") { Collection = GetFxsPortPropertiesTable(handler) };
            Tables.Add(FxsPortProperties);

            // Passing false lets a caller build the tables without refreshing them or calling
            // CheckFirstTable.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
        #endregion
    }

    /// <summary>
    /// The class defining the containers displayed in the element monitor.
    /// </summary>
    public class VoiceProtocolAppMonitoringControlVM : MonitoringControlVM
    {
        #region Properties.
        /// <summary>
        /// The "VoicePorts" container.
        /// </summary>
        public Monitoring VoicePorts { get; private set; }

        /// <summary>
        /// Set on each table build; true when the handler reports at least one redundant account.
        /// </summary>
        public bool HasRedundancy { get; private set; }
        #endregion

        #region Helper method for the container.
        private ObservableCollection<ElementPropertyRowTag> GetVoiceProtocolAppTable(BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringDataHandler handler)
        {
            // Keyed by port address so non-redundant and redundant accounts merge into one row per
            // port; a duplicate port address in the non-redundant list makes Add throw
            // ArgumentException.
            var rollUpDictionary = new Dictionary<Address, ElementPropertyRowTag>();

            // Add non-redundant data first.
            var nonRedundantData = handler.NonRedundantAccounts;
            // This first pass adds only the card and port columns, so they come before the status
            // columns in every row.
            foreach (var port in nonRedundantData)
            {
                var confiruredPort = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(port.PortAddress);
                var confifuredCard = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredCard>(port.PortAddress.ParentAddress);
    
                var rollUp = new ElementPropertyRowTag(confiruredPort, confifuredCard);
                rollUp.AddValue("CardAddress", port.PortAddress.ParentAddress.ToString()); //for sorting
                rollUp.AddValue("PortAddress", port.PortAddress.ToString());               //for sorting
                rollUpDictionary.Add(port.PortAddress, rollUp);
            }

            // The rest of the fields come after the ones above, so we have them in the correct order.
            foreach (var port in nonRedundantData)
            {
                // A second pass adds the status after the address columns of every row.
                rollUpDictionary[port.PortAddress].AddProperty("AccountStatus1", GetProperty<int>(port.RegistrationStatus));
            }

            var redundantData = handler.RedundantAccounts;
            foreach (var port in redundantData)
            {
                // Each redundant account's port must already have a row from the non-redundant
                // list; otherwise the indexer throws KeyNotFoundException.
                rollUpDictionary[port.PortAddress].AddProperty("AccountStatus2", GetProperty<int>(port.RegistrationStatus));
            }
            HasRedundancy = redundantData.Any();

            // To account for changes in handler.RedundantAccounts between GUI updates, fill in "-" when appropriate.
            var nonRedundantDataNotRedundant = nonRedundantData.Except(redundantData, new PredicatedEqualityComparer<BELROBEX.VoiceProtocolApp.NetworkMonitor.AccountMonitoringData>((x, y) => x.PortAddress.Equals(y.PortAddress)));
            // Ports that have no redundant account get "-" so every row has an AccountStatus2
            // column; for example, with non-redundant ports A and B and only A redundant, B gets
            // "-".
            foreach (var port in nonRedundantDataNotRedundant)
            {
                rollUpDictionary[port.PortAddress].AddValue("AccountStatus2", "-");
            }

            // Only the rows are kept, one per port address, without their address keys.
            return new ObservableCollection<ElementPropertyRowTag>(rollUpDictionary.Select(kvp => kvp.Value));
        }
        #endregion

        #region Constructor.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data"> Voice Protocol App monitoring data. </param>
        /// <param name="performRefresh"> Should refresh be performed after construction? </param>
        public VoiceProtocolAppMonitoringControlVM(BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringData data, bool performRefresh = true)
        {
            // Unlike the summary view model, this one does not call CheckFirstTable after
            // refreshing.
            var handler = new BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringDataHandler(data);

            VoicePorts = new Monitoring("VoicePorts") { Collection = GetVoiceProtocolAppTable(handler) };
            Tables.Add(VoicePorts);

            if (performRefresh)
            {
                Refresh();
            }
        }
        #endregion
    }

    /// <summary>
    /// The class defining the monitor element's host logic.
    /// </summary>
    public class VoiceProtocolAppMonitor : IElementMonitor
    {
        /// <summary>
        /// The VoiceProtocolAppMonitoringControlVM attribute.
        /// </summary>
        private BaseControl monitorBaseControl;

        /// <summary>
        /// The VoiceProtocolAppMonitoringControlVM property.
        /// </summary>
        public BaseControl MonitorBaseControl => monitorBaseControl;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data"> Voice Protocol App monitoring data. </param>
        public VoiceProtocolAppMonitor(BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringData data)
        {
            // Built with the default performRefresh, so the table is filled and refreshed as soon
            // as the monitor is created.
            monitorBaseControl = new VoiceProtocolAppMonitoringControlVM(data);
        }
    }

}
