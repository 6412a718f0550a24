/*
 * Wraps a DevExpress GridControl shown as a TreeListView and supplies handlers for selection,
 * value-change, mouse, keyboard, clipboard and editor events, so that a whole column of cells can
 * be edited as a block. A left click on a column header selects every cell of that column, and the
 * selection-change handler then focuses one qualifying cell and opens its editor. Delete, Space
 * and paste write into selected cells of columns whose AllowEditing is False, and a value-change
 * broadcasts the new value to such selected cells. The manuallyUpdating flag makes the
 * value-change handler ignore calls that arrive while another handler is writing. Each handler
 * does nothing when the grid is null or its view is not a TreeListView.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELROBEX.EvveLia.View.HelperClasses;

namespace BELROBEX.EvveLia.View.Base
{
    /// <summary>
    /// Holds no state of its own beyond the grid and two flags; the owner must subscribe the
    /// Grid_On* methods to the grid's events.
    /// </summary>
    public class BaseTreeViewControl
    {
        #region Properties
        /// <summary>
        /// May be null, in which case every handler returns immediately.
        /// </summary>
        public GridControl ItsGridControl { get; set; }
        /// <summary>
        /// True only while a handler is itself writing cell values; Grid_OnCellValueChanged returns
        /// at once while it is set.
        /// </summary>
        private bool manuallyUpdating;
        /// <summary>
        /// Set by a left mouse-up on a column header and cleared by any other left mouse-up; it
        /// decides whether the first or the last qualifying selected cell gets the editor.
        /// </summary>
        private bool isColumnHeaderSelect;
        #endregion // Properties

        #region Constructor

        public BaseTreeViewControl(GridControl control)
        {
            ItsGridControl = control;
        }

        #endregion // Constructor

        #region Methods
        public void Grid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            // Is it a Treelist?
            TreeListView treeListView = ItsGridControl.View as TreeListView;
            if (treeListView == null)
            {
                return;
            }

            // Open editor only when selection consists of single cell.
            var gridSelectedCells = treeListView.GetSelectedCells();

            if (gridSelectedCells.Count > 0)
            {
                TreeListCell cell = null;

                // If column header is selected include it, but not if cell is below the column header
                if (isColumnHeaderSelect)
                {
                    // A header selection is built from row handle 0 downward, so the first cell in
                    // the list that is visible and enabled is taken.
                    cell = gridSelectedCells.FirstOrDefault(c => IsVisibleRowTag(treeListView, c) && IsCellEnabled(treeListView, c));
                }
                else
                {
                    // For any other selection the last qualifying cell in the list is taken.
                    cell = gridSelectedCells.LastOrDefault(c => IsVisibleRowTag(treeListView, c) && IsCellEnabled(treeListView, c));
                }

                if (cell != null)
                {
                    // The node is focused before ShowEditor because the editor opens on the
                    // focused row.
                    treeListView.FocusedNode = treeListView.GetNodeByRowHandle(cell.RowHandle);
                    treeListView.ShowEditor();
                }
            }
        }

        public bool IsVisibleRowTag(TreeListView treeListView, TreeListCell treeListCell)
        {
            // Resolves the row's visual element, takes its TreeListRowData.Row and requires an
            // IMyRow with PropertiesVisible; a missing element or a row of another type gives
            // false.
            return (treeListView.GetRowElementByRowHandle(treeListCell.RowHandle)?.DataContext as TreeListRowData)?.Row is IMyRow row && row.PropertiesVisible;
        }

        public bool IsCellEnabled(TreeListView treeListView, TreeListCell treeListCell)
        {
            // Same lookup chain as IsVisibleRowTag, but tests CellEnabled instead.
            return (treeListView.GetRowElementByRowHandle(treeListCell.RowHandle)?.DataContext as TreeListRowData)?.Row is IMyRow row && row.CellEnabled;
        }

        public void Grid_OnCellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            if (ItsGridControl == null)
            {
                return;
            }

            TreeListView treeListView = ItsGridControl.View as TreeListView;
            // Prevents the broadcast below from running while this or another handler is already
            // writing cells.
            if (treeListView == null || manuallyUpdating)
            {
                return;
            }

            // Copies e.Value into each selected cell of a non-editable column whose current value
            // is non-null and different; e.g. selected values "A", "B" and null with e.Value "C"
            // become "C", "C" and null.
            manuallyUpdating = true;
            IList<TreeListCell> gridSelectedCells = treeListView.GetSelectedCells();
            foreach (TreeListCell gridSelectedCell in gridSelectedCells)
            {
                var oldVal = ItsGridControl.GetCellValue(gridSelectedCell.RowHandle,
                    gridSelectedCell.Column as GridColumn);
                if (oldVal != null && gridSelectedCell.Column.AllowEditing == DefaultBoolean.False && !Equals(oldVal, e.Value))
                {
                    ItsGridControl.SetCellValue(gridSelectedCell.RowHandle,
                        gridSelectedCell.Column as GridColumn, e.Value);
                }
            }

            manuallyUpdating = false;
        }

        public void Grid_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            // Is it a Treelist?
            var treeListView = ItsGridControl.View as TreeListView;
            if (treeListView == null || e.ChangedButton != MouseButton.Left)
                return;
            // Reset on every left mouse-up so an ordinary click returns selection handling to the
            // last-cell rule.
            isColumnHeaderSelect = false;
            TreeListViewHitInfo hitInfo = treeListView.CalcHitInfo(e.OriginalSource as DependencyObject);
                
            if (hitInfo.InColumnHeader)
            {
                // The handler is detached around UnselectAll so clearing the selection does not
                // run it, and reattached before SelectCells so the new column selection does.
                ItsGridControl.SelectionChanged -= Grid_OnSelectionChanged;
                ItsGridControl.UnselectAll();
                ItsGridControl.SelectionChanged += Grid_OnSelectionChanged;
                ItsGridControl.CurrentColumn = hitInfo.Column;
                // Set before SelectCells so the selection change it raises sees the flag and picks
                // the first qualifying cell.
                isColumnHeaderSelect = true;
                // Selects rows 0 through TotalNodesCount - 1 of the clicked column; with 10 nodes
                // that is handles 0 to 9.
                treeListView.SelectCells(0, hitInfo.Column, treeListView.TotalNodesCount - 1, hitInfo.Column);
            }
        }

        public void Grid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            // Is it a Treelist?
            TreeListView treeListView = ItsGridControl.View as TreeListView;
            // While an editor is open, keys are left to the editor and none of the block handling
            // below runs.
            if (treeListView == null || treeListView.ActiveEditor != null)
            {
                return;
            }

            if (e.Key == Key.Delete)
            {
                // Delete writes string.Empty into every selected cell of a non-editable column;
                // cells of editable columns are left alone, and marking the event handled
                // suppresses the grid's own Delete handling.
                manuallyUpdating = true;
                foreach (TreeListCell gridSelectedCell in treeListView.GetSelectedCells())
                {
                    if (gridSelectedCell.Column.AllowEditing == DefaultBoolean.False)
                    {
                        ItsGridControl.SetCellValue(gridSelectedCell.RowHandle,
                            gridSelectedCell.Column as GridColumn, string.Empty);

                    }
                }
                manuallyUpdating = false;
                e.Handled = true;
            }

            // Space: The default behavior of the space-key is implemented down here
            if (e.Key == Key.Space)
            {
                // Space toggles boolean cells of non-editable columns; cells whose value is not a
                // bool are skipped.
                manuallyUpdating = true;
                IList<TreeListCell> gridSelectedCells = treeListView.GetSelectedCells();
                // Stays null until the first write; after that each later cell receives flipVal
                // instead of its own inverse.
                bool? flipVal = null;
                foreach (TreeListCell gridSelectedCell in gridSelectedCells)
                {
                    if (gridSelectedCell.Column.AllowEditing != DefaultBoolean.False) continue;
                    var oldVal = ItsGridControl.GetCellValue(gridSelectedCell.RowHandle,
                        gridSelectedCell.Column as GridColumn);
                    if (!(oldVal is bool cellValue)) continue;
                    // Example: selected values true, false, true become false, false, false,
                    // because the first toggle sets flipVal to false.
                    ItsGridControl.SetCellValue(gridSelectedCell.RowHandle,
                        gridSelectedCell.Column as GridColumn, flipVal ?? !cellValue);
                    var newVal = ItsGridControl.GetCellValue(gridSelectedCell.RowHandle,
                        gridSelectedCell.Column as GridColumn);
                    if (oldVal != newVal)
                    {
                        flipVal = (bool)newVal;
                    }
                }

                manuallyUpdating = false;
                e.Handled = true;
            }
        }

        public void Grid_OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            // Is it a Treelist?
            TreeListView treeListView = ItsGridControl.View as TreeListView;
            if (treeListView == null || treeListView.ActiveEditor != null)
            {
                return;
            }

            // Joins the selected cells' text one per line in selection order with no trailing
            // newline, so "a" and "b" become "a" + NewLine + "b"; a null value yields an empty
            // line.
            StringBuilder result = new StringBuilder();
            var selectedCells = treeListView.GetSelectedCells();
            for (int i = 0; i < selectedCells.Count; ++i)
            {
                TreeListCell cell = selectedCells[i];
                var cellValue = ItsGridControl.GetCellValue(cell.RowHandle, cell.Column as GridColumn)?.ToString();
                result = i < selectedCells.Count - 1 ? result.AppendLine(cellValue) : result.Append(cellValue);
            }

            // Only plain text is placed on the clipboard, and marking the event handled stops the
            // grid's own copy.
            Clipboard.SetData(DataFormats.Text, result.ToString());
            e.Handled = true;
        }

        public void Grid_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            // Is it a Treelist?
            TreeListView treeListView = ItsGridControl.View as TreeListView;
            if (treeListView == null || treeListView.ActiveEditor != null)
            {
                return;
            }

            object clipboardData = Clipboard.GetData(DataFormats.Text);

            if (clipboardData != null)
            {
                string text = clipboardData.ToString();
                // One trailing newline is removed so "a", NewLine, "b", NewLine splits into two
                // values rather than three with an empty last one.
                if (text.EndsWith(Environment.NewLine))
                {
                    text = text.Substring(0, text.Length - Environment.NewLine.Length);
                }
                string[] values = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                // The first selected cell anchors the paste, and nothing is written unless its
                // column is non-editable.
                TreeListCell firstColumn = treeListView.GetSelectedCells().FirstOrDefault();

                if (firstColumn != null && firstColumn.Column.AllowEditing == DefaultBoolean.False)
                {
                    ItsGridControl.UnselectAll();
                    ItsGridControl.CurrentColumn = firstColumn.Column;
                    // The selection is replaced by the anchor's column from the anchor row down to
                    // the last node, so values fill downward.
                    treeListView.SelectCells(firstColumn.RowHandle, firstColumn.Column, treeListView.TotalNodesCount - 1, firstColumn.Column);

                    IList<TreeListCell> selectedCells = treeListView.GetSelectedCells();

                    // Only as many cells as there are values are written: 3 values into 10 cells
                    // writes 3, and 12 values into 10 cells writes 10.
                    int count = Math.Min(values.Length, selectedCells.Count);

                    manuallyUpdating = true;
                    for (int i = 0; i < count; i++)
                    {
                        TreeListCell treeListCell = selectedCells[i];
                        if (treeListCell.Column is GridColumn column)
                        {
                            // The cell's template is searched for an element named PART_Editor;
                            // when the cell has no visual element the editor is null and the value
                            // is written without checks.
                            var cellElement = ItsGridControl.View.GetCellElementByRowHandleAndColumn(treeListCell.RowHandle, (treeListCell.Column as GridColumn));
                            ContentPresenter contentPresenter = cellElement == null ? null : VisualTreeHelpers.FindChild<ContentPresenter>(cellElement);
                            object editor = contentPresenter == null ? null : column.CellTemplate?.FindName("PART_Editor", contentPresenter);
                            // A SpinEdit accepts only strings made entirely of digits; a rejected
                            // value leaves the old cell value and still uses up its position.
                            if (editor is SpinEdit && !Regex.IsMatch(values[i], "^\\d+$"))
                            {
                                continue;
                            }
                            // A TextEdit with a regex mask accepts only values matching the whole
                            // mask, which is wrapped in ^ and $.
                            if (editor is TextEdit textEditor && textEditor.MaskType == MaskType.RegEx && !string.IsNullOrWhiteSpace(textEditor.Mask) && !Regex.IsMatch(values[i], $"^{textEditor.Mask}$"))
                            {
                                continue;
                            }
                        }
                        ItsGridControl.SetCellValue(treeListCell.RowHandle,
                            treeListCell.Column as GridColumn, values[i]);
                    }
                    manuallyUpdating = false;

                    // Cells left over after the last value are unselected, so the selection shows
                    // exactly the pasted range.
                    if (selectedCells.Count > values.Length)
                    {
                        TreeListCell startCell = selectedCells[values.Length];
                        TreeListCell endCell = selectedCells[selectedCells.Count - 1];
                        treeListView.UnselectCells(startCell.RowHandle, startCell.Column, endCell.RowHandle, endCell.Column);
                    }
                }
            }

            // Set whenever the guards pass, even if the clipboard held no text or nothing was
            // written, so the grid's default paste never runs.
            e.Handled = true;
        }


        public void Grid_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            var treeListView = ItsGridControl.View as TreeListView;
            if (treeListView == null || e.ChangedButton != MouseButton.Left)
                return;
            TreeListViewHitInfo hitInfo = treeListView.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Applies only to left clicks inside a row cell of a bool or bool? column.
            if (hitInfo.InRowCell && (hitInfo.Column.FieldType == typeof(bool) || hitInfo.Column.FieldType == typeof(bool?)))
            {
                var selectedCells = treeListView.GetSelectedCells();
                foreach (TreeListCell selectedCell in selectedCells)
                {
                    // Cells in any other column are removed from the selection, keeping only the
                    // clicked column.
                    if (!Equals(selectedCell.Column, hitInfo.Column))
                    {
                        treeListView.UnselectCell(selectedCell.RowHandle, selectedCell.Column);
                    }
                }
                // Checks whether the clicked row is still among the selected cells of the clicked
                // column.
                var remainingCells = treeListView.GetSelectedCells();
                bool selected = false;
                foreach (TreeListCell selectedCell in remainingCells)
                {
                    if (selectedCell.RowHandle == hitInfo.RowHandle)
                    {
                        selected = true;
                        break;
                    }
                }
                // The toggle runs only when the click landed inside a CheckEdit, not elsewhere in
                // the cell.
                if (LayoutHelper.FindLayoutOrVisualParentObject<CheckEdit>((DependencyObject)e.OriginalSource, false, null) != null)
                {
                    // Clicking a checkbox outside the current selection clears the selection
                    // first.
                    if (!selected)
                    {
                        foreach (TreeListCell selectedCell in selectedCells)
                        {
                            treeListView.UnselectCell(selectedCell.RowHandle, selectedCell.Column);
                        }
                    }
                    // A null or false value becomes true and true becomes false; marking the event
                    // handled keeps the CheckEdit from applying its own toggle on top.
                    bool value = (ItsGridControl.GetCellValue(hitInfo.RowHandle, hitInfo.Column as GridColumn) as bool?) == true;
                    ItsGridControl.SetCellValue(hitInfo.RowHandle, hitInfo.Column as GridColumn, !value);
                    e.Handled = true;
                }
            }
        }


        public void Grid_OnShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            // Is someone there?
            if (ItsGridControl == null)
            {
                return;
            }

            // Is it a Treelist?
            if (!(ItsGridControl.View is TreeListView))
            {
                return;
            }
            // Editors are never opened for bool columns, so their values change only through the
            // mouse-down and Space handling; bool? columns are not cancelled here.
            if (ItsGridControl.CurrentColumn.FieldType == typeof(bool))
            {
                e.Cancel = true;
            }
        }
        #endregion // Methods
    }
}
