/*
 * Builds the action table for a ring connection: node and port rows are gathered from the wizard's
 * XTRAN LSP links, and each row is tagged with ring status from the monitoring data. Selecting a
 * row highlights its node on the graph or turns on follow-me for its port, and changes which
 * protection choices the row offers. Each row carries a shared node or port command. Running it
 * asks for confirmation, writes the chosen ring protection command and target address into the
 * wizard data handler, and runs the XTRANRCRING wizard step through the model. It then resets the
 * row's choice and refreshes monitoring. The constructor must create the collections before the
 * table is filled.
 */
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using BELROBEX.GuiRD;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using static BELROBEX.GUIModel.Statics;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Holds one row per distinct ring node or port. Rows are shown through NodePortElements and
    /// are found by element through nodePortRowTag when monitoring status is attached.
    /// </summary>
    public class ConnectionActionRingControlVM : ConnectionActionControlVM
    {

        /// <summary>
        /// Rows appear in first-seen order: for each link, the first node, the first port, the
        /// second node and then the second port, skipping elements that already have a row.
        /// </summary>
        public ObservableCollection<RingActionRowTag> NodePortElements { get; set; }
        /// <summary>
        /// Cleared whenever NodePortSelected changes; nothing in this class adds to it.
        /// </summary>
        public ObservableCollection<RingActionRowTag> NodePortElementsSelection { get; set; }

        private RingActionRowTag nodePortSelected;
        /// <summary>
        /// Port rows list the commands starting at index 1 of the full enum list, so a port row's
        /// choice index plus this offset is cast to RingProtectionCommand: choice 0 becomes value
        /// 1, and choice 1 becomes value 2.
        /// </summary>
        private const int PORTOFFSET = 1;
        public RingActionRowTag NodePortSelected
        {
            get { return nodePortSelected; }
            set
            {
                // The old row is unhighlighted and its follow-me cleared before the field is
                // overwritten. ClearNodePortFollowMe reads nodePortSelected, so running it after
                // the assignment would clear the new row instead.
                if (nodePortSelected != null)
                {
                    nodePortSelected.RowHighlighted = false;
                    ClearNodePortFollowMe();
                }
                nodePortSelected = value;
                // A null value only clears the selection, so no row is highlighted.
                if (nodePortSelected != null)
                {
                    nodePortSelected.RowHighlighted = true;
                    SetNodePortFollowMe();
                }
                NodePortElementsSelection.Clear();
                // The offered commands depend on whether the selection is a node, so the bound
                // list is re-read after every change.
                OnPropertyChanged("NodeOrPortProtectionCommandList");
            }
        }

        public List<string> NodeProtectionCommandList { get; set; }
        /// <summary>
        /// Node rows get only the first translated command; port rows, and the case with no
        /// selection, get the second and third. GetRange needs at least three enum names, and
        /// FillNodePortTable must already have built NodeProtectionCommandList.
        /// </summary>
        public List<string> NodeOrPortProtectionCommandList
        {
            get
            {                
                if (nodePortSelected != null && nodePortSelected.ItsElement.ElementAddress.AddressType == AddressType.NodeAddress)
                {
                    return NodeProtectionCommandList.GetRange(0, 1);
                }
                return NodeProtectionCommandList.GetRange(1, 2);
            }
        }

        /// <summary>
        /// Always true for this view model, whatever element it was built for.
        /// </summary>
        public override bool IsRing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Maps each element to its single row. It stops links that share a node or port from
        /// adding duplicate rows, and it lets ring status find the row of a node or port.
        /// </summary>
        Dictionary<IElement, RingActionRowTag> nodePortRowTag = new Dictionary<IElement, RingActionRowTag>();
        /// <summary>
        /// InitTables must run first: FillNodePortTable adds rows to NodePortElements, and the
        /// NodePortSelected setter clears NodePortElementsSelection.
        /// </summary>
        public ConnectionActionRingControlVM(IElement element) : base(element)
        {
            InitTables();
            FillNodePortTable(element);
        }

        #region Exit
        /// <summary>
        /// Exceptions from the base disposal are logged with the concrete type name and are not
        /// rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }
        #endregion

        #region Init

        private void InitTables()
        {
            NodePortElements = new ObservableCollection<RingActionRowTag>();
            NodePortElementsSelection = new ObservableCollection<RingActionRowTag>();
        }
        #endregion
        #region Commands

        /// <summary>
        /// Created on first read and reused afterwards; AddElementToTableX hands this same instance
        /// to every node row.
        /// </summary>
        public ICommand NodeProtectionCommand
        {
            get
            {
                if (nodeProtectionCommand == null)
                {
                    nodeProtectionCommand = new RelayCommand<Object>
                        (
                            (param) =>
                            {
                                NodeProtectionCommandExecute(param);
                            }
                        );
                }
                return nodeProtectionCommand;
            }
        }
        /// <summary>
        /// The parameter is the row whose choice changed; a parameter that is not a row, or a
        /// choice of -1 (nothing chosen), does nothing. The choice index is cast directly to
        /// RingProtectionCommand, whereas the port path adds PORTOFFSET.
        /// </summary>
        private void NodeProtectionCommandExecute(Object param)
        {
            var ringActionRowTag = param as RingActionRowTag;
            if (ringActionRowTag == null)
            {
                return;
            }
            if (ringActionRowTag.SelectedProtection == -1)
            {
                return;
            }

            var message = string.Format(GuiTranslation.Translate("NodeActionElpsControlVMQuestionText", ModuleType.MainApp), (RingProtectionCommand)ringActionRowTag.SelectedProtection, ringActionRowTag.ItsElement.ElementAddress);
            // Nothing is sent to the model unless the user presses OK; on Cancel, control skips to
            // the reset and refresh below.
            if (DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("ConnectionActionElpsControlVMQuestion", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {                
                MethodResult result = MethodResult.OK;
                // The command, the node address and the XTRANRCRING step are stored in the wizard
                // data handler, whose WizardData is then handed to the model.
                WizardDataHandler.RingProtectionCommand = (RingProtectionCommand)ringActionRowTag.SelectedProtection;
                WizardDataHandler.RingProtectionClearNode = ringActionRowTag.ItsElement.ElementAddress;
                WizardDataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.XTRANRCRING;
                #region Cursor
                Mouse.OverrideCursor = Cursors.Wait;
                #endregion Cursor
                #region NC
                ItsIModel.WizardStep(WizardDataHandler.WizardData, out result);
                #endregion
                // On failure, the translated text of every error code is joined with no separator,
                // logged and shown. The wait cursor is removed before the dialog appears, and the
                // method returns without refreshing monitoring.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "" + result + GuiTranslation.Translate(result.ToString()));
                    string errorMsg = string.Empty;
                    foreach (ErrorCode err in result.ErrorCodes)
                    {
                        errorMsg += GuiTranslation.Translate(err.ErrorText);
                    }
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, errorMsg);
                    #region Cursor
                    Mouse.OverrideCursor = null;
                    #endregion Cursor
                    DXMessageBox.Show(errorMsg, GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    ringActionRowTag.SelectedProtection = -1;
                    return;
                }
            }
            // Reached after success or Cancel: the row's choice returns to -1, monitoring is
            // refreshed, and the cursor override is removed.
            ringActionRowTag.SelectedProtection = -1;
            Monitoring.RefreshCommand.Execute(null);
            #region Cursor
            Mouse.OverrideCursor = null;
            #endregion Cursor
        }

        /// <summary>
        /// Uses the same lazy pattern as NodeProtectionCommand; every port row shares this
        /// instance.
        /// </summary>
        public ICommand PortProtectionCommand
        {
            get
            {
                if (portProtectionCommand == null)
                {
                    portProtectionCommand = new RelayCommand<Object>
                        (
                            (param) =>
                            {
                                PortProtectionCommandExecute(param);
                            }
                        );
                }
                return portProtectionCommand;
            }
        }
        ICommand nodeProtectionCommand;
        ICommand portProtectionCommand;
        /// <summary>
        /// Mirrors NodeProtectionCommandExecute but targets RingProtectionBlockPort and adds
        /// PORTOFFSET to the choice, so choice 0 sends RingProtectionCommand value 1. The
        /// confirmation text shows the translated command name rather than the raw enum.
        /// </summary>
        private void PortProtectionCommandExecute(Object param)
        {
            var ringActionRowTag = param as RingActionRowTag;
            if (ringActionRowTag == null)
            {
                return;
            }
            if (ringActionRowTag.SelectedProtection == -1)
            {
                return;
            }

            var message = string.Format(GuiTranslation.Translate("PortActionElpsControlVMQuestionText", ModuleType.MainApp), GuiTranslation.Translate(((RingProtectionCommand)(ringActionRowTag.SelectedProtection + PORTOFFSET)).ToString(), ModuleType.MainApp), ringActionRowTag.ItsElement.ElementAddress);
            if (DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("ConnectionActionElpsControlVMQuestion", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                MethodResult result = MethodResult.OK;
                WizardDataHandler.RingProtectionCommand = (RingProtectionCommand)(ringActionRowTag.SelectedProtection + PORTOFFSET);
                WizardDataHandler.RingProtectionBlockPort = ringActionRowTag.ItsElement.ElementAddress;
                WizardDataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.XTRANRCRING;
                #region Cursor
                Mouse.OverrideCursor = Cursors.Wait;
                #endregion Cursor
                #region NC
                ItsIModel.WizardStep(WizardDataHandler.WizardData, out result);
                #endregion
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "" + result + GuiTranslation.Translate(result.ToString()));
                    string errorMsg = string.Empty;
                    foreach (ErrorCode err in result.ErrorCodes)
                    {
                        errorMsg += GuiTranslation.Translate(err.ErrorText);
                    }
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, errorMsg);
                    #region Cursor
                    Mouse.OverrideCursor = null;
                    #endregion Cursor
                    DXMessageBox.Show(errorMsg, GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    ringActionRowTag.SelectedProtection = -1;
                    return;
                }
            }
            ringActionRowTag.SelectedProtection = -1;
            Monitoring.RefreshCommand.Execute(null);
            #region Cursor
            Mouse.OverrideCursor = null;
            #endregion Cursor
        }

        /// <summary>
        /// Runs only when a wizard data handler exists. It builds the translated command list from
        /// every RingProtectionCommand name. Then, if the ring monitoring query succeeds, it builds
        /// rows from the LSP links and attaches node and port status from each ring record.
        /// </summary>
        private void FillNodePortTable(IElement element)
        {
            if (WizardDataHandler == null)
            {
                return;
            }
            NodeProtectionCommandList = new List<string>();
            // Each name is translated with the prefix ConnectionAction. The list follows the order
            // GetEnumNames returns, and NodeOrPortProtectionCommandList reads it by position.
            foreach (var value in typeof(RingProtectionCommand).GetEnumNames())
            {
                var translation = GuiTranslation.Translate("ConnectionAction" + value, ModuleType.Wizard);
                NodeProtectionCommandList.Add(translation);
            }

            MethodResult result = MethodResult.OK;
            // The monitoring result is cast to the ring type. If the query fails, no rows are
            // added, although the command list has already been built.
            var monitoringData = (RingConnectionMonitoringData)IWCF_NC.GetMonitoringProperties(element.ElementAddress, UserCookie, out result);
            if (result.Success)
            {
                RingConnectionMonitoringDataHandler monitoringDataHandler = new RingConnectionMonitoringDataHandler(monitoringData);
                foreach (var lspInfo in WizardDataHandler.XTRANConnectionInfo.LSPs)
                {
                    foreach (var link in lspInfo.Links)
                    {
                        // An endpoint that is not found in the model gives a null port, and
                        // therefore a null node; AddElementToTableX ignores nulls.
                        Port port1 = ItsIModel.ModelGetConfiguredElement<Port>(link.FirstEndPoint);
                        Port port2 = ItsIModel.ModelGetConfiguredElement<Port>(link.SecondEndPoint);
                        IElement node1 = port1?.GetNode();
                        IElement node2 = port2?.GetNode();

                        // Each node is added before its port, and the port row gets that node as
                        // its parent.
                        AddElementToTableX(node1);
                        AddElementToTableX(port1, node1);
                        AddElementToTableX(node2);
                        AddElementToTableX(port2, node2);
                        
                        // The ring records are scanned inside the link loop, once per link, after
                        // that link's rows exist. A ring whose node has no row is skipped along
                        // with its ports.
                        foreach (var ring in monitoringDataHandler.Rings)
                        {
                            Address nodeAdd = ring.NodeAddress;
                            ConfiguredNode item2 = ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAdd);
                            if (item2 != null && nodePortRowTag.ContainsKey(item2))
                            {
                                var translation = monitoringDataHandler.GetTranslationDictionary(item2.ElementAddress, ConnectionMonitoringDataHandler.TranslationTypes.Status);
                                var status = Monitoring.GetIntProperty(ring.State);
                                nodePortRowTag[item2].AddStatus(status);

                                // The port name is turned into display text through the node's
                                // status translation dictionary, and that text is parsed as an
                                // address to find the port's row.
                                Address port1Add = Address.FromString(Monitoring.GetEnumProperty(ring.Port1Name, translation).GuiBaseContent.VisibleInfoValue);
                                Port item3 = ItsIModel.ModelGetConfiguredElement<Port>(port1Add);
                                if (item3 != null && nodePortRowTag.ContainsKey(item3))
                                {
                                    var stat = Monitoring.GetIntProperty(ring.Port1Status);
                                    nodePortRowTag[item3].AddStatus(stat);
                                }

                                Address port2Add = Address.FromString(Monitoring.GetEnumProperty(ring.Port2Name, translation).GuiBaseContent.VisibleInfoValue);
                                Port item4 = ItsIModel.ModelGetConfiguredElement<Port>(port2Add);
                                if (item4 != null && nodePortRowTag.ContainsKey(item4))
                                {
                                    var stat = Monitoring.GetIntProperty(ring.Port2Status);
                                    nodePortRowTag[item4].AddStatus(stat);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only node and port addresses get rows. Nulls and other address types are ignored, and an
        /// element already in nodePortRowTag is not added twice.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            if (element == null)
            {
                return;
            }
            AddressType addressType = element.ElementAddress.AddressType;            
            switch (addressType)
            {
                case AddressType.NodeAddress:
                    if (!nodePortRowTag.ContainsKey(element))
                    {
                        RingActionRowTag rowTag = new RingActionRowTag(element, this.NodeProtectionCommand, parentElement);
                        NodePortElements.Add(rowTag);
                        nodePortRowTag.Add(element, rowTag);
                    }

                    break;
                case AddressType.PortAddress:
                    if (!nodePortRowTag.ContainsKey(element))
                    {
                        RingActionRowTag rowTag = new RingActionRowTag(element, this.PortProtectionCommand, parentElement);
                        // Port rows show the card-port name instead of the default display name.
                        rowTag.ElementDisplayName = (element as Port).GetCardPortName();
                        NodePortElements.Add(rowTag);
                        nodePortRowTag.Add(element, rowTag);
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Called only from the NodePortSelected setter after a non-null selection. A node is
        /// highlighted on the graph, a port gets follow-me on the connection info, and other types
        /// do nothing.
        /// </summary>
        private void SetNodePortFollowMe()
        {
            switch (nodePortSelected.ItsElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    MyGraphExtensions.AddHiglight(MyGraphBase, nodePortSelected.ItsElement);
                    break;
                case AddressType.PortAddress:
                    ItsConnectionInfo.SetPortFollowMe(nodePortSelected.ItsElement, true);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Undoes SetNodePortFollowMe for the row still held in nodePortSelected, so it must run
        /// before that field is reassigned.
        /// </summary>
        private void ClearNodePortFollowMe()
        {
            switch (nodePortSelected.ItsElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    MyGraphExtensions.RemoveHiglight(MyGraphBase, nodePortSelected.ItsElement);
                    break;
                case AddressType.PortAddress:
                    ItsConnectionInfo.SetPortFollowMe(nodePortSelected.ItsElement, false);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
