using System.Windows.Input;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Represents the info wizard page.
    /// See the base class WizardBasePageViewModel for documentation
    /// </summary>
    public class WizardInfoPageVM : WizardBasePageViewModel
    {
        private IVoiceProtocolAppWizardDataHandler dataHandler;

        public System.Windows.Media.Imaging.BitmapImage ImageSource 
            => ImageHelpMethods.GetLocalizedImage("VoiceService_Info", ModuleType.Wizard);

        public IVoiceProtocolAppWizardDataHandler DataHandler
        {
            get
            {
                // The handler is rebuilt whenever a server step replaces ItsGuiWizard.WizardData,
                // so it never edits data the wizard no longer holds.
                if(dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new VoiceProtocolAppWizardDataHandler(ItsGuiWizard.WizardData as VoiceProtocolAppWizardData);
                }
                return dataHandler; 
            }
        }

        private bool extraInfoVisible;
        public bool ExtraInfoVisible
        {
            get => extraInfoVisible;
            private set
            {
                extraInfoVisible = value;
                OnPropertyChanged(nameof(ExtraInfoVisible));
            }
        }

        public WizardInfoPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override int GetNextPageDiff()
        {
            // When modifying, the next page is skipped, so navigation jumps two pages past the
            // service selection page.
            if(!ItsGuiWizard.ModifyAction)
            {
                return (1);
            }
            else
            {
                return (2);
            }
        }

        //Name of the page as seen as it is placed in the treeView.
        public override string DisplayName
        {
            get { return (GuiTranslation.Translate("TitleWizardInfoPage")); }
        }

        //Here we determine if the user can continue from this page. In this test we return true for all
        //conditions, but in many cases we need to check entered data etc.
        public override bool IsValid()
        {
            return (true);
        }

        //Allow browsing to the previous page always
        public override bool IsPreviousPageValid()
        {
            return (true);
        }

        public override bool IsSuccess()
        {
            return (true);
        }

        public override void LoadPage()
        {
            // Reset on every load, so the note does not stay visible after the selection has
            // changed.
            ExtraInfoVisible = false;
            // In Retrieve mode the CM (FWD) does not return a selected address
            Address selectedServiceAddress = DataHandler.SelectedServiceAddress;
            // When data was retrieved the address may be null, and the extra note then stays
            // hidden.
            if (selectedServiceAddress != null)
            {
                // Payload Service is "Yo dawg I heard you like Voice" application.
                // For this service no more user modification is allowed.
                if (selectedServiceAddress.Name.IndexOf("Yo dawg I heard you like voice", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    ExtraInfoVisible = true;
                }
            }
        }

        public override void PageLoaded()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor stays until the next page clears it in PageLoaded.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
