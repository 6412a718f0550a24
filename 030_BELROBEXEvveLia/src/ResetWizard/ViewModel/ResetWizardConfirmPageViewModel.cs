using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GUIModel;
using System.Linq;

namespace BELROBEX.EvveLia.ResetWizard.ViewModel
{
    /// <summary>
    /// ViewModel for Reset wizard confirm page.
    /// </summary>
    public class ResetWizardConfirmPageViewModel : WizardResetBasePageViewModel
    {
        #region fields
        private Network filteredNetwork;
        #endregion

        #region constructors
        /// <summary>
        /// ResetWizardConfirmPageViewModel constructor
        /// </summary>
        public ResetWizardConfirmPageViewModel(GuiRD.GuiWizard guiWizard) : base(guiWizard)
        {
            this.IsCustomPage = true;
        }
        #endregion

        #region methods
        #region properties
        /// <summary>
        /// Display name
        /// </summary>
        public override string DisplayName
        {
            get { return GuiRD.GuiTranslation.Translate("ResetWizardConfirmDisplayName", GuiRD.ModuleType.Wizard); }
        }

        /// <summary>
        /// Text header for the reset form
        /// </summary>
        public string TextSelectedCards
        {
            get
            {
                string format = "ResetWizardConfirmTextFormatSelectedCards";
                string translation = GuiRD.GuiTranslation.Translate(format, GuiRD.ModuleType.Wizard);
                try
                {
                    // Falls back to the resource key when the translated text is not a valid
                    // format string for these two arguments.
                    return string.Format(translation, Wizard.Model.CardType, Wizard.Model.FirmwareVersion);
                }
                catch
                {
                    return format;
                }
            }
        }

        /// <summary>
        ///  Only cards selected for reset
        /// </summary>
        public Network FilteredNetwork
        {
            get
            {
                return this.filteredNetwork;
            }
        }
        #endregion

        /// <summary>
        /// Called just before the page is loaded 
        /// </summary>
        public override void LoadPage()
        {
            base.LoadPage();

            // Rebuilt on every entry so that changes made on the selection page are shown.
            this.filteredNetwork = this.BuildFilteredNetwork(c => c.SelectedForReset);

            // Change next button out put
            NextButtonCustomContent = GuiRD.GuiTranslation.Translate("ResetWizardConfirmNextButtonCustomContent", GuiRD.ModuleType.Wizard);
        }
        /// <summary>
        /// Indicates if the current page is valid.
        /// </summary>
        public override bool IsValid()
        {
            // Checks the live network, not the filtered copy, so the result is correct even before
            // LoadPage has run.
            var selectedCards = Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForReset).ToList();
            return (selectedCards.Count > 0);
        }
        #endregion
    }
}
