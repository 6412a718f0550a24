using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
    /// <summary>
    /// Wizard page with explains the function of the wizard
    /// </summary>
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="gWiz">Reference to the used wizard</param>
        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz) { }

        /// <summary>
        /// Wizard page title
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardInfoPage");
            }
        }
       
        /// <summary>
        /// Wizard page image explaining the wizard step
        /// </summary>
        public BitmapImage ImageSource => ImageHelpMethods.GetLocalizedImage("CutLinkInsertNode_Info", ModuleType.Wizard);

        /// <summary>
        /// Wizard page is valid
        /// </summary>
        /// <returns>state</returns>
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
        }

        public override void PageLoaded()
        {
            // Clears the wait cursor set by the page that led here.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor stays until the next page's PageLoaded clears it.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
