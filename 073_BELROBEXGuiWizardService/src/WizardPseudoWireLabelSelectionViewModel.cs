/*
 * Drives the service wizard page where pseudowire forward and reverse labels are shown and edited.
 * LoadPage fills the rows once by submitting wizard step 10 and turning each returned pseudowire
 * into a LabelInfo that points back to this view model. When a row's label changes, the row calls
 * ForwardLabelChanged or ReverseLabelChanged, which write the value into the settings of the first
 * selected pseudowire and submit step 11. If the backend rejects the change, the error is shown
 * and the old value is written back into the row. NextPage validates modify runs through the
 * service wizard.
 */
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardService;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Address = BELROBEX.Common.Address;
using MethodResult = BELROBEX.Common.MethodResult;
using ModuleType = BELROBEX.GuiRD.ModuleType;
using ServiceWizardDataHandler = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler;

namespace BELROBEX.Gui.WizardService
{
    public class WizardPseudoWireLabelSelectionViewModel : WizardServicePageViewModel
    {
        private ObservableCollection<LabelInfo> pseudoWireLabels = new ObservableCollection<LabelInfo>();
        private bool isSuccess;
        /// <summary>
        /// The title and column headers are translated anew on every read.
        /// </summary>
        public override string DisplayName { get { return GuiTranslation.Translate("TitleServiceWizardPseudoWireLabelSelection", ModuleType.Wizard); } }
        public string EdgeNode1ColumnHeader { get { return GuiTranslation.Translate("ServiceWizardEdgeNode1ColumnHeader", ModuleType.Wizard); } }
        public string EdgeNode2ColumnHeader { get { return GuiTranslation.Translate("ServiceWizardEdgeNode2ColumnHeader", ModuleType.Wizard); } }
        public string LspIdColumnHeader { get { return GuiTranslation.Translate("ServiceWizardLspIdColumnHeader", ModuleType.Wizard); } }
        public string PseudoWireNameColumnHeader { get { return GuiTranslation.Translate("ServiceWizardPseudoWireNameColumnHeader", ModuleType.Wizard); } }
        public string PseudoWireColumnHeader { get { return GuiTranslation.Translate("ServiceWizardPseudoWireColumnHeader", ModuleType.Wizard); } }
        public string ReverseLabelColumnHeader { get { return GuiTranslation.Translate("CommonReversLabelColumnHeader", ModuleType.MainApp); } }
        public string ForwardLabelColumnHeader { get { return GuiTranslation.Translate("CommonForwardLabelColumnHeader", ModuleType.MainApp); } }
        public string LinkAddressColumnHeader { get { return GuiTranslation.Translate("ServiceWizardPseudoWireLabelColumnHeader", ModuleType.Wizard); } }

        public ObservableCollection<LabelInfo> PseudoWireLabels
        {
            get { return pseudoWireLabels; }
            set { pseudoWireLabels = value; base.OnPropertyChanged("PseudoWireLabels"); }
        }

        public ObservableCollection<LabelInfo> RowSelection { get; set; }
        /// <summary>
        /// Read from the wizard each time: true when the wizard runs as a modify action.
        /// </summary>
        public bool IsModify { get { return ItsGuiWizard.ModifyAction; } }

        public WizardPseudoWireLabelSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            RowSelection = new ObservableCollection<LabelInfo>();
            PseudoWireLabels = new ObservableCollection<LabelInfo>();
        }

        /// <summary>
        /// Step 10 is written into the handler's wizard data before it is sent. On failure the
        /// error is logged and the existing rows are left unchanged.
        /// </summary>
        protected virtual void FillLabels()
        {
            var dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            dataHandler.WizardData.WizardStep = 10;
            MethodResult mResult;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mResult);

