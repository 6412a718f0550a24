/*
 * Confirmation page of the wizard: the constructor marks it as a custom page, it shows a
 * translated title, relabels the Next button with a translated commit text when loaded, and sets
 * the wait cursor when moving on without resetting it.
 */
using System.Linq.Expressions;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardProperty
{
    public class WizardPropertyBaseConfirmPageViewModel : WizardPropertyBasePageViewModel
    {
        public WizardPropertyBaseConfirmPageViewModel(GuiWizard guiWizard) : base(guiWizard) 
        {
            IsCustomPage = true; // items are empty, so they will not be loaded and executed
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("BaseWizardConfirmDisplayName", ModuleType.Wizard);
            }
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void LoadPage()
        {
            NextButtonCustomContent = GuiTranslation.Translate("BasePropertyWizardCommit", ModuleType.Wizard);   
        }

    }
}
