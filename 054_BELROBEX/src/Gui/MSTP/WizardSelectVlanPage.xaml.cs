/*
 * Code-behind for an MSTP wizard page with one DevExpress tree-list grid, VlanGridControl. On load
 * it calls PageLoaded on its WizardBasePageViewModel data context, then wraps the grid in a
 * BaseTreeViewControl. Each grid event handler only forwards its event to that wrapper, so cell
 * edits, selection, mouse, keyboard, clipboard and editor behaviour all come from
 * BaseTreeViewControl. Events that arrive before Page_Loaded find the wrapper null and are
 * ignored.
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
    /// Interaction logic for WizardSelectVlanPage.xaml
    /// </summary>
    public partial class WizardSelectVlanPage : UserControl
    {
        /// <summary>
        /// Null until Page_Loaded, and every handler tests it before forwarding.
        /// </summary>
        private BaseTreeViewControl vlanTreeViewControl;

        public WizardSelectVlanPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if DataContext is not a WizardBasePageViewModel. The view model is
        /// notified before the wrapper is built, and a repeated Loaded replaces the wrapper.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
            vlanTreeViewControl = new BaseTreeViewControl(VlanGridControl);
        }

        /// <summary>
        /// Cell edits in the VLAN tree list go to the wrapper.
        /// </summary>
        private void TreeViewPortElements_OnCellValueChanged(object sender,
            TreeListCellValueChangedEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnCellValueChanged(sender, e);
        }
        private void VlanGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnSelectionChanged(sender, e);
        }

        /// <summary>
        /// Mouse and key handlers use the preview (tunnelling) phase, so the wrapper acts before
        /// the grid does.
        /// </summary>
        private void VlanGrid_OnPreviewMouseUp(object sender,
            MouseButtonEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnPreviewMouseUp(sender, e);
        }

        private void VlanGrid_OnPreviewKeyDown(object sender,
            KeyEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnPreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Copy and paste events go to the wrapper with their DevExpress arguments.
        /// </summary>
        private void VlanGrid_OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnCopyingToClipboard(sender, e);
        }

        private void VlanGrid_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnPastingFromClipboard(sender, e);
        }

        /// <summary>
        /// Mouse-down is taken in the preview phase on the grid's parent and handed to the same
        /// wrapper.
        /// </summary>
        private void ParentVlanGrid_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnPreviewMouseDown(sender, e);
        }

        /// <summary>
        /// The wrapper receives the arguments before a VLAN cell editor is shown.
        /// </summary>
        private void TreeViewVlanElements_OnShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            if (vlanTreeViewControl == null)
                return;
            vlanTreeViewControl.Grid_OnShowingEditor(sender, e);
        }
    }
}
