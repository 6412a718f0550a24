/*
 * Card selection step of the commit wizard. On its first load it marks every card whose upgrade
 * status equals the translated Upgradable text, remembers those addresses and builds a filtered
 * network of them. Commands bound to the grid set or clear SelectedForCommit for the selected
 * rows. Each change recounts configured, measured and selected modules into NumberOfModules. The
 * page is valid only when at least one card is marked and the server's CheckCommitIsValid accepts
 * their addresses; on rejection, the first error text becomes the page message.
 */
namespace BELROBEX.EvveLia.CommitWizard.ViewModel
{
    using Common;
    using InventoryManager;
    using GalaSoft.MvvmLight.Command;
    using EvveLia.ViewModel.Download;
    using GuiRD;
    using GUIModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    public class CommitWizardSelectCardsPageViewModel : WizardCommitBasePageViewModel
    {
        private Network filteredNetwork;

        private ICommand selectForCommit;

        private ICommand unselectForCommit;

        private ICommand singelSelectCommand;

        private string pageMessage;

        /// <summary>
        /// Rows currently selected in the grid; they can hold Node and Card objects, which
        /// SetSelection handles differently.
        /// </summary>
        private BindingList<object> selectedRows = new BindingList<object>();

        /// <summary>
        /// Addresses of cards marked on the first load. CalcNumbers counts configured and measured
        /// elements over this list only, and later selection changes do not update it.
        /// </summary>
        private List<Address> involvedElements = new List<Address>();

        public CommitWizardSelectCardsPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            this.NumberOfModules = new NumberOfModules();
        }

        public NumberOfModules NumberOfModules { get; set; }

        public static List<string> ConfigSelectionList
        {
            get
            {
                List<string> returnConfigSelectionList = new List<string>();

                // One translated entry per CcConfigurationAction.Values member, in the order
                // Enum.GetValues returns them; the list is rebuilt on every get.
                foreach (CcConfigurationAction.Values configurationAction in Enum.GetValues(typeof(CcConfigurationAction.Values)))
                {
                    returnConfigSelectionList.Add(GuiTranslation.Translate(configurationAction.ToString(), ModuleType.Wizard));
                }

                return returnConfigSelectionList;
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("CommitWizardSelectCardsDisplayName", ModuleType.Wizard); }
        }

        public string ContentSelectCard
        {
            get
            {
                return GuiTranslation.Translate("CommitWizardSelectCardsContentSelectCard", ModuleType.Wizard);
            }
        }

        public string ContentUnselectCard
        {
            get
            {
                return GuiTranslation.Translate("CommitWizardSelectCardsContentUnselectCard", ModuleType.Wizard);
            }
        }

        public string TooltipSelectCard
        {
            get
            {
                return GuiTranslation.Translate("CommitWizardSelectCardsTooltipSelectCard", ModuleType.Wizard);
            }
        }

        public string TooltipUnselectCard
        {
            get
            {
                return GuiTranslation.Translate("CommitWizardSelectCardsTooltipUnselectCard", ModuleType.Wizard);
            }
        }

        public Network FilteredNetwork
        {
            get { return this.filteredNetwork; }
        }

        public BindingList<object> SelectedRows
        {
            get { return this.selectedRows; }
        }

        public ICommand SelectForCommit
        {
            get
            {
                if (this.selectForCommit == null)
                {
                    // Commands are created on first access and cached, so every later get returns
                    // the same instance.
                    this.selectForCommit = new RelayCommand(() =>
                    {
                        this.SetSelection(true);
                    });
                }

                return this.selectForCommit;
            }
        }

        public ICommand UnselectForCommit
        {
            get
            {
                if (this.unselectForCommit == null)
                {
                    this.unselectForCommit = new RelayCommand(() =>
                    {
                        this.SetSelection(false);
                    });
                }

                return this.unselectForCommit;
            }
        }

        public ICommand SingleSelectCommand
        {
            get
            {
                return this.singelSelectCommand ?? (this.singelSelectCommand = new RelayCommand(() =>
                {
                    // Changes no selection itself; it only refreshes the NumberOfModules counts.
                    this.SetSingleSelection();
                }));
            }
        }

