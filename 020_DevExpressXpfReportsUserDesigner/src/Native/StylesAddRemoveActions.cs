/*
 * Makes adding and removing style diagram items into undoable transaction steps, and keeps the
 * controls' style assignments. RemoveItem and AddItem form a pair in which each takes the state
 * the other returns. Before a style item leaves its list, RemoveItem records, as a
 * RestoreStylesInfo, each report control that uses the style as its Style, EvenStyle or OddStyle.
 * When the removal is undone, AddItem reinserts the item and assigns the style back to each
 * recorded slot. An insert that starts from InsertItem carries no such records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class StylesAddRemoveActions: IAddRemoveActions {
		/// <summary>
		/// RemoveItem performs the removal, and AddItem is passed as the step that brings the item
		/// back.
		/// </summary>
		void IAddRemoveActions.RemoveItem<T>(ITransaction transaction, IItemFinder<IList<T>> owner, int index) {
			transaction.Execute<RemoveItemState<T>, AddItemState<T>>(new RemoveItemState<T>(owner, index), RemoveItem, AddItem, null);
		}
		void IAddRemoveActions.InsertItem<T>(ITransaction transaction, IItemFinder<IList<T>> owner, T item, int index) {
			transaction.Execute<AddItemState<T>, RemoveItemState<T>>(new AddItemState<T>(item, owner, index, null), AddItem, RemoveItem, null);
		}
		RemoveItemState<T> AddItem<T>(AddItemState<T> x) {
			IList<T> list = x.Owner.FindItem();
			// The item is reinserted first, and the recorded style slots are filled again
			// afterwards.
			list.Insert(x.Index, x.Item);
			DiagramItem diagramItem = x.Item as DiagramItem;
			// State from InsertItem holds null records, so a plain insert only touches the list.
			if (diagramItem != null && x.RestoreStylesInfos != null) {
				foreach (RestoreStylesInfo restoreStyleInfo in x.RestoreStylesInfos) {
					IDiagramItem modelItem = restoreStyleInfo.DiagramItemFinder.FindItem();
					XRControl reportControl = modelItem.GetXRObject<XRControl>();
					XRControlStyle style = diagramItem.GetXRObject<XRControlStyle>();
					// RemoveItem only creates records for the three named slots, so its records
					// never reach the default branch.
					switch (restoreStyleInfo.StyleType) {
						case StyleType.Style:
							reportControl.Styles.Style = style;
							break;
						case StyleType.EvenStyle:
							reportControl.Styles.EvenStyle = style;
							break;
						case StyleType.OddStyle:
							reportControl.Styles.OddStyle = style;
							break;
						default:
							break;
					}
				}
			}
			// The returned state points at the reinserted slot, so undoing removes this same item.
			return new RemoveItemState<T>(x.Owner, x.Index);
		}
		AddItemState<T> RemoveItem<T>(RemoveItemState<T> x) {
			IList<T> list = x.Owner.FindItem();
			T item = list[x.Index];
			List<RestoreStylesInfo> info = new List<RestoreStylesInfo>();
			XRControlStyleDiagramItem xrControlStyleDiagramItm = item as XRControlStyleDiagramItem;
			if (xrControlStyleDiagramItm != null) {
				XtraReportDiagramItem reportDiagramItem = (XtraReportDiagramItem)xrControlStyleDiagramItm.ParentItem();
				XRControlStyle controlStyle = ((IDiagramItem)item).GetXRObject<XRControlStyle>();
				// Slots are recorded only when the style is attached to the report. One control
				// can give up to three records: a control that uses this style as both Style and
				// OddStyle gets two, and they are restored as separate assignments.
				if (reportDiagramItem.XRObject.IsAttachedStyle(controlStyle)) {
					foreach (XRControl reportControl in reportDiagramItem.XRObject.AllControls<XRControl>()) {
						if (reportControl.Styles.Style == controlStyle)
							info.Add(CreateRestoryStyleInfo(reportDiagramItem, reportControl, StyleType.Style));
						if (reportControl.Styles.EvenStyle == controlStyle)
							info.Add(CreateRestoryStyleInfo(reportDiagramItem, reportControl, StyleType.EvenStyle));
						if (reportControl.Styles.OddStyle == controlStyle)
							info.Add(CreateRestoryStyleInfo(reportDiagramItem, reportControl, StyleType.OddStyle));
					}
				}				
			}
			// The state keeps the item, owner, index and slot records so that AddItem can restore
			// both the position and the assignments.
			AddItemState<T> addItemState = new AddItemState<T>(item, x.Owner, x.Index, info);
			if (addItemState.Index < 0) {
				throw new InvalidOperationException();
			} else {
				list.RemoveAt(x.Index);
				return addItemState;
			}
		}
		/// <summary>
		/// The finder wraps the model that the report's Factory returns for the control, so AddItem
		/// can reach that control again.
		/// </summary>
		RestoreStylesInfo CreateRestoryStyleInfo(XtraReportDiagramItem reportModel, XRControl xrControl, StyleType styleType) {
			DiagramItemFinder finder = new DiagramItemFinder(reportModel.Factory.GetModel(xrControl));
			return new RestoreStylesInfo(finder, styleType);
		}
		/// <summary>
		/// Pairs a control finder with the style slot that held the removed style.
		/// </summary>
		class RestoreStylesInfo {
			private readonly DiagramItemFinder diagramItemFinder;
			private readonly StyleType styleType;
			public DiagramItemFinder DiagramItemFinder {
				get {
					return diagramItemFinder;
				}
			}
			public StyleType StyleType {
				get {
					return styleType;
				}
			}
			public RestoreStylesInfo(DiagramItemFinder diagramItemFinder, StyleType styleType) {
				this.diagramItemFinder = diagramItemFinder;
				this.styleType = styleType;
			}
		}
		/// <summary>
		/// Names the three slots of a control's Styles that RemoveItem checks for the removed
		/// style.
		/// </summary>
		enum StyleType : byte {
			Style,
			EvenStyle,
			OddStyle
		}
		class AddItemState<T> {
			internal readonly T Item;
			internal readonly IItemFinder<IList<T>> Owner;
			internal readonly int Index;
			internal IList<RestoreStylesInfo> RestoreStylesInfos;
			public AddItemState(T item, IItemFinder<IList<T>> owner, int index, IList<RestoreStylesInfo> restoreStylesInfos) {
				Item = item;
				Owner = owner;
				Index = index;
				RestoreStylesInfos = restoreStylesInfos;
			}
		}
		class RemoveItemState<T> {
			internal readonly IItemFinder<IList<T>> Owner;
			internal readonly int Index;
			public RemoveItemState(IItemFinder<IList<T>> owner, int index) {
				Owner = owner;
				Index = index;
			}
		}
	}
}
