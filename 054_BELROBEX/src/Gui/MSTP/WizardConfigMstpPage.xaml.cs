/*
 * Code-behind for an MSTP wizard page that drives two DevExpress tree-list grids, one for ports
 * and one for instances. When the page loads it first calls PageLoaded on its
 * WizardBasePageViewModel data context, then wraps PortGridControl and InstanceGridControl each in
 * its own BaseTreeViewControl. Every grid event handler below only forwards the event to the
 * wrapper for its grid, so editing, selection, mouse, keyboard and clipboard behaviour come from
 * BaseTreeViewControl. Until Page_Loaded has run, both wrappers are null and every handler returns
 * without acting.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    ///     Interaction logic for WizardConfigMstpPage.xaml
    /// </summary>
    public partial class WizardConfigMstpPage : UserControl
    {
        /// <summary>
        /// Wrapper for PortGridControl. It is null until Page_Loaded, and the port handlers test it
        /// so that events raised before loading are dropped.
        /// </summary>
        private BaseTreeViewControl portTreeViewControl;
        /// <summary>
        /// Wrapper for InstanceGridControl, guarded in the same way by the instance handlers.
        /// </summary>
        private BaseTreeViewControl instanceTreeViewControl;

        public WizardConfigMstpPage()
        {
            // Builds the XAML tree, so PortGridControl and InstanceGridControl exist by the time
            // Loaded fires.
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if DataContext is not a WizardBasePageViewModel. WPF can raise Loaded
        /// again when the page is re-attached, and each time new wrappers replace the earlier ones.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel) DataContext).PageLoaded();
            portTreeViewControl = new BaseTreeViewControl(PortGridControl);
            instanceTreeViewControl = new BaseTreeViewControl(InstanceGridControl);
        }

        /// <summary>
        /// Cell edits in the port tree list go to the port wrapper.
        /// </summary>
        private void TreeViewPortElements_OnCellValueChanged(object sender,
            TreeListCellValueChangedEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnCellValueChanged(sender, e);
        }
        /// <summary>
        /// Selection changes in the port grid go to the port wrapper.
        /// </summary>
        private void PortGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnSelectionChanged(sender, e);
        }

        /// <summary>
        /// Mouse-up is handled in the preview (tunnelling) phase, so the wrapper sees it before the
        /// grid's own handling.
        /// </summary>
        private void PortGrid_OnPreviewMouseUp(object sender,
            MouseButtonEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnPreviewMouseUp(sender, e);
        }

        /// <summary>
        /// Key presses are also taken in the preview phase, before the grid acts on them.
        /// </summary>
        private void PortGrid_OnPreviewKeyDown(object sender,
            KeyEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnPreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Clipboard copy and paste are left to the wrapper, which receives the DevExpress event
        /// arguments.
        /// </summary>
        private void PortGrid_OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnCopyingToClipboard(sender, e);
        }

        private void PortGrid_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnPastingFromClipboard(sender, e);
        }

        /// <summary>
        /// Mouse-down is taken in the preview phase on the grid's parent and passed to the port
        /// wrapper.
        /// </summary>
        private void ParentPortGrid_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnPreviewMouseDown(sender, e);
        }

        /// <summary>
        /// The wrapper receives the showing-editor arguments before the cell editor opens for a
        /// port cell.
        /// </summary>
        private void TreeViewPortElements_OnShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            if (portTreeViewControl == null)
                return;
            portTreeViewControl.Grid_OnShowingEditor(sender, e);
        }

        /// <summary>
        /// The instance handlers from here on mirror the port handlers, but use
        /// instanceTreeViewControl.
        /// </summary>
        private void TreeViewMstpInstance_OnCellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            if (instanceTreeViewControl == null)
                return;
            instanceTreeViewControl.Grid_OnCellValueChanged(sender, e);
        }

        /// <summary>
        /// Selection changes in the instance grid go to the instance wrapper.
        /// </summary>
        private void InstanceGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (instanceTreeViewControl == null)
                return;
            instanceTreeViewControl.Grid_OnSelectionChanged(sender, e);
        }

        /// <summary>
        /// Preview-phase mouse-up on the instance grid goes to its wrapper.
        /// </summary>
        private void InstanceGrid_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (instanceTreeViewControl == null)
                return;
            instanceTreeViewControl.Grid_OnPreviewMouseUp(sender, e);   
        }

        /// <summary>
        /// Preview-phase key presses on the instance grid go to its wrapper.
        /// </summary>
        private void InstanceGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (instanceTreeViewControl == null)
                return;
            instanceTreeViewControl.Grid_OnPreviewKeyDown(sender, e);          
        }

        /// <summary>
        /// Copy from the instance grid goes to its wrapper.
        /// </summary>
        private void InstanceGrid_OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            if (instanceTreeViewControl == null)
                return;
            instanceTreeViewControl.Grid_OnCopyingToClipboard(sender, e);    
        }

        /// <summary>
        /// Paste into the instance grid goes to its wrapper.
        /// </summary>
        private void InstanceGrid_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            if (instanceTreeViewControl == null)
                return;
            instanceTreeViewControl.Grid_OnPastingFromClipboard(sender, e);
        }
    }
}
