/*
 * Common base for the property wizard pages: every validation check returns true, LoadPage and
 * NextPage both reset the mouse cursor, and PageLoaded does nothing. Subclasses override these to
 * add their own behaviour, and several set a wait cursor in NextPage instead of clearing it.
 */
using System.Linq.Expressions;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using System.Windows.Input;
using System.Windows;

namespace BELROBEX.Gui.WizardProperty
{
    public abstract class WizardPropertyBasePageViewModel : WizardBasePageViewModel
    {
        private GuiPropertyWizard wizard;
        protected GuiPropertyWizard Wizard
        {
            get { return wizard; }
            set { wizard = value; }
        }

        public WizardPropertyBasePageViewModel(GuiWizard gWiz)
            : base(gWiz)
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

        /// <summary>
        /// Called by the controller when shows a page
        /// </summary>
        /// <returns></returns>
        public override void LoadPage()
        {
            // Setting OverrideCursor to null restores normal cursor handling, undoing a wait
            // cursor set by an earlier page's NextPage.
            Mouse.OverrideCursor = null;
        }

        public override void PageLoaded()
        {
        }

        /// <summary>
        /// Moved on to the next page, called by controller
        /// </summary>
        public override void NextPage()
        {
            // Clears any override cursor on leaving; subclasses that set a wait cursor here
            // replace this behaviour.
            Mouse.OverrideCursor = null;
        }

    }
}
