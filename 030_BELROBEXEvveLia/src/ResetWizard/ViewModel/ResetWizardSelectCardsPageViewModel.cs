/*
 * Card selection step of the reset wizard. On its first load it preselects every card whose status
 * text equals one of ten translated upgrade statuses, and it records their addresses. It then
 * builds a filtered tree of those cards and counts them. The commands let the user set or clear
 * the flag on the selected rows, and after each change the counts in NumberOfModules are
 * recalculated. IsValid lets the user go on only while at least one card in the model stays
 * flagged.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;

namespace BELROBEX.EvveLia.ResetWizard.ViewModel
{
    public class ResetWizardSelectCardsPageViewModel : WizardResetBasePageViewModel
    {
        /// <summary>
        /// Holds the three counts that CalcNumbers writes: configured, measured and selected
        /// elements.
        /// </summary>
        public NumberOfModules NumberOfModules { get; set; }

        private Network filteredNetwork;
        /// <summary>
        /// Rows from the selection, either Node or Card objects, that SetSelection acts on.
        /// </summary>
        private readonly BindingList<object> selectedRows = new BindingList<object>();
        /// <summary>
        /// Addresses of the cards preselected on the first load; they are not updated when the user
        /// changes the selection later.
        /// </summary>
        readonly System.Collections.Generic.List<Address> involvedElements = new System.Collections.Generic.List<Address>();

        public ResetWizardSelectCardsPageViewModel(GuiWizard guiWizard) : base(guiWizard)
        {
            NumberOfModules = new NumberOfModules();
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("ResetWizardSelectCardsDisplayName", ModuleType.Wizard);
            }
        }

        public string ContentSelectCard
        {
            get
            {
                return GuiTranslation.Translate("ResetWizardSelectCardsContentSelectCard", ModuleType.Wizard);
            }
        }

        public string ContentUnselectCard
        {
            get
            {
                return GuiTranslation.Translate("ResetWizardSelectCardsContentUnselectCard", ModuleType.Wizard);
            }
        }

        public string TooltipSelectCard
        {
            get
            {
                return GuiTranslation.Translate("ResetWizardSelectCardsTooltipSelectCard", ModuleType.Wizard);
            }
        }

        public string TooltipUnselectCard
        {
            get
            {
                return GuiTranslation.Translate("ResetWizardSelectCardsTooltipUnselectCard", ModuleType.Wizard);
            }
        }

        public Network FilteredNetwork
        {
            get
            {
                return this.filteredNetwork;
            }
        }

        public BindingList<object> SelectedRows
        {
            get
            {
                return this.selectedRows;
            }
        }

        private ICommand selectForReset;

        public ICommand SelectForReset
        {
            get
            {
                // Each command is created on the first get and then reused from its field.
                return this.selectForReset ?? (this.selectForReset = new RelayCommand(() =>
                {
                    this.SetSelection(true);
                }));
            }
        }

        private ICommand unselectForReset;

        public ICommand UnselectForReset
        {
            get
            {
                return this.unselectForReset ?? (this.unselectForReset = new RelayCommand(() =>
                {
                    this.SetSelection(false);
                }));
            }
        }

        private ICommand singelSelectCommand;

        public ICommand SingleSelectCommand
        {
            get
            {
                return this.singelSelectCommand ?? (this.singelSelectCommand = new RelayCommand(() =>
                {
                    this.SetSingleSelection();
                }));
            }
        }

        public override void LoadPage()
        {
            // The Loaded guard means a later return to this page keeps the user's flags instead of
            // preselecting again.
            if (!this.Loaded)
            {
                this.Loaded = true;
                base.LoadPage();

                involvedElements.Clear();
                foreach (Card card in this.Wizard.Model.Network.IterateAllItems.OfType<Card>())
                {
                    // UpgradeStatus holds display text, so each status value is translated before
                    // comparing. A card is flagged if its text matches any one of the ten
                    // statuses, and every other card is unflagged.
                    card.SelectedForReset =
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.Upgradable.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.downloadAborted.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.downloadCanFinish.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.error.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.waiting.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.reactivationUnSatisfied.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.reactivationNotRequested.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.reactivationInProgress.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.reactivationExpired.ToString()) ||
                        card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.downloadFailed.ToString());
                    if (card.SelectedForReset)
                    {
                        this.involvedElements.Add(card.ElementAddress);
                    }
                }
                // The filter is built from the preselection made just above.
                this.filteredNetwork = BuildFilteredNetwork(c => c.SelectedForReset);
                this.CalcNumbers();
            }
            // Runs on every load, including later loads that skip the setup above.
            Mouse.OverrideCursor = null;
        }

        public override bool IsValid()
        {
            // Counts flagged cards across the whole model network.
            if (this.Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForReset).ToList().Count > 0)
            {
                return true;
            }
            return false;
        }

        private void SetSingleSelection()
        {
            // The bound view has already changed the flag, so only the counts are refreshed.
            this.CalcNumbers();
        }

        private void SetSelection(bool selected)
        {
            // Whole nodes are processed only when every selected row is a Node; in a mixed
            // selection only the Card rows are changed. An empty selection also passes this check,
            // but then there is nothing to change.
            if (this.selectedRows.All(o => o is Node))
            {
                foreach (Node node in this.selectedRows.OfType<Node>())
                {
                    foreach (Card card in node.Children.OfType<Card>())
                    {
                        card.SelectedForReset = selected;
                    }
                }
            }

            // When the rows are all nodes there are no Card rows, so this loop does nothing.
            foreach (Card card in this.selectedRows.OfType<Card>())
            {
                card.SelectedForReset = selected;
            }

            this.CalcNumbers();
        }

        private void CalcNumbers()
        {
            int configured = 0;
            int measured = 0;
            // Counts the recorded addresses that resolve to a configured element in the global
            // model.
            foreach (var involvedElement in involvedElements)
            {
                if (Statics.ItsIModel.ModelGetConfiguredElement<IElement>(involvedElement) != null)
                {
                    ++configured;
                }
            }
            NumberOfModules.ConfiguredElements = configured;

            // The same addresses are then checked against the measured elements.
            foreach (var involvedElement in involvedElements)
            {
                if (Statics.ItsIModel.ModelGetMeasuredElement<IElement>(involvedElement) != null)
                {
                    ++measured;
                }
            }
            NumberOfModules.MeasuredElements = measured;
            // Unlike the two counts above, which use the addresses recorded at load, this one
            // reads the current flags.
            System.Collections.Generic.List<Card> counted = Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForReset).ToList();
            NumberOfModules.SelectedElements = counted.Count;
        }
    }
}
