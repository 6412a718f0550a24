/*
 * Implements the report designer's table editing commands: inserting a cell, row or column, and
 * deleting a row or column of an XRTable shown on the diagram. Each public method first resolves
 * the selection to a base cell or row through GetBaseCell or GetBaseRow. It then maps report
 * objects to their diagram items through the report's factory and applies its edits inside one
 * undo transaction. Row and column commands also resize the table by the height or width they add
 * or remove.
 */
using System;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using System.Linq;
using System.Drawing;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class TableCommandsHelper {
		/// <summary>
		/// The report whose factory maps XR objects to diagram items, and whose diagram supplies
		/// the undo manager and item factory that every command uses.
		/// </summary>
		readonly XtraReportDiagramItem report;
		public TableCommandsHelper(XtraReportDiagramItem report) {
			this.report = report;
		}
		public void InsertTableCell(XRComponentDiagramItemBase primarySelection) {
			var baseCell = GetBaseCell(primarySelection);
			var tableRowDiagramItem = (XRTableRowDiagramItem)report.Factory.GetModel(baseCell.Row);
			var newCell = new XRTableCell();
			report.Diagram.UndoManager.Execute(transaction => {
				// The halved weight is computed on the cell, then the original value is put back
				// so the transaction records the change below and undo restores the pre-split value.
				var baseCellWeight = baseCell.Weight;
				// With autoExpandTable false, the base weight is halved and copied to the new
				// cell, so weight 1.0 becomes 0.5 for both and the row's total weight stays the
				// same; the new cell also takes the base cell's style.
				AdjustCellsWeight(baseCell, newCell, false, true);
				var newBaseCellWeight = baseCell.Weight;
				baseCell.Weight = baseCellWeight;
				// The new cell is added at the base cell's current index in its row.
				transaction.AddItem(report.Diagram.ItemFactory(newCell), tableRowDiagramItem, baseCell.Index);
				var baseCellDiagramItem = (XRTableCellDiagramItem)report.Factory.GetModel(baseCell);
				transaction.SetItemProperty(baseCellDiagramItem, newBaseCellWeight, XRDiagramItemProperties.WeightProperty);
			});
		}
		public void InsertTableRow(XRComponentDiagramItemBase primarySelection, RowInsertPosition insertPosition) {
			var baseRow = GetBaseRow(primarySelection);
			var baseTable = baseRow.Table;
			var tableDiagramItem = (XRTableDiagramItem)report.Factory.GetModel(baseTable);
			var newRow = baseTable.CreateRow();
			var newCells = baseRow.CloneCells();
			newRow.SetCellRange(newCells);
			var newRowDiagramItem = report.Diagram.ItemFactory(newRow);
			// The new row keeps the base row's weight, so it gets the same share of the table
			// height.
			newRowDiagramItem.Weight = baseRow.Weight;
			var baseRowIndex = baseTable.Rows.IndexOf(baseRow);
			var origSize = tableDiagramItem.XRObject.SizeF;
			report.Diagram.UndoManager.Execute(transaction => {
				// The table grows by the base row's height, so existing rows keep their size; the
				// index is read before the transaction, so with index 2, Above inserts at 2 and
				// Below at 3.
				transaction.SetItemProperty(tableDiagramItem, new SizeF(origSize.Width, origSize.Height + baseRow.SizeF.Height), XRDiagramItemProperties.ControlSizeFProperty);
				transaction.AddItem(newRowDiagramItem, tableDiagramItem, insertPosition == RowInsertPosition.Above ? baseRowIndex : baseRowIndex + 1);
			});
		}
		public void DeleteTableRow(XRComponentDiagramItemBase primarySelection) {
			var baseRowDiagramItem = (XRTableRowDiagramItem)report.Factory.GetModel(GetBaseRow(primarySelection));
			var tableDiagramItem = (XRTableDiagramItem)report.Factory.GetModel(TableHelper.GetTable(primarySelection.XRObject));
			report.Diagram.ExecuteWithSelectionRestore(transaction => {
				// With only one row left, the whole table is removed instead of leaving an empty
				// table, and no resize follows.
				if (tableDiagramItem.Items.Count == 1) {
					transaction.RemoveItem(tableDiagramItem);
					return;
				}
				// The table size and the row height are read before removal, so the table shrinks
				// by exactly the deleted row's height.
				var tableOriginalSize = tableDiagramItem.XRObject.SizeF;
				var rowDeletedHeight = baseRowDiagramItem.XRObject.HeightF;
				transaction.RemoveItem(baseRowDiagramItem);
				transaction.SetItemProperty(tableDiagramItem, new SizeF(tableOriginalSize.Width, tableOriginalSize.Height - rowDeletedHeight), XRDiagramItemProperties.ControlSizeFProperty);
			});
		}
		public void InsertTableColumn(XRComponentDiagramItemBase primarySelection, CellInsertPosition position) {
			var baseCell = GetBaseCell(primarySelection);
			var baseCellDiagramItem = (XRTableCellDiagramItem)report.Factory.GetModel(baseCell);
			var tableDiagramItem = (XRTableDiagramItem)report.Factory.GetModel(baseCell.Row.Table);
			var origSize = tableDiagramItem.XRObject.SizeF;
			var baseCellWidth = baseCell.SizeF.Width;
			report.Diagram.UndoManager.Execute(transaction => {
				// GetAlignedCells gives the cells across rows that line up with the base cell for
				// the chosen side; each row gets a new cell with the base cell's weight, placed
				// before or after its aligned cell.
				foreach(var cell in tableDiagramItem.XRObject.GetAlignedCells(baseCell, position)) {
					var rowDiagramItem = (XRTableRowDiagramItem)report.Factory.GetModel(cell.Row);
					var newCell = report.Diagram.ItemFactory(cell.Row.CreateCell());
					newCell.Weight = baseCellDiagramItem.Weight;
					transaction.AddItem(newCell, rowDiagramItem, position == CellInsertPosition.Before ? cell.Index : cell.Index + 1);
				}
				// The table widens by the base cell's width, which was measured before any cell
				// was added.
				transaction.SetItemProperty(tableDiagramItem, new SizeF(origSize.Width + baseCellWidth, origSize.Height), XRDiagramItemProperties.ControlSizeFProperty);
			});
		}
		public void DeleteTableColumn(XRComponentDiagramItemBase primarySelection) {
			var baseCell = GetBaseCell(primarySelection);
			var tableDiagramItem = (XRTableDiagramItem)report.Factory.GetModel(baseCell.Row.Table);
			var alignedCells = tableDiagramItem.XRObject.GetAlignedCells(baseCell, CellInsertPosition.Before);
			var tableOriginalSize = tableDiagramItem.XRObject.SizeF;
			// This starts at the base cell's width and drops to the narrowest removed cell, so
			// removed widths of 60 and 45 shrink the table by 45.
			var lowestWidth = baseCell.SizeF.Width;
			report.Diagram.ExecuteWithSelectionRestore(transaction => {
				foreach(var cell in alignedCells) {
					var cellDiagramItem = (XRTableCellDiagramItem)report.Factory.GetModel(cell);
					var rowDiagramItem = (XRTableRowDiagramItem)report.Factory.GetModel(cell.Row);
					// A row whose only cell is in this column is removed whole; if that row is
					// also the table's only row, the table itself is removed and the method
					// returns without resizing.
					if (rowDiagramItem.Items.Count == 1) {
						if (tableDiagramItem.Items.Count == 1) {
							transaction.RemoveItem(tableDiagramItem);
							return;
						}
						transaction.RemoveItem(rowDiagramItem);
					}
					else {
						transaction.RemoveItem(cellDiagramItem);
					}
					if (cell.WidthF < lowestWidth)
						lowestWidth = cell.WidthF;
				}
				transaction.SetItemProperty(tableDiagramItem, new SizeF(tableOriginalSize.Width - lowestWidth, tableOriginalSize.Height), XRDiagramItemProperties.ControlSizeFProperty);
			});
		}
		/// <summary>
		/// With autoExpandTable true, the base weight is kept and the new cell copies it, so the
		/// row's total weight grows instead of being split.
		/// </summary>
		static void AdjustCellsWeight(XRTableCell baseCell, XRTableCell newCell, bool autoExpandTable, bool inheritBaseCellAppearance) {
			if (!autoExpandTable)
				baseCell.Weight /= 2;
			if (inheritBaseCellAppearance)
				newCell.AssignStyle(baseCell.InnerStyle);
			newCell.Weight = baseCell.Weight;
		}
		XRTableCell GetBaseCell(IDiagramItem xrControl) {
			// A selected cell item is used directly; anything else is cast to a row item and its
			// first cell is used, so any other item type throws InvalidCastException.
			return MayBe.Return(xrControl as XRTableCellDiagramItem, x => x.XRObject, () => ((XRTableRowDiagramItem)xrControl).XRObject.Cells[0]);
		}
		XRTableRow GetBaseRow(IDiagramItem xrControl) {
			// A selected cell item yields its containing row; otherwise the selection must be a
			// row item, or the cast throws.
			return MayBe.Return(xrControl as XRTableCellDiagramItem, x => x.XRObject.Row, () => ((XRTableRowDiagramItem)xrControl).XRObject);
		}
	}
}
