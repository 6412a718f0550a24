/*
 * Confirmation step of the fallback wizard. Each time the page loads, it builds a network holding
 * only the cards flagged for fallback, for the view to show, and relabels the Next button. The
 * page reports itself valid only while the shared model still has at least one flagged card.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;

namespace BELROBEX.EvveLia.FallbackWizard.ViewModel
{
    public class FallbackWizardConfirmPageViewModel : WizardFallbackBasePageViewModel
    {
        /// <summary>
        /// Network containing only the selected cards.  
        /// </summary>
        private Network filteredNetwork;

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("FallbackWizardConfirmDisplayName", ModuleType.Wizard);
            }
        }

        public string TextSelectedCards
        {
            get
            {
                string key = "FallbackWizardConfirmTextFormatSelectedCards";
                // The translated text is used as a format string: {0} is the card type and {1} the
                // firmware version.
                string format = GuiTranslation.Translate(key, ModuleType.Wizard);
                try
                {
                    return string.Format(format, Wizard.Model.CardType, Wizard.Model.FirmwareVersion);
                }
                catch
                {
                    // Any failure while formatting, such as a malformed translated format, shows
                    // the key itself rather than throwing.
                    return key;
                }
            }
        }

        public Network FilteredNetwork
        {
            get
            {
                return this.filteredNetwork;
            }
        }


        public FallbackWizardConfirmPageViewModel(GuiWizard guiWizard) : base(guiWizard)
        {
            // IsCustomPage is set to true here, in the constructor.
            IsCustomPage = true;
        }

        /// <summary>
        /// Loads Page
        /// Opening, showing and initializing page
        /// Overriden to create a filtered Tree
        /// </summary>
        public override void LoadPage()
        {
            base.LoadPage();

            // create filtered tree
            this.filteredNetwork = BuildFilteredNetwork(c => c.SelectedForFallback);

            this.NextButtonCustomContent = GuiTranslation.Translate("FallbackWizardConfirmNextButtonCustomContent", ModuleType.Wizard);
        }

        public override bool IsValid()
        {
            // Searches every card in the whole network, not the filtered copy, so a single flagged
            // card is enough.
            if (this.Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForFallback).ToList().Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
