/*
 * Code-behind for a wizard page that wraps the versions grid in a BaseTreeViewControl and forwards
 * the grid's cell, selection, mouse-up and key-down events to it. Whenever the data context
 * changes, the grid is sorted by DisplayName once the dispatcher is idle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid.TreeList;
using BELROBEX.EvveLia.View.Base;
using DevExpress.Xpf.Grid;

namespace BELROBEX.EvveLia.CommitWizard.View
{
    public partial class CommitWizardSelectCardsPage 
    {
        /// <summary>
        /// Helper that receives the forwarded grid events; it is assigned in the constructor only
        /// after InitializeComponent has run.
        /// </summary>
        private readonly BaseTreeViewControl versionsTableListControl;


        public CommitWizardSelectCardsPage()
        {
            InitializeComponent();
            DataContextChanged += DownLoad_DataContextChanged;
            versionsTableListControl = new BaseTreeViewControl(VersionsGridControl);
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Waiting for ContextIdle lets pending work for the new data context finish before
            // sorting.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Initialize();
            }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        private void Initialize()
        {
            VersionsGridControl.SortBy("DisplayName");
        }

        private void VersionTreeView_OnCellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            // Handlers hooked up by InitializeComponent can run before the constructor assigns the
            // helper, so each forwarding method returns early while it is null.
            if (versionsTableListControl == null)
            {
                return;
            }
            versionsTableListControl.Grid_OnCellValueChanged(sender, e);
        }

        private void VersionsGridControl_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (versionsTableListControl == null)
            {
                return;
            }
            versionsTableListControl.Grid_OnSelectionChanged(sender, e);
        }

        private void VersionsGridControl_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (versionsTableListControl == null)
            {
                return;
            }
            versionsTableListControl.Grid_OnPreviewMouseUp(sender, e);
        }

        private void VersionsGridControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (versionsTableListControl == null)
            {
                return;
            }
            versionsTableListControl.Grid_OnPreviewKeyDown(sender, e);
        }

    }
}