            if (!mResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, mResult + GuiTranslation.Translate(mResult.ToString()), new object[0]);
                return;
            }

            // The returned wizard data replaces the wizard's data and the rows are rebuilt from
            // it, with each pseudowire's tunnel id becoming the row's LspId.
            ItsGuiWizard.WizardData = wizardData;
            var newDataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);

            this.PseudoWireLabels.Clear();
            foreach (var pseudowireInfo in newDataHandler.PseudowireInfo)
            {
                var pseudWireLabels = new LabelInfo(this, pseudowireInfo.PwName, pseudowireInfo.PseudowireId, pseudowireInfo.TunnelId, pseudowireInfo.LocalLabel, pseudowireInfo.RemoteLabel, new List<Address>{ pseudowireInfo.SourceAddress, pseudowireInfo.DestinationAddress });
                this.PseudoWireLabels.Add(pseudWireLabels);
            }
        }

        /// <summary>
        /// Gets called by local row models whenever the forward label value was changed
        /// </summary>
        public void ForwardLabelChanged(int value)
        {
            // The pseudowire is looked up from the first selected row. Nothing happens when no row
            // is selected or when the settings hold no pseudowire with that id.
            var selectedId = GetSelectedPseudowireId();
            if (selectedId == -1)
            {
                return;
            }
            var currentData = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            var pseudo = currentData.PseudowireSettings.FirstOrDefault(setting => (setting.PseudowireId == selectedId));

            if (pseudo == null)
            {
                return;
            }

            // The previous label is kept so the row can be restored if the backend step fails.
            var oldValue = pseudo.ForwardLabel;
            currentData.SetPseudoWireForwardLabel(pseudo.PseudowireId, value);
            MethodResult result;
            TakeWizardStep(currentData, out result);
            // Restoring the row goes through the LabelInfo setter, so it calls this method again
            // with the old value and submits another step.
            if (!result.Success)
            {
                ShowErrorsIfPresent(result);
                // the Model does not import the changed label so set it back in the VM
                RowSelection[0].ForwardLabel = oldValue;
            }
        }
        /// <summary>
        /// Gets called by local row models whenever the reverse label value was changed
        /// </summary>
        public void ReverseLabelChanged(int value)
        {
            var selectedId = GetSelectedPseudowireId();
            if (selectedId == -1)
            {
                return;
            }
            var currentData = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            var pseudo = currentData.PseudowireSettings.FirstOrDefault(setting => (setting.PseudowireId == selectedId));

            if (pseudo == null)
            {
                return;
            }

            var oldValue = pseudo.ReverseLabel;
            currentData.SetPseudoWireReverseLabel(pseudo.PseudowireId, value);
            MethodResult result;
            TakeWizardStep(currentData, out result);
            // As with the forward label, the restore re-enters this method through the
            // ReverseLabel setter.
            if (!result.Success)
            {
                ShowErrorsIfPresent(result);
                // the Model does not import the changed label so set it back in the VM
                RowSelection[0].ReverseLabel = oldValue;
            }
        }
        /// <summary>
        /// Returns -1 as the no-selection marker when the selection is null, empty or starts with a
        /// null entry.
        /// </summary>
        private int GetSelectedPseudowireId()
        {
            if (RowSelection == null || RowSelection.Count == 0 || RowSelection[0] == null)
            {
                return -1;
            }
            return RowSelection[0].PseudoWireId;
        }

        /// <summary>
        /// Always shows a message box titled with the translated wizard name followed by the
        /// translated "Error", containing the result's aggregated localized messages.
        /// </summary>
        private void ShowErrorsIfPresent(MethodResult result)
        {
            string title = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("Error");
            DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(4), title, MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Marks step 11 and turns off loading on the handler's data, then submits the wizard's
        /// current data. Only the result comes back; the returned wizard data is not stored.
        /// </summary>
        private void TakeWizardStep(IPortDependentWizardDataHandler dataHandler, out MethodResult result)
        {
            dataHandler.WizardData.WizardStep = 11;
            dataHandler.LoadBehavior = LoadBehavior.None;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
        }

        #region IGuiWizardPageViewModel Members
        /// <summary>
        /// The page is valid only when its control is a WizardPseudoWireLabelSelectionPage that
        /// reports no table errors.
        /// </summary>
        public override bool IsValid()
        {
            WizardPseudoWireLabelSelectionPage currentPage = MyUserControl as WizardPseudoWireLabelSelectionPage;
            if (currentPage == null)
                return false;

            if (currentPage.CheckForTableErrors())
                return false;
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Going back skips pages case by case: 4 when the service uses only one card, otherwise 1
        /// when back-end ports are needed, else 2.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            if ((ItsGuiWizard as GuiServiceWizard).OnlyOneCard)
            {
                return 4;
            }
            if ((ItsGuiWizard as GuiServiceWizard).NeedsBackEndPorts)
                return 1;

            return 2;
        }

        /// <summary>
        /// Moves one page forward when MSTP modifications exist; otherwise it moves two, skipping
        /// the next page.
        /// </summary>
        public override int GetNextPageDiff()
        {
            var dataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            if (dataHandler.MstpModifications.Any())
            {
                return 1;
            }
            return 2;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// PageLoaded sets the flag checked here, so FillLabels runs only until the page has loaded
        /// once.
        /// </summary>
        public override void LoadPage()
        {
            // prevent loading the wizard again when going back to this page
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }
            FillLabels();
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Sets the wait cursor. Creating a service always succeeds here, while a modify run
        /// succeeds only if the modifyService step passes in the service wizard.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            isSuccess = true;
            if (IsModify)
            {
                var errorString = string.Empty;
                isSuccess = (ItsGuiWizard as GuiServiceWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.modifyService, ref errorString, true);
            }
            else
            {
                isSuccess = true;
            }
        }
        #endregion

    }
}
