/*
 * Confirmation step of the commit wizard. It shows the cards marked for commit as a filtered
 * network, with a translated summary line of card type and firmware version. It lets the wizard go
 * on only while at least one card in the full network is marked.
 */
namespace BELROBEX.EvveLia.CommitWizard.ViewModel
{
    using EvveLia.ViewModel.Download;
    using GuiRD;
    using System.Linq;
    using ViewModel;

    public class CommitWizardConfirmPageViewModel : WizardCommitBasePageViewModel
    {
        private Network filteredNetwork;

        public CommitWizardConfirmPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            this.IsCustomPage = true;
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("CommitWizardConfirmDisplayName", ModuleType.Wizard); }
        }

        public string TextSelectedCards
        {
            get
            {
                const string Key = "CommitWizardConfirmTextFormatSelectedCards";
                var format = GuiTranslation.Translate(Key, ModuleType.Wizard);
                try
                {
                    // If the translated format has placeholders that these two arguments cannot
                    // fill, string.Format throws and the raw translation key is shown instead.
                    return string.Format(format, this.Wizard.Model.CardType, this.Wizard.Model.FirmwareVersion);
                }
                catch
                {
                    return Key;
                }
            }
        }

        public Network FilteredNetwork
        {
            get { return this.filteredNetwork; }
        }

        public override void LoadPage()
        {
            base.LoadPage();
            // The filtered network is rebuilt on each load, so it reflects selections changed on
            // earlier pages.
            this.filteredNetwork = this.BuildFilteredNetwork(c => c.SelectedForCommit);
            this.NextButtonCustomContent = GuiTranslation.Translate("CommitWizardConfirmNextButtonCustomContent", ModuleType.Wizard);
        }

        public override bool IsValid()
        {
            var selectedCards = this.Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForCommit).ToList();
            if (selectedCards.Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}
