/*
 * Makes adding and removing formatting rule diagram items into undoable transaction steps, and
 * keeps report controls linked to a rule across undo. RemoveItem and AddItem are inverses: each
 * one returns the state the other takes. Before a rule item is removed, RemoveItem records as
 * DiagramItemFinders every report model whose FormattingRules contains the rule. When the removal
 * is undone, AddItem adds the rule back to those models' FormattingRules and then reinserts the
 * item. A plain insert carries no finders, so it only touches the list.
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
	public class FormattingRulesAddRemoveActions: IAddRemoveActions {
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
			DiagramItem diagramItem = x.Item as DiagramItem;
			// Only state returned by RemoveItem carries finders. The state built in InsertItem
			// holds null, so the relinking is skipped.
			if (diagramItem != null && x.DiagramItemFinders != null && x.DiagramItemFinders.Any()) {
				foreach (DiagramItemFinder diagramItemFinder in x.DiagramItemFinders) {
					// Each finder is resolved here to a model item, and that model's report
					// control gets the rule back.
					IDiagramItem modelItem = diagramItemFinder.FindItem();
					XRControl reportControl = modelItem.GetXRObject<XRControl>();
					FormattingRule formattingRule = diagramItem.GetXRObject<FormattingRule>();
					reportControl.FormattingRules.Add(formattingRule);
				}
			}
			IList<T> list = x.Owner.FindItem();
			list.Insert(x.Index, x.Item);
			// The returned state points at the same slot, so undoing removes exactly the item just
			// inserted.
			return new RemoveItemState<T>(x.Owner, x.Index);
		}
		AddItemState<T> RemoveItem<T>(RemoveItemState<T> x) {
			IList<T> list = x.Owner.FindItem();
			T item = list[x.Index];
			List<DiagramItemFinder> orderedFinders = new List<DiagramItemFinder>();
			FormattingRuleDiagramItem formattingRuleDiagramItem = item as FormattingRuleDiagramItem;
			if (formattingRuleDiagramItem != null) {
				// The cast expects a formatting rule item to sit directly under the report's
				// diagram item.
				XtraReportDiagramItem reportDiagramItem = (XtraReportDiagramItem)formattingRuleDiagramItem.ParentItem();
				FormattingRule formattingRule = ((IDiagramItem)item).GetXRObject<FormattingRule>();
				// Links are recorded only for a rule attached to the report. The report comes
				// first when it uses the rule, followed by each control from AllControls that uses
				// it. For example, a rule on the report and on two labels gives three finders,
				// restored in that order.
				if (reportDiagramItem.XRObject.IsAttachedRule(formattingRule)) {
					if (reportDiagramItem.XRObject.FormattingRules.Contains(formattingRule))
						orderedFinders.Add(new DiagramItemFinder(reportDiagramItem));
					foreach (XRControl reportControl in reportDiagramItem.XRObject.AllControls<XRControl>()) {
						if (reportControl.FormattingRules.Contains(formattingRule))
							orderedFinders.Add(new DiagramItemFinder(reportDiagramItem.Factory.GetModel(reportControl)));
					}
				}				
			}
			// The state keeps the item, owner and index so that AddItem can put the item back at
			// the same position.
			AddItemState<T> addItemState = new AddItemState<T>(item, x.Owner, x.Index, orderedFinders);
			if (addItemState.Index < 0) {
				throw new InvalidOperationException();
			} else {
				list.RemoveAt(x.Index);
				return addItemState;
			}
		}
		class AddItemState<T> {
			internal readonly T Item;
			internal readonly IItemFinder<IList<T>> Owner;
			internal readonly int Index;
			internal IList<DiagramItemFinder> DiagramItemFinders;
			public AddItemState(T item, IItemFinder<IList<T>> owner, int index, IList<DiagramItemFinder> diagramItemFinders) {
				Item = item;
				Owner = owner;
				Index = index;
				DiagramItemFinders = diagramItemFinders;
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
