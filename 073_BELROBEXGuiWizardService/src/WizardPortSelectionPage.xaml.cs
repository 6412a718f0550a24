/*
 * Code-behind for the port selection wizard page, linking XAML events to the port node tree and
 * the page's view model. Selecting a node scrolls it into view, loading notifies the view model,
 * and two toolbar items expand or collapse every node.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaktionslogik für WizardPortSelectionPage.xaml
    /// </summary>
    public partial class WizardPortSelectionPage
    {
        public WizardPortSelectionPage()
        {
            InitializeComponent();
        }

        private void TreePortSelectionNodes_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            TreePortSelectionNodes.View.ScrollIntoView(e.NewItem);
        }
        /// <summary>
        /// DataContext must already be a WizardBasePageViewModel when the page loads, or the cast
        /// throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel) DataContext).PageLoaded();
        }
        private void CExpand_OnItemClick(object sender, ItemClickEventArgs e)
        {
            var treeListView = TreePortSelectionNodes.View as TreeListView;
            // If the tree's view is not a TreeListView, the click does nothing.
            if (treeListView == null)
            {
                return;
            }
            treeListView.ExpandAllNodes();
        }
        private void CCollapse_OnItemClick(object sender, ItemClickEventArgs e)
        {
            var treeListView = TreePortSelectionNodes.View as TreeListView;
            // Mirrors the expand handler, so a non-tree view leaves the nodes unchanged.
            if (treeListView == null)
            {
                return;
            }
            treeListView.CollapseAllNodes();
        }
    }
}
