/*
 * Keeps the expand and collapse state of a two-level grouped MPLS label grid in step with LSP
 * selection on a wizard page. On load the page hands itself to its view model, then collapses the
 * group of every LSP that is not selected. A selection change expands the newly chosen LSP's group
 * and collapses the deselected one, but only when that expansion actually happened. Row lookup
 * walks the visible rows for a group row matching the LSP id whose parent group matches its shared
 * LSP id. Cell editing is blocked for labels of unselected or non-editable LSPs.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.EvveLia.View.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardMplsLabelSelection.xaml
    /// </summary>
    public partial class WizardMPLSLabelSelectionPage : UserControl
    {
        public WizardMPLSLabelSelectionPage()
        {
            ThemeManager.SetTheme(this, new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes", null, null) { AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2" });
            InitializeComponent();
        }

        /// <summary>
        /// MyUserControl is assigned before PageLoaded is called, and the collapse runs last, after
        /// the view model's own load step.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).MyUserControl = this;
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
            this.CollapseAllChildRows();
        }

        private void CollapseAllChildRows()
        {
            // Labels are grouped by LSP id so each LSP is checked once, with the first label's LSP
            // standing for the group; for example, three labels on one LSP and two on another give
            // two checks.
            foreach (var lspInfos in ((WizardMPLSLabelSelectionViewModel)this.DataContext).MplsLabels.GroupBy(l => l.TheLsp.Id, l => l.TheLsp))
            {
                // Any value other than true collapses that LSP's group row; rows already collapsed
                // or not found are left alone.
                if (lspInfos.First().IsSelected != true)
                {
                    this.CollapseRow(lspInfos.First());
                }
            }
        }

        /// <summary>
        /// The grid is located anew through the visual tree on this call, and the answer comes from
        /// its view's validation state.
        /// </summary>
        public bool CheckForTableErrors()
        {
            return this.MplsLabelGrid.View.HasValidationError;
        }

        /// <summary>
        /// Rows that are not LspLinkLabelInfo keep the grid's default editing behavior.
        /// </summary>
        private void TableViewMplsLabels_OnShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            LspLinkLabelInfo lspLinkLabel = e.Row as LspLinkLabelInfo;
            if (lspLinkLabel != null)
            {
                // Editing is cancelled if the owning LSP forbids editing or is not selected, so
                // both conditions must be met to open an editor.
                e.Cancel = !lspLinkLabel.TheLsp.AllowEditing || lspLinkLabel.TheLsp.IsSelected != true;
            }
        }

        private void SharedLspSelection_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int[] selectedRowHandles = this.MplsLabelGrid.GetSelectedRowHandles();

            //When editor is closed because of validation error, the grid selection is changed to the group row handle.
            //However, SelectionChanged event is triggered and then we may collapse all tunnels.
            //Therefore, we do not process the selection change if the selected row is not expanded (collapsed).
            if (selectedRowHandles.Length > 0 && this.MplsLabelGrid.IsGroupRowHandle(selectedRowHandles[0]) && !this.MplsLabelGrid.IsGroupRowExpanded(selectedRowHandles[0]))
            {
                return;
            }

            try
            {
                // Only the first added and first removed items are considered, and items that are
                // not LspInfo are ignored.
                if (e.AddedItems.Count > 0)
                {
                    LspInfo newSelection = e.AddedItems[0] as LspInfo;
                    // The removed LSP is collapsed only if the new one was found and newly
                    // expanded; if the new group was already open or not found, the old group
                    // stays as it is.
                    if (newSelection != null && this.ExpandRow(newSelection))
                    {
                        if (e.RemovedItems.Count > 0)
                        {
                            LspInfo removedItem = e.RemovedItems[0] as LspInfo;

                            if (removedItem != null)
                            {
                                this.CollapseRow(removedItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so they do not propagate out of the event
                // handler.
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Searched by name under GridContainer on every access, which is why GetRowHandleById
        /// keeps it in a local.
        /// </summary>
        private GridControl MplsLabelGrid
        {
            get
            {
                return VisualTreeHelpers.FindChild<GridControl>(this.GridContainer, "mplsLabelGrid");
            }
        }

        /// <summary>
        /// Returns true only when the LSP's group row was found and was expanded before this call.
        /// </summary>
        private bool CollapseRow(LspInfo lsp)
        {
            int rowHandle;
            if (this.GetRowHandleById(lsp, out rowHandle))
            {
                if (this.MplsLabelGrid.IsGroupRowExpanded(rowHandle))
                {
                    this.MplsLabelGrid.CollapseGroupRow(rowHandle);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the group row was found collapsed and is now expanded; the
        /// selection handler uses this result to decide whether to collapse the previous LSP.
        /// </summary>
        private bool ExpandRow(LspInfo lsp)
        {
            int rowHandle;
            if (GetRowHandleById(lsp, out rowHandle))
            {
                if (!this.MplsLabelGrid.IsGroupRowExpanded(rowHandle))
                {
                    this.MplsLabelGrid.ExpandGroupRow(rowHandle);
                    return true;
                }
            }
            return false;
        }

        private bool GetRowHandleById(LspInfo lsp, out int rowHandle)
        {
            if (this.MplsLabelGrid != null)
            {
                GridControl gridControl = this.MplsLabelGrid;
                // Only visible rows are scanned, so a group row inside a collapsed parent group is
                // not found.
                for (int i = 0; i < gridControl.VisibleRowCount; i++)
                {
                    rowHandle = gridControl.GetRowHandleByVisibleIndex(i);
                    if (gridControl.IsGroupRowHandle(rowHandle))
                    {
                        // A group value that is not a string becomes null here.
                        string v = gridControl.GetGroupRowValue(rowHandle) as string;
                        if (lsp.Id.Equals(v))
                        {
                            //get the parent row handle
                            int parentRowHandle = gridControl.GetParentRowHandle(rowHandle);
                            string sharedLspName = gridControl.GetGroupRowValue(parentRowHandle) as string;

                            // The parent group value must also equal the shared LSP's id, which
                            // tells apart same-id LSP groups under different shared LSPs.
                            if (lsp.TheSharedLsp.Id.Equals(sharedLspName))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // Zero is only filled in on failure; callers act on the returned false, not on this
            // handle.
            rowHandle = 0;
            return false;
        }
    }
}
