/*
 * Shows the LSP labels for the links chosen on an earlier page. On the first load, it sets the
 * handler's step to RetrieveLspLabels and sends the wizard data through the model's WizardStep
 * call. It keeps the returned data only when the call succeeds, then copies the handler's labels
 * into the bound MplsLabels collection. Every validity check returns true, and the cursor is
 * handled the same way as on the other pages.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using DevExpress.Xpf.CodeView;

namespace BELROBEX.Gui.WizardGlueLink
{
    public class WizardLspLabelPageViewModel : WizardBasePageViewModel
    {
        private GlueLinkWizardDataHandler dataHandler;
        public WizardLspLabelPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            MplsLabels = new ObservableCollection<LspLabel>();
        }

        /// <summary>
        /// A new handler is built whenever the wizard holds a different WizardData object (a
        /// reference comparison), so the handler never reads data that a later step has replaced.
        /// </summary>
        private GlueLinkWizardDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new GlueLinkWizardDataHandler(ItsGuiWizard.WizardData);
                }

                return dataHandler;
            }
        }


        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardGlueLinkLspLabel", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Once the wizard marks this page's content as loaded, the page returns without a
            // server round trip and leaves MplsLabels untouched.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            DataHandler.WizardStep = GlueLinkWizardStep.RetrieveLspLabels;

            MethodResult result;

            WCFWizardData resultWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

            // On failure the wizard keeps its previous data, but FillLabels still runs, so the
            // table shows whatever labels that data holds.
            if (result.Success)
            {
                ItsGuiWizard.WizardData = resultWizardData;
            }

            FillLabels();
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public string ReverseLabelColumnHeader
        {
            get { return GuiTranslation.Translate("CommonReversLabelColumnHeader", ModuleType.MainApp); }
        }

        public string ForwardLabelColumnHeader
        {
            get { return GuiTranslation.Translate("CommonForwardLabelColumnHeader", ModuleType.MainApp); }
        }

        public string LinkAddressColumnHeader
        {
            get { return GuiTranslation.Translate("ConnectionWizardMPLSLabelColumnHeader", ModuleType.Wizard); }
        }

        public ObservableCollection<LspLabel> MplsLabels { get; private set; }

        /// <summary>
        /// Clearing and refilling the same collection instance keeps any binding to MplsLabels
        /// attached, because the property's setter is private and is only called in the
        /// constructor.
        /// </summary>
        void FillLabels()
        {
            MplsLabels.Clear();
            MplsLabels.AddRange(DataHandler.LspLabels);
        }
    }
}
