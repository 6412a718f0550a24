/*
 * Code-behind for a wizard page that edits port properties in a tree-list grid. On load it
 * notifies the view model and wraps the grid in a BaseTreeViewControl. Each grid handler then
 * passes its sender and arguments to the matching helper method, so the helper handles the grid's
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public partial class WizardFxsPortPropertiesPage : UserControl
    {
        /// <summary>
        /// Null until Page_Loaded runs. Each handler checks it, so grid events raised before the
        /// page loads are ignored.
        /// </summary>
        private BaseTreeViewControl portTreeViewControl;

        public WizardFxsPortPropertiesPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as WizardBasePageViewModel)?.PageLoaded();
            // A new helper is built each time Loaded fires, replacing any earlier one.
            portTreeViewControl = new BaseTreeViewControl(FxsPortPropertiesGrid);
        }

        private void PortPropertiesGrid_OnCellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            // The same null guard opens every handler below.
            if(portTreeViewControl==null)
                return;

            portTreeViewControl.Grid_OnCellValueChanged(sender, e);
        }

        private void PortGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if(portTreeViewControl==null)
                return;

            portTreeViewControl.Grid_OnSelectionChanged(sender, e);
        }

        private void PortGrid_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (portTreeViewControl == null)
                return;

            portTreeViewControl.Grid_OnPreviewMouseUp(sender, e);

        }

        private void PortGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (portTreeViewControl == null)
                return;

            portTreeViewControl.Grid_OnPreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Clipboard copy and paste are handled by the helper, like edits and selection.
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
    }
}