        public override void LoadPage()
        {
            // Loaded guards the one-time setup. On later visits the automatic selection is
            // reapplied, which discards manual changes, but involvedElements and the filtered
            // network stay as first built.
            if (!this.Loaded)
            {
                this.Loaded = true;
                base.LoadPage();

                this.involvedElements.Clear();

                foreach (var card in this.Wizard.Model.Network.IterateAllItems.OfType<Card>())
                {
                    // UpgradeStatus holds translated text, so it is compared with the translation
                    // of the Upgradable value.
                    card.SelectedForCommit = (card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.Upgradable.ToString()));
                    if (card.SelectedForCommit)
                    {
                        this.involvedElements.Add(card.ElementAddress);

                        card.DetermineConfigAction();
                    }
                }

                this.filteredNetwork = this.BuildFilteredNetwork(c => c.SelectedForCommit);
                this.CalcNumbers();
            }
            else
            {
                foreach (var card in this.Wizard.Model.Network.IterateAllItems.OfType<Card>())
                {
                    card.SelectedForCommit = (card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.Upgradable.ToString()));
                    if (card.SelectedForCommit)
                    {
                        card.DetermineConfigAction();
                    }
                }
            }

            // Clears any application-wide cursor override once the page has loaded.
            Mouse.OverrideCursor = null;
        }

        public override bool IsValid()
        {
            this.pageMessage = string.Empty;

            var selectedCards = this.Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForCommit).ToList();
            // The && stops before the server call when no card is marked, leaving pageMessage
            // empty.
            if (selectedCards.Count > 0 && this.CheckCommitAllowed())
            {
                return true;
            }

            return false;
        }

        private bool CheckCommitAllowed()
        {
            var addresses = this.Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForCommit).Select(c => c.ElementAddress).ToList();

            BELROBEX.Common.MethodResult mr = new BELROBEX.Common.MethodResult();

            if (Statics.ItsIModel.IWCF_IM == null)
            {
                // Without a service connection the commit is refused with an empty page message.
                return false;
            }

            Statics.ItsIModel.IWCF_IM.CheckCommitIsValid(addresses, Statics.UserCookie, out mr);

            if (!mr.Success)
            {
                // Only the first error's text is shown; any further error codes are dropped.
                this.pageMessage = mr.ErrorCodes[0].ErrorText;
            }
            else
            {
                this.pageMessage = string.Empty;
            }

            return mr.Success;
        }

        public override string PageMessage()
        {
            // Calls IsValid again, so each page message request repeats the server check.
            if (!this.IsValid())
            {
                return this.pageMessage;
            }

            return string.Empty;
        }

        private void SetSingleSelection()
        {
            this.CalcNumbers();
        }

        private void SetSelection(bool selected)
        {
            // Node rows apply only when every selected row is a Node; in a mixed selection only
            // the Card rows change. Only direct Card children of each Node are set.
            if (this.selectedRows.All(o => o is Node))
            {
                foreach (var row in this.selectedRows.OfType<Node>())
                {
                    foreach (var card in row.Children.OfType<Card>())
                    {
                        card.SelectedForCommit = selected;
                    }
                }
            }

            // Card rows are set in every case, whether or not Node rows were handled above.
            foreach (var row in this.selectedRows.OfType<Card>())
            {
                row.SelectedForCommit = selected;
            }

            this.CalcNumbers();
        }

        private void CalcNumbers()
        {
            int configuredElements = 0;
            int measuredElements = 0;

            foreach (var address in this.involvedElements)
            {
                // For example, four involved addresses of which three exist in the configured
                // model and two in the measured model give counts of 3 and 2.
                var element = Statics.ItsIModel.ModelGetConfiguredElement<GuiRD.IElement>(address);
                if (element != null)
                {
                    configuredElements++;
                }
            }

            this.NumberOfModules.ConfiguredElements = configuredElements;

            foreach (var address in this.involvedElements)
            {
                var element = Statics.ItsIModel.ModelGetMeasuredElement<GuiRD.IElement>(address);
                if (element != null)
                {
                    measuredElements++;
                }
            }

            this.NumberOfModules.MeasuredElements = measuredElements;

            // The selected count covers the whole network, not just involvedElements.
            var selectedCards = this.Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForCommit).ToList();
            this.NumberOfModules.SelectedElements = selectedCards.Count;
        }
    }
}
