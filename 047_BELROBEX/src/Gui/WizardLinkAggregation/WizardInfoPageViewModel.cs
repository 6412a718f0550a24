/*
 * Acts as the info step of the link-aggregation wizard. It supplies a translated title and a
 * localized image, and reports every validity check as passed, so navigation from this page is
 * never blocked. It also switches the mouse cursor to a wait cursor when moving on and clears it
 * once this page has loaded.
 */
using System.Windows.Input;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using System.Windows.Media.Imaging;
using System.Runtime;

namespace BELROBEX.Gui.WizardLinkAggregation
{

    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {

        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardInfoPage"); } }

        public BitmapImage ImageSource { get { return ImageHelpMethods.GetLocalizedImage("LAG_Info", ModuleType.Wizard); } }

        public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz)
        {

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
            
        }

        public override void PageLoaded() 
        { 
            Mouse.OverrideCursor = null; 
        }

        public override void NextPage() 
        { 
            // Mouse.OverrideCursor applies to the whole application, so the wait cursor stays
            // until some code sets it back to null, as PageLoaded does here.
            Mouse.OverrideCursor = Cursors.Wait; 
        }
    }
}
