/*
 * Backs the SyncE wizard page where ports are switched on or off. On first load, FillTables asks
 * the model for wizard step 0, stores the returned wizard data and builds PortElements as node,
 * parent and port rows, each kept once through rowEntriesRowTag. All port rows share
 * ApplyPortCommand. Running it writes the selected row's flag into the wizard data through
 * SyncEWizardDataHandler, and when a port is disabled it resets the SyncE entries on that node
 * that point at it.
 */
using BELROBEX.Common;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.SyncE;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardProperty
{
    public class SyncEWizardPortSelectionPageViewModel : WizardPropertyBasePropertiesViewModel
    {
        #region Public Members

        /// <summary>
        /// Index 0 holds the translated False text and index 1 the True text; ApplyPort reads from
        /// it by PortSynceEnabledIndex.
        /// </summary>
        public List<string> SyncePortInvoldedItems { get; set; }

        public ObservableCollection<SyncEPortRowTag> PortElements { get; set; }
        public ObservableCollection<SyncEPortRowTag> PortElementsSelection { get; set; }

        private SyncEPortRowTag syncERowSelected = null;
        public SyncEPortRowTag SyncERowSelected
        {
            get { return syncERowSelected; }
            set { syncERowSelected = value; }
        }

        #endregion Public Members

        #region Commands
        /// <summary>
        /// One row per element, so a node or parent reached from several ports gets a single row;
        /// clearing PortElements does not clear this map.
        /// </summary>
        private readonly Dictionary<IElement, SyncEPortRowTag> rowEntriesRowTag = new Dictionary<IElement, SyncEPortRowTag>();
        #endregion Commands
        #region Constructor
        public SyncEWizardPortSelectionPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            SyncePortInvoldedItems = new System.Collections.Generic.List<string>();
            SyncePortInvoldedItems.Add(GuiTranslation.Translate("False", ModuleType.Wizard));
            SyncePortInvoldedItems.Add(GuiTranslation.Translate("True", ModuleType.Wizard));
            InitTables();
        }

        protected override void OnDispose()
        {
        }

        private void InitTables()
        {
            PortElements = new System.Collections.ObjectModel.ObservableCollection<SyncEPortRowTag>();
            PortElementsSelection = new System.Collections.ObjectModel.ObservableCollection<SyncEPortRowTag>();
        }

        #endregion Constructor

        #region IGuiWizardPage members
        /// <summary>
        /// Gets the descriptive name.
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("SyncEWizardPortSelectionDisplayName", ModuleType.Wizard); }
        }

        public override void LoadPage()
        {
            // Tables are filled only on the first load and later visits keep the rows, but the
            // cursor override is cleared on every call.
            if (!Loaded)
            {
                (ItsGuiWizard as GuiPropertyWizard).ChangedElements = new List<Address>();

                FillTables();

                Loaded = true;

                base.LoadPage();
            }
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region IEditablePage

        /// <summary>
        /// Always returns true, so this page never blocks moving on.
        /// </summary>
        public override bool IsValid()
        {
            SyncEWizardDataHandler dataHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
            return true;
        }

        public override int GetPrevPageDiff()
        {
            // Reports a back step of 2; counted from this page's position 3 in the XTran table,
            // that is position 1, the base info page.
            return 2;
        }

        private bool isPreviousPageValid = true;
        public override bool IsPreviousPageValid()
        {
            return isPreviousPageValid;
        }
        #endregion IEditablePage

        #region Helper Methods
        public void AddElementToTableX(IElement element, IElement parentElement = null, SyncEPortData syncEPortData = null)
        {
            // Only node and port addresses produce rows; any other address type, or an element
            // already in rowEntriesRowTag, adds nothing.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (!rowEntriesRowTag.ContainsKey(element))
                    {
                        // Node rows always get a fresh default SyncEPortData, replacing whatever
                        // the caller passed.
                        syncEPortData = new SyncEPortData();
                        SyncEPortRowTag rowEntry = new SyncEPortRowTag(element, parentElement, syncEPortData);
                        PortElements.Add(rowEntry);
                        rowEntriesRowTag.Add(element, rowEntry);
                        return;
                    }
                    else
                        break;
                case AddressType.PortAddress:
                    if (!rowEntriesRowTag.ContainsKey(element))
                    {
                        // Port rows keep the caller's data, which is null if the default argument
                        // was used.
                        SyncEPortRowTag rowEntry = new SyncEPortRowTag(element, parentElement, syncEPortData);
                        PortElements.Add(rowEntry);
                        rowEntriesRowTag.Add(element, rowEntry);
                    }
                    break;
                default:
                    break;
            }
        }
        
        private void FillTables()
        {
            MethodResult methodResult = new MethodResult(MethodResult.OK);
            SyncEWizardDataHandler dataHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
            // Step 0 is set on the current data before it is sent, and the model returns a new
            // wizard data object for that step.
            dataHandler.WizardData.WizardStep = 0;
            WCFWizardData wcfWizardData = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);

            // On failure, each error text is translated and shown on its own line, and the method
            // returns with the tables and wizard data unchanged.
            if (!methodResult.Success)
            {
                string messageBoxCaption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                string messageBoxMessage = string.Empty;
                foreach (ErrorCode ec in methodResult.ErrorCodes)
                {
                    messageBoxMessage += GuiTranslation.Translate(ec.ErrorText) + "\r\n";
                }
                DXMessageBox.Show(messageBoxMessage, messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The returned data replaces the wizard's data, so a new handler is built over it
            // instead of reusing the earlier one.
            ItsGuiWizard.WizardData = wcfWizardData;
            SyncEWizardDataHandler newDataHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            PortElements.Clear();

            foreach (KeyValuePair<Address, bool> pair in newDataHandler.PortEnabledSettings)
            {
                GUIModel.Port port = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(pair.Key);
                // Because of the duplicate check, a node row is added before its first port and a
                // parent row before that parent's first port, in the order PortEnabledSettings
                // yields the ports.
                AddElementToTableX(port.Parent.Parent, null);
                AddElementToTableX(port.Parent, port.Parent.Parent);
                // The dictionary value is the port's current enabled flag; the row also gets the
                // False/True list and the shared command.
                SyncEPortData syncEPortData = new SyncEPortData(pair.Value, true, SyncePortInvoldedItems, ApplyPortCommand);
                AddElementToTableX(port, port.Parent, syncEPortData);
            }
        }
        #endregion Helper Methods
        #region Apply Port
        ICommand applyPortCommand;
        public ICommand ApplyPortCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every port row built in
                // FillTables runs the same ApplyPort.
                return applyPortCommand = applyPortCommand ?? new RelayCommand(ApplyPort);
            }
        }

        /// <summary>
        /// This function set the selected port to enabled or disabled. 
        /// If the port is disabled, all SyncE sources that use this port are reset.
        /// </summary>
        private void ApplyPort()
        {
            if (SyncERowSelected != null && SyncERowSelected.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                SyncEWizardDataHandler newDataHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

                newDataHandler.SetPortEnabled(SyncERowSelected.ItsElement.ElementAddress, SyncERowSelected.SyncEPortData.PortSynceEnabled);
                // The shown text comes from the list by index; for example, index 1 gives the
                // translated True text.
                SyncERowSelected.SyncEPortData.PortSynceEnabledString = SyncePortInvoldedItems[SyncERowSelected.SyncEPortData.PortSynceEnabledIndex];

                if (!SyncERowSelected.SyncEPortData.PortSynceEnabled)
                {
                    foreach (KeyValuePair<Address, Dictionary<int, int>> kvp in newDataHandler.SyncESlotNumbers)
                    {
                        // Only entries whose key's parent equals the port's grandparent address
                        // are checked.
                        if (kvp.Key.ParentAddress.Equals(SyncERowSelected.ItsElement.ElementAddress.ParentAddress.ParentAddress))
                        {
                            foreach (KeyValuePair<int, int> pair in kvp.Value)
                            {
                                // The slot number is compared with the parent's Id plus one and
                                // the port number with the port's Id, using the same inner key;
                                // for example, a port with Id 2 under a parent with Id 0 matches
                                // slot 1, port 2.
                                if (pair.Value == (SyncERowSelected.ItsElement.ElementAddress.ParentAddress.Id + 1) && (newDataHandler.SyncEPortNumbers[kvp.Key][pair.Key] == SyncERowSelected.ItsElement.ElementAddress.Id))
                                {
                                    newDataHandler.SetSyncEProps(kvp.Key, pair.Key, 0, 0, 0, 11, 0, 0, 0, 0, 0);
                                }
                                // Pages 4 and 5, the properties and confirm pages, get
                                // PageContentLoaded with false for every entry under a matching
                                // key, whether or not that entry was reset.
                                ItsGuiWizard.PageContentLoaded(4, false);
                                ItsGuiWizard.PageContentLoaded(5, false);
                            }
                        }
                    }
                }
            }
        }
        #endregion Apply Port
    }
}
