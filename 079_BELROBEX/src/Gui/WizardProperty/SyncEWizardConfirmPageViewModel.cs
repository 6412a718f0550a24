/*
 * Confirm page of the SyncE property wizard: it turns the SyncE settings held in the wizard data
 * into two bindable tables and lets the user commit them. LoadPage calls FillElements, which
 * resets the lookup dictionaries, recreates PortElements and fills AllElements with one row for
 * each card's parent element plus four clock rows per card. It then calls FillPortTable, which
 * adds port rows under their parent and grandparent elements. The translated item lists built in
 * the constructor turn the stored numeric codes into display labels. NextPage sends the wizard
 * data to the model, and its outcome is what IsValid and IsSuccess later report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.SyncE;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardProperty
{
    public class SyncEWizardConfirmPageViewModel : WizardPropertyBaseConfirmPageViewModel
    {
        /// <summary>
        /// Rows already placed in AllElements, keyed either by the node address string or by the
        /// card address plus the clock row name. Repeated adds for the same router or clock are
        /// skipped, and card rows look up their parent's row id here.
        /// </summary>
        private readonly Dictionary<String, SyncEPropsRowTag> rowEntriesRowTag = new Dictionary<string, SyncEPropsRowTag>();
        /// <summary>
        /// Rows already placed in PortElements, keyed by the element itself, so a parent shared by
        /// several enabled ports gets a single row.
        /// </summary>
        private readonly Dictionary<BELROBEX.GuiRD.IElement, SyncEPortRowTag> rowEntriesPortRowTag = new Dictionary<BELROBEX.GuiRD.IElement, SyncEPortRowTag>();

        /// <summary>
        /// PortElements collection
        /// </summary>
        public ObservableCollection<SyncEPortRowTag> PortElements { get; set; }

        /// <summary>
        /// Keep track of changed properties
        /// </summary>
        private readonly List<PropertyControlViewModel> changedProperties =
            new List<PropertyControlViewModel>();

        private List<BELROBEX.GuiRD.IElement> elementSelected = new List<BELROBEX.GuiRD.IElement>();
        private string eecModeString = string.Empty;
        private bool syncEenabled;
        private Dictionary<Address, List<Address>> involvedSyncePorts = new Dictionary<Address, List<Address>>();
        /// <summary>
        /// Set by NextPage from the result of the model call and reset to true on every LoadPage;
        /// IsValid returns it.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// True only after the last NextPage call succeeded; IsSuccess returns it.
        /// </summary>
        private bool success;

        /// <summary>
        /// Eec Mode Value String
        /// </summary>
        public string EecModeString
        {
            get { return eecModeString; }
            set
            {
                // Converts the translated label chosen in the combo box back to the numeric EEC
                // mode, which is stored on a fresh data handler over the current wizard data.
                var handler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
                eecModeString = value;
                // The label's position in EecModeItems picks the untranslated name at the same
                // position, so both lists must keep the same order. A label that is not in the
                // list gives -1, and the indexer throws ArgumentOutOfRangeException after the
                // field is already set but before PropertyChanged is raised.
                int cmbSelectedIndex = EecModeItems.IndexOf(value);
                string selectedValu = EecModeItemsNotTranslated[cmbSelectedIndex];
                // Case-insensitive parse of the untranslated name: the EEC1 label at position 1
                // yields the name EEC1, and that enum value is stored as an int.
                var newEecMode = (SyncEWizardDataHandler.SyncEEecModeEnum)
                    System.Enum.Parse(typeof(SyncEWizardDataHandler.SyncEEecModeEnum), selectedValu, true);
                handler.SynceEecModeIndex = (int)newEecMode;

                OnPropertyChanged("EecModeString");
            }
        }

        /// <summary>
        /// SyncEenabled
        /// </summary>
        public bool SyncEenabled
        {
            get { return syncEenabled; }
            set
            {
                syncEenabled = value;
                OnPropertyChanged("SyncEenabled");
            }
        }

        /// <summary>
        /// Keep the translated ProvisionedQLItems for the GUI
        /// </summary>
        public Dictionary<string, int> ProvisionedQLItemsDict { get; set; }

        /// <summary>
        /// Keep the translated ProvisionedQLItem string for the GUI
        /// </summary>
        public List<string> ProvisionedQLItems { get { return new List<string>(ProvisionedQLItemsDict.Keys); } }

        /// <summary>
        /// Keep the translated LockoutItem string for the GUI
        /// </summary>
        public List<string> LockoutItems { get; set; }

        /// <summary>
        /// Keep the translated SswitchRequestItems for the GUI
        /// </summary>
        public Dictionary<string, int> SwitchRequestItemsDict { get; set; }

        /// <summary>
        /// Keep the translated SwitchRequestItem string for the GUI
        /// </summary>
        public List<string> SwitchRequestItems { get { return new List<string>(SwitchRequestItemsDict.Keys); } }

        /// <summary>
        /// Keep the translated SsmEnabledItem value for the GUI
        /// </summary>
        public List<string> SsmEnabledItems { get; set; }

        /// <summary>
        /// Keep the translated UsesPduItem value for the GUI
        /// </summary>
        public List<string> UsesPduItems { get; set; }

        /// <summary>
        /// Keep the translated ClearWTRItem value for the GUI
        /// </summary>
        public List<string> ClearWTRItems { get; set; }
        /// <summary>
        /// Keep the translated EecMode Item values for GUI
        /// </summary>
        public List<string> EecModeItems { get; set; }
        /// <summary>
        /// Keep the non translated values for the  EecModeItems.
        /// </summary>
        public List<string> EecModeItemsNotTranslated { get; set; }

        /// <summary>
        /// AllElements collection
        /// </summary>
        public ObservableCollection<SyncEPropsRowTag> AllElements { get; set; }

        /// <summary>
        /// Label's TextBlock
        /// </summary>
        public string SyncEenabledLabelString
        {
            get { return GuiTranslation.Translate("SyncEenabledLabelString", ModuleType.Wizard); }
        }

        public string SyncEecModeLabelString
        {
            get { return GuiTranslation.Translate("SyncEecModeLabelString", ModuleType.Wizard); }
        }


        /// <summary>
        /// Gets and sets the involved SyncE ports
        /// </summary>
        public Dictionary<Address, List<Address>> InvolvedSyncePorts
        {
            get { return involvedSyncePorts; }
            set
            {
                involvedSyncePorts = value;

            }
        }

        /// <summary>
        /// List with available values for the Involved Port
        /// </summary>
        public List<string> SyncePortInvoldedItems { get; set; }

        /// <summary>
        /// Builds each translated label list once, then creates the empty AllElements collection.
        /// PortElements stays null until FillElements creates it, so FillPortTable must not run
        /// first.
        /// </summary>
        public SyncEWizardConfirmPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            // Position 0 holds the false label and position 1 the true label, so a 0/1 value can
            // serve as the index. The Lockout, SsmEnabled, UsesPdu and ClearWTR lists below use
            // the same order and are indexed that way in FillElements.
            SyncePortInvoldedItems = new List<string>();
            SyncePortInvoldedItems.Add(GuiTranslation.Translate("False", ModuleType.MainApp));
            SyncePortInvoldedItems.Add(GuiTranslation.Translate("True", ModuleType.MainApp));
            LockoutItems = new List<string>();
            LockoutItems.Add(GuiTranslation.Translate("SyncEWizardLabelLockoutFalse", ModuleType.Wizard));
            LockoutItems.Add(GuiTranslation.Translate("SyncEWizardLabelLockoutTrue", ModuleType.Wizard));

            // Maps each translated quality level label to the numeric code stored in the wizard
            // data. AutoQL takes 11 and the others take 0 to 10, so a stored 3 shows the ST3QL
            // label.
            ProvisionedQLItemsDict = new Dictionary<string, int>();
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.AutoQL.ToString(), ModuleType.Wizard),
                11);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.StuQL.ToString(), ModuleType.Wizard),
                0);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrsQL.ToString(), ModuleType.Wizard),
                1);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.ST2QL.ToString(), ModuleType.Wizard),
                2);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.ST3QL.ToString(), ModuleType.Wizard),
                3);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.SicQL.ToString(), ModuleType.Wizard),
                4);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.ResQL.ToString(), ModuleType.Wizard),
                5);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrcQL.ToString(), ModuleType.Wizard),
                6);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.SsutQL.ToString(), ModuleType.Wizard),
                7);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.SsulQL.ToString(), ModuleType.Wizard),
                8);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.SecQL.ToString(), ModuleType.Wizard),
                9);
            ProvisionedQLItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL.ToString(), ModuleType.Wizard),
                10);

            // Only the codes 0, 2 and 3 have labels; a stored switch request of 1, or any other
            // code, finds no entry and FillElements shows an empty string.
            SwitchRequestItemsDict = new Dictionary<string, int>();
            SwitchRequestItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncESwitchRequestEnum.Clear.ToString(), ModuleType.MainApp), 0);
            SwitchRequestItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncESwitchRequestEnum.Force.ToString(), ModuleType.Wizard), 2);
            SwitchRequestItemsDict.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncESwitchRequestEnum.Manual.ToString(), ModuleType.Wizard), 3);

            SsmEnabledItems = new List<string>();
            SsmEnabledItems.Add(GuiTranslation.Translate("SyncEWizardLabelSsmEnabledFalse", ModuleType.Wizard));
            SsmEnabledItems.Add(GuiTranslation.Translate("SyncEWizardLabelSsmEnabledTrue", ModuleType.Wizard));

            UsesPduItems = new List<string>();
            UsesPduItems.Add(GuiTranslation.Translate("SyncEWizardLabelUsesPduFalse", ModuleType.Wizard));
            UsesPduItems.Add(GuiTranslation.Translate("SyncEWizardLabelUsesPduTrue", ModuleType.Wizard));

            ClearWTRItems = new List<string>();
            ClearWTRItems.Add(GuiTranslation.Translate("SyncEWizardLabelClearWTRFalse", ModuleType.Wizard));
            ClearWTRItems.Add(GuiTranslation.Translate("SyncEWizardLabelClearWTRTrue", ModuleType.Wizard));

            EecModeItems = new List<string>();
            EecModeItems.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEEecModeEnum.DISABLED.ToString(), ModuleType.Wizard));
            EecModeItems.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEEecModeEnum.EEC1.ToString(), ModuleType.Wizard));
            EecModeItems.Add(GuiTranslation.Translate(
                SyncEWizardDataHandler.SyncEEecModeEnum.EEC2.ToString(), ModuleType.Wizard));

            // Same order as EecModeItems; the EecModeString setter relies on this to go from a
            // translated label to the enum name.
            EecModeItemsNotTranslated = new List<string>();
            EecModeItemsNotTranslated.Add(SyncEWizardDataHandler.SyncEEecModeEnum.DISABLED.ToString());
            EecModeItemsNotTranslated.Add(SyncEWizardDataHandler.SyncEEecModeEnum.EEC1.ToString());
            EecModeItemsNotTranslated.Add(SyncEWizardDataHandler.SyncEEecModeEnum.EEC2.ToString());
            InitTables();
        }

        private void InitTables()
        {
            AllElements = new ObservableCollection<SyncEPropsRowTag>();
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("SyncEWizardConfirmDisplayName", ModuleType.Wizard); }
        }

        /// <summary>
        /// Commits the confirmed settings by asking the model to run the wizard step. On failure it
        /// shows every error and marks the page invalid and unsuccessful; on success it adopts the
        /// returned wizard data and stores a screenshot.
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor set here is reset to null by LoadPage, not by this method.
            Mouse.OverrideCursor = Cursors.Wait;
            var methodResult = new MethodResult(MethodResult.OK);
            var syncEWizard = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
            // Step 1 is written through the handler before the wizard data is sent to the model.
            syncEWizard.WizardData.WizardStep = 1;

            // The OK result created above is overwritten by this out parameter, which alone
            // decides the branch below.
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);

            if (!methodResult.Success)
            {
                string wizardMessage = GuiTranslation.Translate(ItsGuiWizard.WizardName)
                                       + " " + GuiTranslation.Translate("TitleActionFailed") +
                                       " ";
                string message = string.Empty;

                // Joins the translated text of each error code into a single dialog message, one
                // code per line with CRLF.
                foreach (ErrorCode code in methodResult.ErrorCodes)
                {
                    message = message + GuiTranslation.Translate(code.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(message, wizardMessage, MessageBoxButton.OK, MessageBoxImage.Error);
                isValid = false;
                success = false;
                return;
            }
            success = true;
            isValid = true;
            // Only a successful call replaces the wizard data, so on failure the page keeps the
            // data it was showing.
            ItsGuiWizard.WizardData = wizardData;
            //save screenshot
            ImageHelpMethods.SaveJpgImage(SummaryImageArray, "SYNCE", DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
        }

        public override bool IsValid()
        {
            return isValid;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        /// <summary>
        /// Rebuilds both tables from the current wizard data every time the page is shown.
        /// base.LoadPage runs only on the first load, because Loaded is set before it is called.
        /// </summary>
        public override void LoadPage()
        {
            FillTables();
            if (!Loaded)
            {
                Loaded = true;
                base.LoadPage();
            }
            isValid = true;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// FillElements must come first, because it creates the PortElements collection that
        /// FillPortTable clears and fills.
        /// </summary>
        private void FillTables()
        {
            FillElements();
            FillPortTable();
        }

        /// <summary>
        /// For each entry in PortEnabledSettings, adds the port's grandparent and parent as header
        /// rows and the port itself with its enabled value; shared ancestors are added once.
        /// </summary>
        private void FillPortTable()
        {
            var methodResult = new MethodResult(MethodResult.OK);
            var handler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            PortElements.Clear();

            foreach (var syncPort in handler.PortEnabledSettings)
            {
                // Resolves the port address key to the configured port so that its parent chain
                // can be walked.
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(syncPort.Key);
                AddElementToPortTableX(port.Parent.Parent);
                // Order matters: the grandparent row is added first, then the parent with the
                // grandparent as its parent, then the port under its parent.
                AddElementToPortTableX(port.Parent, port.Parent.Parent);
                // Wraps the enabled value from the settings entry together with the false/true
                // labels for the port row.
                var syncPortData = new SyncEPortData(syncPort.Value, true, SyncePortInvoldedItems, null);
                AddElementToPortTableX(port, port.Parent, syncPortData);

            }
        }

        /// <summary>
        /// Clears all tables and lookups, then adds rows for each card in SyncESlotNumbers: its
        /// parent row and four clock rows. The clock rows' numeric settings are read from the
        /// handler's per-card arrays at the clock index and turned into labels.
        /// </summary>
        private void FillElements()
        {
            AllElements.Clear();
            rowEntriesRowTag.Clear();
            rowEntriesPortRowTag.Clear();
            // A new collection instance is created rather than cleared, so the change notification
            // makes bindings pick up the new object.
            PortElements = new ObservableCollection<SyncEPortRowTag>();
            OnPropertyChanged("PortElements");
            var handler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            SyncEenabled = handler.SynceEnabled;
            // SynceEecModeIndex is used directly as a position in EecModeItems, so it must be 0 to
            // 2. Assigning through the property setter also writes the mode back to a handler.
            EecModeString = EecModeItems[handler.SynceEecModeIndex];

            foreach (var syncNode in handler.SyncESlotNumbers)
            {
                // The dictionary key is the card address; its value holds one slot entry per
                // clock, which is used as the IFM number in the port name.
                var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(syncNode.Key);
                var router = card.Parent;

                // Any exception while building a card's clock rows ends that card's loop without a
                // message. Rows already added stay, and the next card is processed.
                try
                {
                    // Each card has four clock rows, so each per-card array read below must hold
                    // at least four entries.
                    for (int i = 0; i < 4; i++)
                    {
                        string portName = string.Empty;
                        if (handler.SyncEPortNumbers[syncNode.Key][i] != 0)
                        {
                            portName = string.Format("PORT://{0}/IFM-{1}/P{2}/", router.ElementAddress.Id, syncNode.Value[i], handler.SyncEPortNumbers[syncNode.Key][i]);
                        }

                        string switchRequestItem = string.Empty;
                        // Reverse lookup of the label whose code equals the stored switch request;
                        // the codes are unique, so at most one entry matches.
                        foreach (var kvRequest in SwitchRequestItemsDict)
                        {
                            if (kvRequest.Value == Convert.ToInt32(handler.SyncESwitchRequests[syncNode.Key][i]))
                            {
                                switchRequestItem = kvRequest.Key;
                            }
                        }
                        string provisionedQLItem = string.Empty;
                        // Same reverse lookup for the provisioned quality level, stopping at the
                        // first match; no match leaves the label empty.
                        foreach (var kvItem in ProvisionedQLItemsDict)
                        {
                            if (kvItem.Value == Convert.ToInt32(handler.SyncEProvisionedQLs[syncNode.Key][i]))
                            {
                                provisionedQLItem = kvItem.Key;
                                break;
                            }
                        }

                        // Each 0/1 setting is passed twice, as its translated label picked by
                        // index and as the raw int. Any other value makes the list index throw,
                        // and the surrounding catch absorbs it.
                        var syncEData = new SyncEData(i,
                                                syncNode.Value[i],
                                                handler.SyncEPortNumbers[syncNode.Key][i],
                                                handler.SyncEClockPriorities[syncNode.Key][i],
                                                provisionedQLItem,
                                                Convert.ToInt32(handler.SyncEProvisionedQLs[syncNode.Key][i]),
                                                LockoutItems[Convert.ToInt32(handler.SyncELockouts[syncNode.Key][i])],
                                                Convert.ToInt32(handler.SyncELockouts[syncNode.Key][i]),
                                                SsmEnabledItems[Convert.ToInt32(handler.SyncESsmEnableds[syncNode.Key][i])],
                                                Convert.ToInt32(handler.SyncESsmEnableds[syncNode.Key][i]),
                                                UsesPduItems[Convert.ToInt32(handler.SyncEUsesPdus[syncNode.Key][i])],
                                                Convert.ToInt32(handler.SyncEUsesPdus[syncNode.Key][i]),
                                                switchRequestItem,
                                                Convert.ToInt32(handler.SyncESwitchRequests[syncNode.Key][i]),
                                                ClearWTRItems[Convert.ToInt32(handler.SyncEClearWTRs[syncNode.Key][i])],
                                                Convert.ToInt32(handler.SyncEClearWTRs[syncNode.Key][i]), portName, null, null, null, null, 0);
                        // The parent row is re-added for every clock, but the address lookup keeps
                        // only the first, so the card rows find its id.
                        AddElementToTableX(router);
                        // Each clock becomes a card row named Clock1 to Clock4 under the parent
                        // row.
                        AddElementToTableX(card, router, "Clock" + (i + 1).ToString(), syncEData);

                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Adds a row to AllElements unless its key is already present. Node addresses are keyed by
        /// the address string with an empty parent id. Card addresses are keyed by address plus row
        /// name and take their parent id from the parent's existing row. Other address types add
        /// nothing.
        /// </summary>
        public void AddElementToTableX(IElement element, IElement parentElement = null, String row = "", SyncEData syncEData = null)
        {
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    {
                        var syncEPropsRowTag = new SyncEPropsRowTag(
                            element.ElementAddress.ToString(),
                            String.Empty, element, null, syncEData);
                        if (!rowEntriesRowTag.ContainsKey(element.ElementAddress.ToString()))
                        {
                            AllElements.Add(syncEPropsRowTag);
                            rowEntriesRowTag.Add(element.ElementAddress.ToString(), syncEPropsRowTag);
                        }
                        break;
                    }
                case AddressType.CardAddress:
                    {
                        var parentRowTagParent = String.Empty;
                        // parentElement must not be null for card addresses; if the parent's row
                        // was not added yet, the parent id stays empty.
                        if (rowEntriesRowTag.ContainsKey(parentElement.ElementAddress.ToString()))
                        {
                            // Pick Up the right Parent Tag.
                            parentRowTagParent = rowEntriesRowTag[parentElement.ElementAddress.ToString()].Id;
                        }

                        var syncEPropsRowTag = new SyncEPropsRowTag(row,
                            parentRowTagParent,
                            element, parentElement, syncEData);
                        // Appending the row name lets one card produce separate rows such as
                        // Clock1 and Clock2.
                        if (!rowEntriesRowTag.ContainsKey(element.ElementAddress + row))
                        {
                            AllElements.Add(syncEPropsRowTag);
                            rowEntriesRowTag.Add(element.ElementAddress + row, syncEPropsRowTag);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds a row to PortElements once per element. Node and card rows always get an empty
        /// SyncEPortData, while port rows keep the data passed in; other address types add nothing.
        /// </summary>
        public void AddElementToPortTableX(IElement element, IElement parentElement = null, SyncEPortData syncEPortData = null)
        {
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                case AddressType.CardAddress:
                    {
                        if (!rowEntriesPortRowTag.ContainsKey(element))
                        {
                            // Any data passed for a node or card is replaced, so only port rows
                            // carry enabled values.
                            syncEPortData = new SyncEPortData();
                            var syncEPortRowTag = new SyncEPortRowTag(
                                element,
                                parentElement, syncEPortData);
                            PortElements.Add(syncEPortRowTag);
                            rowEntriesPortRowTag.Add(element, syncEPortRowTag);
                        }
                        break;
                    }
                case AddressType.PortAddress:
                    {
                        // A port already present keeps its first row and data; later data for the
                        // same port is ignored.
                        if (!rowEntriesPortRowTag.ContainsKey(element))
                        {
                            var syncEPortRowTag = new SyncEPortRowTag(
                            element,
                            parentElement, syncEPortData);

                            PortElements.Add(syncEPortRowTag);
                            rowEntriesPortRowTag.Add(element, syncEPortRowTag);
                        }
                        break;
                    }
            }
        }
    }
}
