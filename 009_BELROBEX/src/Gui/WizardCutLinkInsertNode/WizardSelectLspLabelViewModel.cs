/*
 * Drives the wizard page that lists the LSP labels affected by the cut and lets the user edit
 * their new forward and reverse values. LoadPage runs the RetrieveAvaiableLspLabels model step and
 * wraps each LSP label from the wizard data in a LabelInfo row that keeps a reference to this view
 * model. Each edit goes through ForwardLabelChanged or ReverseLabelChanged, which apply the value,
 * ask the model to check all labels, show the errors, and put back the old value if the check
 * fails. IsValid runs the same check silently, so the wizard can move on only while the labels
 * pass.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.CodeView;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
    public class WizardSelectLspLabelViewModel : WizardBasePageViewModel
    {
        private CutLinkInsertNodeWizardDataHandler dataHandler;

        public WizardSelectLspLabelViewModel(GuiWizard gWiz):base(gWiz)
        {
            MplsLabels = new ObservableCollection<LabelInfo>();
            RowSelection = new ObservableCollection<LabelInfo>();
        }

        /// <summary>
        /// Rebuilt whenever the wizard's data object changes, so it always wraps the WizardData
        /// that CheckLabels sends to the model.
        /// </summary>
        private CutLinkInsertNodeWizardDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new CutLinkInsertNodeWizardDataHandler(ItsGuiWizard.WizardData);
                }

                return dataHandler;
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardCutLinkInsertNodeSelectLspLabel", ModuleType.Wizard); }
        }

        /// <summary>
        /// Calls the model on each check and shows no dialog, so the errors only appear when a
        /// value is edited.
        /// </summary>
        public override bool IsValid()
        {
            return CheckLabels(false);
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Content is kept if the page is already flagged as loaded; the link and modify-LSP-node
        /// pages clear that flag when their choice changes.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }
            DataHandler.WizardStep = CutLinkInsertNodeWizardStep.RetrieveAvaiableLspLabels;
            MethodResult methodResult;
            // The new wizard data is kept only on success; FillLabels then reads LspLabels from
            // whichever data is current.
            WCFWizardData pWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (methodResult.Success)
            {
                ItsGuiWizard.WizardData = pWizardData;
            }

            FillLabels();
        }

        public override void PageLoaded()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Sets a wait cursor while the wizard moves to the next page; PageLoaded on the page that
        /// is shown next resets it.
        /// </summary>
        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
        }

        public string NewReverseLabelColumnHeader
        {
            get { return GuiTranslation.Translate("CommonNewReversLabelColumnHeader", ModuleType.Wizard); }
        }

        public string OriginalReverseLabelColumnHeader
        {
            get { return GuiTranslation.Translate("CommonOriginalReversLabelColumnHeader", ModuleType.Wizard); }
        }

        public string NewForwardLabelColumnHeader
        {
            get { return GuiTranslation.Translate("CommonNewForwardLabelColumnHeader", ModuleType.Wizard); }
        }

        public string OriginalForwardLabelColumnHeader
        {
            get { return GuiTranslation.Translate("CommonOriginalForwardLabelColumnHeader", ModuleType.Wizard); }
        }

        public string LinkAddressColumnHeader
        {
            get { return GuiTranslation.Translate("ConnectionWizardMPLSLabelColumnHeader", ModuleType.Wizard); }
        }

        public ObservableCollection<LabelInfo> MplsLabels { get; private set; }

        public ObservableCollection<LabelInfo> RowSelection { get; private set; } 

        private void FillLabels()
        {
            MplsLabels.Clear();
            MplsLabels.AddRange(DataHandler.LspLabels.Select(lsp => new LabelInfo(this, lsp)));
        }

        /// <summary>
        /// Sets the CheckLspLabels step and runs it on the current wizard data; the data returned
        /// by the call is discarded and only the success flag is used. The error dialog appears
        /// only when showDialog is true.
        /// </summary>
        private bool CheckLabels(bool showDialog = true)
        {
            DataHandler.WizardStep = CutLinkInsertNodeWizardStep.CheckLspLabels;
            MethodResult methodResult;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);
            if (!methodResult.Success && showDialog)
            {
                string dialogTitle = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("Error");
                DXMessageBox.Show(methodResult.GetAggregatedLocalizedErrorMessages(), dialogTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return methodResult.Success;
        }

        /// <summary>
        /// Applies the new value before checking because the model checks the values stored in the
        /// wizard data. For example, changing 100 to 200 where 200 fails the check shows the errors
        /// and restores 100.
        /// </summary>
        public void ForwardLabelChanged(LspLabel lsp, int newValue)
        {
            int originalValue = lsp.NewForwardLabel;
            lsp.NewForwardLabel = newValue;

            if (!CheckLabels())
            {
                lsp.NewForwardLabel = originalValue;                
            }
        }

        /// <summary>
        /// Same apply, check and restore sequence as ForwardLabelChanged, for the reverse label.
        /// </summary>
        public void ReverseLabelChanged(LspLabel lsp, int newValue)
        {
            int originalValue = lsp.NewReverseLabel;
            lsp.NewReverseLabel = newValue;

            if (!CheckLabels())
            {
                lsp.NewReverseLabel = originalValue;
            }
        }   
    }
}
