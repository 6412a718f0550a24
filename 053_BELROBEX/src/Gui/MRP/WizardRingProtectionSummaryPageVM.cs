/*
 * Shared summary page for ring-protection wizards. Loading the page asks the model for the nodes
 * and cards affected by the configuration and lists them in NodesOfInterest. Moving on runs the
 * create or modify step, replaces the wizard data with the result, and records success for
 * IsSuccess. Derived pages pick the protocol by supplying the data handler through
 * CreateDataHandler, and PrevPage sets a wait cursor that PageLoaded clears.
 */
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using DevExpress.Xpf.Core;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia.ViewModel;

namespace BELROBEX.Gui.MRP
{
    public abstract class WizardRingProtectionSummaryPageVM : WizardBasePageViewModel
    {

        /// <summary>
        /// Outcome of the last NextPage; false until a create or modify step succeeds.
        /// </summary>
        private bool success;

        public ObservableCollection<ElementRowTag> NodesOfInterest
        {
            get; 
            set;
        }

        /// <summary>
        /// Called afresh by FillServicesTable and NextPage, so each step wraps the wizard's current
        /// data.
        /// </summary>
        protected abstract IRingProtectionDataHandler CreateDataHandler ();

        public WizardRingProtectionSummaryPageVM (GuiWizard gWiz)
            : base(gWiz)
        {
            IsSummaryPage = true;
        }

        private void InitTables()
        {
            NodesOfInterest = new ObservableCollection<ElementRowTag>();       
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardSummaryPage"); }
        }

        /// <summary>
        /// Nothing on this page is validated, so this and IsPreviousPageValid always return true.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess ()
        {
            return success;
        }

        /// <summary>
        /// Creates a new collection on each load, so rows from an earlier visit are not kept.
        /// </summary>
        public override void LoadPage()
        {
            InitTables();
            FillServicesTable();
        }

        public override void NextPage ()
        {
            var dataHandler = CreateDataHandler ();

            dataHandler.LoadBehavior = LoadBehavior.None;
            // Uses the modify step when ItsGuiWizard.ModifyAction is set and the create step
            // otherwise.
            dataHandler.WizardStep = ItsGuiWizard.ModifyAction ? RingProtectionWizardStep.ModifyRingProtection : RingProtectionWizardStep.CreateRingProtection;

            MethodResult methodResult;

            WCFWizardData wizardResult = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            // Both success and a non-null result are required before the wizard data is replaced.
            if (methodResult.Success && wizardResult != null)
            {
                ItsGuiWizard.WizardData = wizardResult;
                success = true;
            }
            else
            {
                // On failure, the title joins the translated wizard name, the create action and
                // the failed result. The aggregated model errors form the message body.
                var message = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " "
                              + GuiTranslation.Translate("TitleActionCreate") + " "
                              + GuiTranslation.Translate("TitleActionResultFailed");
                var errorMsg = methodResult.GetAggregatedLocalizedErrorMessages();

                DXMessageBox.Show(Application.Current.MainWindow, errorMsg, message, MessageBoxButton.OK, MessageBoxImage.Error);
                success = false;
            }
        }

        public override void PrevPage()
        {
            // The wait cursor stays in place until PageLoaded resets it.
            Mouse.OverrideCursor = Cursors.Wait; 
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Runs the GetNodesOfInterest step; if it fails, the table stays empty. On success the
        /// returned data becomes the wizard's data and is loaded back into the handler before its
        /// NodesOfInterest and CardsOfInterest are read.
        /// </summary>
        private void FillServicesTable()
        {
            MethodResult methodResult;
            var dataHandler = CreateDataHandler ();

            dataHandler.WizardStep = RingProtectionWizardStep.GetNodesOfInterest;
            var newData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
                return;

            ItsGuiWizard.WizardData = newData;
            dataHandler.LoadWizardData(newData);

            var itsModel = Statics.ItsIModel;
            foreach (var nodeAddress in dataHandler.NodesOfInterest)
            {
                var newElement = new ElementRowTag(itsModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress), (IElement)null);
                NodesOfInterest.Add(newElement);
            }

            // Card rows are tagged with the element address text of the load owner of the card's
            // parent.
            foreach (var cardAddress in dataHandler.CardsOfInterest)
            {
                var card = itsModel.ModelGetConfiguredElement<ConfiguredCard>(cardAddress);
                var newElement = new ElementRowTag(card, card.Parent.GetLoadOwner().ElementAddress.ToString());
                NodesOfInterest.Add(newElement);
            }
        }

    }
}
