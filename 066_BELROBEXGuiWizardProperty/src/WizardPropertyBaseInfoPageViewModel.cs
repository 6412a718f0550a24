/*
 * First page of the wizard; it passes every navigation check and, on a repeat visit, swaps in a
 * fresh wizard instance. PageLoaded records in the owning wizard that this page's content is
 * loaded and clears the cursor. LoadPage checks that flag: on the first visit it does nothing, on
 * later visits it looks up the wizard registered as "Settings Wizard" and asks for the pages to be
 * rebuilt from it.
 */
using BELROBEX.GuiRD;
using System.Windows;
using BELROBEX.GUIModel;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardProperty
{
    public class WizardPropertyBaseInfoPageViewModel : WizardPropertyBasePageViewModel
    {
        #region Constructor and dispose

        public WizardPropertyBaseInfoPageViewModel(GuiWizard gWiz)
            : base (gWiz)
        {

        }

        #endregion Constructor and dispose

        #region Methods

        
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardInfoPage"); }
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
            // when page was already loaded, rebuild next pages
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                // rebuild the settings wizard
                ReconstructGuiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("Settings Wizard");
                // The type check also rejects a null lookup result, so nothing is rebuilt when no
                // such wizard is found.
                if (ReconstructGuiWizard is GuiPropertyWizard)
                {
                    ReconstructGuiWizard.ElementAddress = null;
                    ReconstructGuiWizard.AppControlFactory = ItsGuiWizard.AppControlFactory;
                    // The rebuilt wizard gets the current data object and control factory, with
                    // the element address cleared, so it works on the same data as before.
                    ReconstructGuiWizard.WizardData = ItsGuiWizard.WizardData;
                    OnReconstructPagesRequest((IGuiWizardBase)ReconstructGuiWizard);
                }
                return;
            }
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);  
                        
            Mouse.OverrideCursor = null;
        }

        #endregion Methods

        public override void NextPage()
        {
            // Wait cursor while the next page loads; the type selection page clears it in its
            // PageLoaded.
            Mouse.OverrideCursor = Cursors.Wait; 
        }
    }
}
