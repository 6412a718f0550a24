using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// A page of a GuiWizard: each page type has a public constructor taking the wizard
    /// (GuiWizard.LoadWizardPages looks for it).
    /// </summary>
    public abstract class WizardBasePageViewModel : BasePageViewModel
    {
        public GuiWizard ItsGuiWizard { get; protected set; }

        /// <summary>
        /// The page's view, where its code-behind hands itself to the page (the MPLS label page does).
        /// </summary>
        public System.Windows.Controls.UserControl MyUserControl { get; set; }

        /// <summary>
        /// The wizard whose pages are built again when this one reconstructs a configuration.
        /// </summary>
        public GuiWizard ReconstructGuiWizard { get; set; }

        protected WizardBasePageViewModel(GuiWizard guiWizard)
        {
            ItsGuiWizard = guiWizard;
        }

        /// <summary>
        /// Gives the pages of the wizard the visibility this page's GetPageChanges names.
        /// </summary>
        protected void PagesVisibilityChange()
        {
            foreach (KeyValuePair<int, PageVisibility> change in GetPageChanges())
            {
                ItsGuiWizard.PageVisibilities[change.Key] = change.Value;
            }
        }

        public override void ReloadReconstructPages()
        {
            if (ReconstructGuiWizard == null)
            {
                return;
            }

            foreach (KeyValuePair<string, int> wizardPageDefinition in ReconstructGuiWizard.XTranWizardPageDefinitions)
            {
                // The start page's content is not dynamic: it is never set to unloaded.
                if (wizardPageDefinition.Value != 1)
                {
                    ReconstructGuiWizard.PageContentLoaded(wizardPageDefinition.Value, false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the first page of a wizard in a page area: the page is built from the wizard's page
    /// constructors and loaded at once.
    /// </summary>
    public class PageViewVM : PageControl
    {
        public GuiWizard ItsGuiWizard { get; private set; }

        public BasePageViewModel ThePage { get; private set; }

        public PageViewVM(GuiWizard guiWizard, bool loadPage = true)
        {
            ItsGuiWizard = guiWizard;
            guiWizard.InitGuiWizard();
            if (guiWizard.PagesConstructInfo.TryGetValue(guiWizard.FirstPage, out var constructor) && constructor != null)
            {
                ThePage = (BasePageViewModel)constructor.Invoke(new object[] { guiWizard });
                if (loadPage)
                {
                    ThePage.LoadPage();
                }
            }
        }
    }
}
