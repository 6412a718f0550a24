/*
 * Code-behind for a wizard page holding the interface parameter tree grid. Page_Loaded first
 * notifies the view model, then wraps itfParamGrid in a BaseTreeViewControl, and every grid event
 * handler below forwards to the matching method on that wrapper. Until the wrapper exists, the
 * handlers ignore their events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for WizardConfigItfParamPage.xaml
    /// </summary>
    public partial class WizardConfigItfParamPage : UserControl
    {
        #region fields
        /// <summary>
        /// Stays null until Page_Loaded runs, which is why each handler checks it first.
        /// </summary>
        private BaseTreeViewControl paramTreeViewControl = null;
        #endregion

        #region Constructors

        public WizardConfigItfParamPage()
        {
            this.InitializeComponent();
        }
        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// If the PageLoaded call throws, the wrapper is never created and all grid handlers keep
        /// returning early.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
            // Loaded can fire more than once in WPF, for example when the page is removed from the
            // visual tree and added again; each time a new wrapper replaces the previous one.
            this.paramTreeViewControl = new BaseTreeViewControl(this.itfParamGrid);
        }
        #endregion

        /// <summary>
        /// Cell edits are passed through unchanged; sender and event arguments go to the wrapper as
        /// received.
        /// </summary>
        private void ParamPropertiesGrid_OnCellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            // Events raised before the page has loaded are dropped here, with no handling and no
            // exception.
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnCellValueChanged(sender, e);
        }

        private void ParamGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnSelectionChanged(sender, e);
        }

        private void ParamGrid_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnPreviewMouseUp(sender, e);
        }

        private void ParamGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnPreviewKeyDown(sender, e);
        }

        private void ParamGrid_OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnCopyingToClipboard(sender, e);
        }

        private void ParamGrid_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnPastingFromClipboard(sender, e);
        }

        private void ParamGrid_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnPreviewMouseDown(sender, e);
        }

        /// <summary>
        /// Before load, e is left untouched, so the grid shows its editor with default behaviour.
        /// </summary>
        private void ParamPropertiesGrid_OnShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            if (this.paramTreeViewControl == null)
            {
                return;
            }
            this.paramTreeViewControl.Grid_OnShowingEditor(sender, e);
        }
    }
}
