/*
 * Lets the user pick, from the cards that are currently upgrading, the ones that should get the
 * fallback command. On first load, LoadPage marks each card whose status matches the translated
 * "Upgrading" text as SelectedForCommit, clears its fallback mark, records its address and builds
 * a filtered network of those cards for display. The select and unselect commands set
 * SelectedForFallback on the rows in SelectedRows and then recount. IsValid requires at least one
 * fallback-selected card and a passing remote CheckRevertToBackupIsValid, which also supplies the
 * error text shown by PageMessage.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;

namespace BELROBEX.EvveLia.FallbackWizard.ViewModel
{
    /// <summary>
    ///
    /// </summary>
    public class
        FallbackWizardSelectCardsPageViewModel : WizardFallbackBasePageViewModel
    {
        #region definitions of class variables

        /// <summary>
        /// Network of the upgrading cards only, built once in LoadPage.
        /// </summary>
        private Network filteredNetwork;
        /// <summary>
        /// Holds the current selection as plain objects; SetSelection acts only on the Node and
        /// Card items in it.
        /// </summary>
        private BindingList<object> selectedRows = new BindingList<object>();
        private ICommand selectForFallback;
        private ICommand unselectForFallback;
        private ICommand singelSelectCommand;

        /// <summary>
        /// Set by IsValid and CheckRevertToBackupIsValid; holds the first server error text, or
        /// empty.
        /// </summary>
        private string pageMessage;

        /// <summary>
        /// Addresses of the upgrading cards found in LoadPage; CalcNumbers counts configured and
        /// measured elements over this list.
        /// </summary>
        private List<Address> involvedElements = new List<Address>();

        #endregion

        /// <summary>
        /// Construcor
        /// </summary>
        /// <param name="guiWizard"></param>
        public FallbackWizardSelectCardsPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            this.NumberOfModules = new NumberOfModules();
        }

        /// <summary>
        /// Holds the numbers of configured, measured and selected elements
        /// </summary>
        public NumberOfModules NumberOfModules { get; set; }

        /// <summary>
        ///
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return
                    GuiTranslation.Translate(
                        "FallbackWizardSelectCardsDisplayName", ModuleType.Wizard);
            }
        }

        /// <summary>
        ///
        /// </summary>
        public string ContentSelectCard
        {
            get
            {
                return GuiTranslation.Translate(
                    "FallbackWizardSelectCardsContentSelectCard", ModuleType.Wizard);
            }
        }

        /// <summary>
        ///
        /// </summary>
        public string ContentUnselectCard
        {
            get
            {
                return GuiTranslation.Translate(
                    "FallbackWizardSelectCardsContentUnselectCard", ModuleType.Wizard);
            }
        }

        /// <summary>
        ///
        /// </summary>
        public string TooltipSelectCard
        {
            get
            {
                return GuiTranslation.Translate(
                    "FallbackWizardSelectCardsTooltipSelectCard", ModuleType.Wizard);
            }
        }

        /// <summary>
        ///
        /// </summary>
        public string TooltipUnselectCard
        {
            get
            {
                return GuiTranslation.Translate(
                    "FallbackWizardSelectCardsTooltipUnselectCard", ModuleType.Wizard);
            }
        }

        /// <summary>
        ///
        /// </summary>
        public Network FilteredNetwork
        {
            get { return filteredNetwork; }
        }

        /// <summary>
        ///
        /// </summary>
        public BindingList<object> SelectedRows
        {
            get { return selectedRows; }
        }

        /// <summary>
        ///
        /// </summary>
        public ICommand SelectForFallback
        {
            get
            {
                // The command is created lazily once and then reused, so bindings always get the
                // same instance.
                if (selectForFallback == null)
                {
                    selectForFallback = new RelayCommand(
                        () => SetSelection(true));
                }
                return selectForFallback;
            }
        }

        /// <summary>
        ///
        /// </summary>
        public ICommand UnselectForFallback
        {
            get
            {
                if (unselectForFallback == null)
                {
                    unselectForFallback = new RelayCommand(
                        () => SetSelection(false));
                }
                return unselectForFallback;
            }
        }

        public ICommand SingleSelectCommand
        {
            // Recounts only; it changes no selection, unlike the two commands above.
            get { return singelSelectCommand ?? (singelSelectCommand = new RelayCommand(() => SetSingleSelection())); }
        }

        /// <summary>
        ///
        /// </summary>
        public override void LoadPage()
        {
            // The Loaded guard makes the marking and filtering run once, so coming back to the
            // page keeps the user's choices.
            if (!Loaded)
            {
                Loaded = true;
                base.LoadPage();

                involvedElements.Clear();
                foreach (var card in
                    Wizard.Model.Network.IterateAllItems.OfType<Card>())
                {
                    // The status is compared with the translated name of the Upgrading value, so
                    // both sides must use the same translation.
                    card.SelectedForCommit =
                        (card.UpgradeStatus ==
                        GuiTranslation.Translate(
                            IfcUpgradeStatus.Values.Upgrading.ToString()));

                    if (card.SelectedForCommit)
                    {
                        // Each upgrading card starts out not selected for fallback.
                        card.SelectedForFallback = false;
                        involvedElements.Add(card.ElementAddress);
                    }
                }

                this.filteredNetwork = BuildFilteredNetwork(
                    c => c.SelectedForCommit);

                CalcNumbers();
            }
            // The cursor is reset on every call, including calls made after the first load.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Cleared first so that a failure with no remote check, such as having no card
            // selected, leaves no stale message.
            pageMessage = string.Empty;

            if (Wizard.Model.Network.IterateAllItems.OfType<Card>()
                .Where(c => c.SelectedForFallback).ToList().Count > 0)
            {

                // The remote check runs only when at least one card is selected for fallback.
                if (CheckRevertToBackupIsValid() == true)
                {
                    return true;
                }
            }
            return false;
        }


        private bool CheckRevertToBackupIsValid()
        {
            List<Address> addressList = Wizard.Model.Network.IterateAllItems.OfType<Card>()
                .Where(c => c.SelectedForFallback).Select(c => c.ElementAddress).ToList();

            MethodResult methodResult = new MethodResult();

            // Without a service the check fails and pageMessage stays empty.
            if (Statics.ItsIModel.IWCF_IM == null)
            {
                return false;
            }

            Statics.ItsIModel.IWCF_IM.CheckRevertToBackupIsValid(addressList, Statics.UserCookie, out methodResult);

            if (!methodResult.Success)
            {
                // Only the first error code's text is kept.
                pageMessage = methodResult.ErrorCodes[0].ErrorText;
            }
            else
            {
                pageMessage = string.Empty;
            }

            return methodResult.Success;
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        public override string PageMessage()
        {
            // Calls IsValid again, which repeats the remote check; a valid page gives an empty
            // message.
            return this.IsValid() ? string.Empty : pageMessage;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="selected"></param>
        private void SetSelection(bool selected)
        {
            // The node branch runs only when every selected row is a Node. Example: rows {Node A,
            // Card x} change only card x, while rows {Node A} change every card in A. An empty
            // selection passes All but changes nothing.
            if (selectedRows.All(o => o is Node))
            {
                // set node to selected, all their cards should be selected too
                foreach (var node in selectedRows.OfType<Node>())
                {
                    foreach (var card in node.Children.OfType<Card>())
                    {
                        card.SelectedForFallback = selected;
                    }
                }
            }

            foreach (var card in selectedRows.OfType<Card>())
            {
                card.SelectedForFallback = selected;
            }

            CalcNumbers();
        }

        private void SetSingleSelection()
        {
            CalcNumbers();
        }

        /// <summary>
        ///
        /// </summary>
        private void CalcNumbers()
        {
            // Counts the involved addresses for which the model returns a configured element.
            // Example: 3 addresses with 2 found give 2.
            int ConfiguredElements = 0;
            int MeasuredElements = 0;

            foreach (Address adr in involvedElements)
            {
                var element = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(adr);

                if (element != null)
                {
                    ConfiguredElements++;
                }
            }

            this.NumberOfModules.ConfiguredElements = ConfiguredElements;

            // Same count taken over the measured model; an address may be found in one model and
            // not in the other.
            foreach (Address adr in involvedElements)
            {
                var element = Statics.ItsIModel.ModelGetMeasuredElement<IElement>(adr);

                if (element != null)
                {
                    MeasuredElements++;
                }
            }

            this.NumberOfModules.MeasuredElements = MeasuredElements;

            // The selected count covers every card in the whole network, not only the involved
            // addresses.
            List<Card> SelectedCardList = Wizard.Model.Network.IterateAllItems.OfType<Card>()
                .Where(c => c.SelectedForFallback).ToList();

            this.NumberOfModules.SelectedElements = SelectedCardList.Count;
        }
    }
}
