using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Gui.WizardConnection;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardConnection;
using BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// View Model of WizardMPLSLabelSelection Page
    /// </summary>
    public class WizardMPLSLabelSelectionViewModel : WizardConnectionPageViewModel
    {
        #region fields
        private bool useSharedLsps;
        #endregion

        #region properties

        /// <summary>
        /// Display name of page
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleConnectionWizardMPLSLabelSelection", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Reverse label column header of the table
        /// </summary>
        public string ReverseLabelColumnHeader
        {
            get
            {
                return GuiTranslation.Translate("CommonReversLabelColumnHeader", ModuleType.MainApp);
            }
        }

        /// <summary>
        /// Forward label column header of the table
        /// </summary>
        public string ForwardLabelColumnHeader
        {
            get
            {
                return GuiTranslation.Translate("CommonForwardLabelColumnHeader", ModuleType.MainApp);
            }
        }

        /// <summary>
        /// Link address for table header
        /// </summary>
        public string LinkAddressColumnHeader
        {
            get
            {
                return GuiTranslation.Translate("ConnectionWizardMPLSLabelColumnHeader", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// The MPLS Labels on the links
        /// </summary>
        public ObservableCollection<LspLinkLabelInfo> MplsLabels { get; private set; }

        /// <summary>
        /// The selected rows
        /// </summary>
        public ObservableCollection<LspLinkLabelInfo> RowSelection { get; private set; }

        /// <summary>
        /// Flag indicating whether shared lsps are used or not
        /// </summary>
        public bool UseSharedLsps
        {
            get { return useSharedLsps; }
            set
            {
                useSharedLsps = value;
                // Raises the change notification so bound view elements update when FillLabels
                // sets the flag.
                OnPropertyChanged("UseSharedLsps");
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Constructor -> initializes a new instance of WizardMPLSLabelSelectionViewModel
        /// </summary>
        /// <param name="gWiz">GuiWizard reference</param>
        public WizardMPLSLabelSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // Both collections are created once and never replaced, so bindings keep the same
            // instances. FillLabels clears MplsLabels instead of assigning a new one.
            MplsLabels = new ObservableCollection<LspLinkLabelInfo>();
            RowSelection = new ObservableCollection<LspLinkLabelInfo>();
        }
        #endregion

        #region methods

        /// <summary>
        /// Fills the table of labels
        /// </summary>
        private void FillLabels()
        {
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            MplsLabels.Clear();
            UseSharedLsps = dataHandler.UseSharedLsps;
            Dictionary<SharedLspId, SharedLspInfo> sharedLspInfos = new Dictionary<SharedLspId, SharedLspInfo>();

            // First pass: builds one SharedLspInfo per shared LSP id. When several labels map to
            // the same id, only the first instance is kept and later ones are discarded.
            foreach (LinkLabels label in dataHandler.AvailableLabels)
            {
                SharedLspInfo sharedLsp = new SharedLspInfo(this, label.LspLinkInfo.LSP);

                sharedLspInfos.AddIfNotExists(label.LspLinkInfo.LSP.ToSharedLspId(), sharedLsp);
            }

            // Second pass: runs only after every shared LSP exists, so the dictionary lookup
            // cannot miss. Each LSP gets one LspInfo, marked selected when its labels are in the
            // user's current label information. AddIfNotInList keeps repeated LSPs from being
            // listed twice.
            foreach (LinkLabels label in dataHandler.AvailableLabels)
            {
                // is lsp labels are selected by user
                bool selected = dataHandler.LabelInformation.Contains(label);

                SharedLspInfo sharedLsp = sharedLspInfos[label.LspLinkInfo.LSP.ToSharedLspId()];
                LspInfo lsp = new LspInfo(sharedLsp, label.LspLinkInfo.LSP, selected);

                sharedLsp.EligibleLsps.AddIfNotInList(lsp);
            }

            // Third pass: needs the LspInfo objects from the second pass. Each link label is
            // attached to its LSP and also added as one flat row of the table, so the table has
            // exactly one row per available label.
            foreach (LinkLabels label in dataHandler.AvailableLabels)
            {
                LspInfo lspInfo = sharedLspInfos[label.LspLinkInfo.LSP.ToSharedLspId()].GetEligibleLspByLspInfo(label.LspLinkInfo.LSP);
                LspLinkLabelInfo labelInfo = new LspLinkLabelInfo(lspInfo, label);
                lspInfo.LspLinkLabels.Add(labelInfo);

                MplsLabels.Add(labelInfo);
            }
        }
        #region validation
        /// <summary>
        ///  checks tables row values and synchronizes with wizard backend
        /// </summary>
        /// <param name="lspLabels">The list of all labelinfo objects </param>
        /// <returns>returns true if labels are fine, false otherwise</returns>
        public bool LabelsChanged(List<LspLinkLabelInfo> lspLabels)
        {
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            List<LinkLabels> changedLink = new List<LinkLabels>();

            MethodResult result = MethodResult.OK;

            foreach (LspLinkLabelInfo label in lspLabels)
            {
                List<LinkLabels> itsInfo = dataHandler.LabelInformation.Where(f => f.LspLinkInfo.Link.Equals(label.LinkAddress)).ToList();

                if (itsInfo.Count == 1)
                {
                    // Copies the backend's current labels before changing them, so they can be put
                    // back if any set or the wizard step fails. Rows matching zero or several
                    // links are skipped and never changed.
                    changedLink.Add(new LinkLabels(itsInfo.Single()));

                    dataHandler.SetForwardLabel(label.LinkInfo.Link, label.ForwardLabel, ref result);
                    dataHandler.SetReverseLabel(label.LinkInfo.Link, label.ReverseLabel, ref result);
                }

                // The result is shared by all set calls, so the first failing row stops the loop
                // and the rows after it stay untouched.
                if (!result.Success)
                    break;
            }

            if (result.Success)
            {
                TakeWizardStep(dataHandler, out result);
            }

            if(!result.Success)
            {
                ShowErrorsIfPresent(result);

                //change values back to old
                foreach (LinkLabels label in changedLink)
                {
                    MethodResult resetResult = MethodResult.OK;
                    
                    dataHandler.SetForwardLabel(label.LspLinkInfo.Link, label.ForwardLabel, ref resetResult);
                    dataHandler.SetReverseLabel(label.LspLinkInfo.Link, label.ReverseLabel, ref resetResult);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the value entered in the forward label textbox and changes it, restoring the old value on failure
        /// </summary>
        /// <param name="value">value entered in text box</param>
        public void ForwardLabelChanged(int value)
        {
            LSPLinkInfo link = GetSelectedLink();

            if (link == null)
                return;

            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            // Read before the set call, so the table cell can be put back to the value the backend
            // held.
            int oldLabel = dataHandler.ForwardLabels[link];
            MethodResult result = MethodResult.OK;

            dataHandler.SetForwardLabel(link.Link, value, ref result);

            if (result.Success)
                TakeWizardStep(dataHandler, out result);

            if(!result.Success)
            {
                ShowErrorsIfPresent(result);
                // Only the displayed value of the selected row is reset. It is the same row
                // GetSelectedLink returned.
                RowSelection[0].ForwardLabel = oldLabel;
            }
        }

        /// <summary> 
        /// Validates the value entered in the reverse label textbox and changes it, restoring the old value on failure
        /// </summary>
        /// <param name="value">value entered in text box</param>
        public void ReverseLabelChanged(int value)
        {
            LSPLinkInfo link = GetSelectedLink();

            if (link == null)
                return;

            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            int oldLabel = dataHandler.ReverseLabels[link];
            MethodResult result = MethodResult.OK;

            dataHandler.SetReverseLabel(link.Link, value, ref result);

            if (result.Success)
                TakeWizardStep(dataHandler, out result);

            if (!result.Success)
            {
                ShowErrorsIfPresent(result);
                RowSelection[0].ReverseLabel = oldLabel;
            }
        }

        /// <summary>
        /// Returns the currently selected link from the labels table
        /// </summary>
        /// <returns>The link of the first selected label info, or null if there is none</returns>
        private LSPLinkInfo GetSelectedLink()
        {
            // Only the first selected row is used. Returning null makes both label change handlers
            // do nothing.
            if (RowSelection == null || RowSelection.Count == 0 || RowSelection[0] == null)
                return null;

            return (RowSelection[0].LinkInfo);
        }

        /// <summary>
        /// Displays a message box containing possibly aggregated error messages if present
        /// </summary>
        /// <param name="result">Method result containing possibly multiple error messages</param>
        private void ShowErrorsIfPresent(BELROBEX.Common.MethodResult result)
        {
            string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("Error");

            // Called only after a failed result, so the message box always shows at least the
            // failing call's messages.
            DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Takes the wizard step after a change has been done
        /// </summary>
        /// <param name="dataHandler">The wizard data handler modified and returned from backend</param>
        /// <param name="result">Method result</param>
        private void TakeWizardStep(IPortDependentWizardDataHandler dataHandler, out MethodResult result)
        {
            // Step 8 makes the backend check the changed labels. The wizard data the backend
            // returns is not stored; only the result is passed back.
            dataHandler.WizardData.WizardStep = 8;
            dataHandler.LoadBehavior = LoadBehavior.None;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
        }
        #endregion

        /// <summary>
        /// Overriden isvalid method of WizardPageViewModel
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Unit tests have no attached page, so validation is skipped there.
            if (Statics.UnitTesting)
                return true;

            WizardMPLSLabelSelectionPage page = MyUserControl as WizardMPLSLabelSelectionPage;
            // No attached page means the table cannot be checked, so the page counts as invalid.
            if (page == null)
                return false;
            // True from CheckForTableErrors means the table has errors, which blocks leaving the
            // page.
            if (page.CheckForTableErrors())
                return false;

            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Overriden is succeful of WizardPageViewModel
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// The PageLoad method taking data from the backend for processing
        /// </summary>
        public override void LoadPage()
        {
            var dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            dataHandler.WizardData.WizardStep = 2;
            dataHandler.LoadBehavior = LoadBehavior.None;
            MethodResult result;
            var wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            // Step 2 reloads the data. If the backend's available labels equal the rows already in
            // the table, the page returns early and keeps the user's table as it is, with no step
            // 3 and no refill.
            if (result.Success)
            {
                ItsGuiWizard.WizardData = wizardData;

                var newDataHandler = new ConnectionWizardDataHandler(wizardData as ConnectionWizardData);
                // Deferred query: it is evaluated only inside IsEqualSet, against the rows the
                // table holds at that moment.
                IEnumerable<LinkLabels> labels = MplsLabels.Select(l => { LinkLabels ll = new LinkLabels(l.LinkInfo, l.ForwardLabel, l.ReverseLabel); return ll; });

                if (newDataHandler.AvailableLabels.IsEqualSet(labels, new LinkLabelEqualityComparer()))
                    return;
            }
            else
            {
                string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            

            ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name));
            // Built after WizardData may have been replaced by step 2, so step 3 runs on the
            // newest data.
            ConnectionWizardDataHandler nextDataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            nextDataHandler.WizardData.WizardStep = 3;
            nextDataHandler.LoadBehavior = LoadBehavior.None;
            var secondwizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (result.Success)
            {
                ItsGuiWizard.WizardData = secondwizardData;
            }
            else
            {
                string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // fill the labels table after the wizard data was loaded
            this.FillLabels();
        }

        /// <summary>
        /// Overriden page loaded method of WizardPageViewModel
        /// </summary>
        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            // Clears the wait cursor set in NextPage.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            var dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            dataHandler.WizardData.WizardStep = 8;
            dataHandler.LoadBehavior = LoadBehavior.None;
            MethodResult result;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            if (!result.Success)
            {
                string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("Error");
                DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The wait cursor is set only after a successful step. PageLoaded clears it again.
            Mouse.OverrideCursor = Cursors.Wait;

        }

        /// <summary>
        /// Number of pages to go back: 1 for the two ring topologies, 3 when protection is off,
        /// otherwise 2.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            TopologyTypes topology = (TopologyTypes)dataHandler.SelectedTopology;
            if (topology == TopologyTypes.Ring || topology == TopologyTypes.SubRing)
                return 1;

            if (!(ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff)
                return 3;

            return 2;
        }

        /// <summary>
        /// Overrides PageVisibility of WizardPageViewModel
        /// </summary>
        public override GuiRD.BasePageViewModel.PageVisibility IsPageVisible
        {
            get
            {
                // The page is never shown when the wizard modifies an existing connection.
                if (ItsGuiWizard.ModifyAction)
                    return PageVisibility.Hidden;

                return base.IsPageVisible;
            }
        }
        #endregion


    }
}
