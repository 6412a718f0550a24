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
        /// The page's view, set by the view when it has loaded (pages that check their view's grids read it).
        /// </summary>
        public System.Windows.Controls.UserControl MyUserControl { get; set; }

        private bool busyIndicatorIsBusy;
        private string busyIndicatorBusyContent = string.Empty;
        private bool expandAllNodes;

        /// <summary>
        /// Whether the page shows its busy indicator (a page building a large table in steps).
        /// </summary>
        public bool BusyIndicatorIsBusy
        {
            get { return busyIndicatorIsBusy; }
            set { busyIndicatorIsBusy = value; OnPropertyChanged("BusyIndicatorIsBusy"); }
        }

        /// <summary>
        /// The progress text the busy indicator shows.
        /// </summary>
        public string BusyIndicatorBusyContent
        {
            get { return busyIndicatorBusyContent; }
            set { busyIndicatorBusyContent = value; OnPropertyChanged("BusyIndicatorBusyContent"); }
        }

        /// <summary>
        /// Bound to the page's tree views: set, they expand all their nodes.
        /// </summary>
        public bool ExpandAllNodes
        {
            get { return expandAllNodes; }
            set { expandAllNodes = value; OnPropertyChanged("ExpandAllNodes"); }
        }

        protected void ShowBusyIndicator()
        {
            BusyIndicatorIsBusy = true;
        }

        protected void RemoveBusyIndicator()
        {
            BusyIndicatorBusyContent = string.Empty;
            BusyIndicatorIsBusy = false;
        }

        /// <summary>
        /// Shows how far the page's table has been built.
        /// </summary>
        protected void SetGrid(string progress)
        {
            BusyIndicatorBusyContent = progress;
        }

        protected void ResetGrid()
        {
            RemoveBusyIndicator();
        }

        /// <summary>
        /// Clearing and setting the flag makes the bound trees expand again after their rows are rebuilt.
        /// </summary>
        protected void ExpandTreeViews()
        {
            ExpandAllNodes = false;
            ExpandAllNodes = true;
        }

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
        public void PagesVisibilityChange()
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
