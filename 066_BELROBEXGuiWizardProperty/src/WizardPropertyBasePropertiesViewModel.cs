/*
 * Properties page of the wizard: it supplies a translated title and the navigation answers, while
 * loading, paging and disposal do nothing. IsValid and IsSuccess return true but
 * IsPreviousPageValid returns false, unlike the other pages. Its empty NextPage and LoadPage also
 * skip the cursor reset that the base class performs.
 */
using System.Linq.Expressions;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System.Windows;

namespace BELROBEX.Gui.WizardProperty
{
    public class WizardPropertyBasePropertiesViewModel : WizardPropertyBasePageViewModel
    {
        #region Constructor and dispose

        public WizardPropertyBasePropertiesViewModel(GuiWizard gWiz) : base (gWiz)
        {

        }
        #endregion Constructor and dispose

        #region Methods
      

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("BaseWizardPropertiesDisplayName", ModuleType.Wizard);
            }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return false;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        protected override void OnDispose()
        {
           
        }

        public override void LoadPage()
        {
        }

        #endregion Methods

        public override void NextPage()
        {
        }

        public override void PageLoaded()
        {
        }
    }
}
