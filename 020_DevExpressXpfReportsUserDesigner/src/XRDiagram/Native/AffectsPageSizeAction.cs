/*
 * Turns a paper-kind choice for the report into a change of its page. The new page is computed
 * from the current one and then stored on the report item inside a transaction. A reset restores
 * the page property, not the descriptor passed in.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Diagram.Core;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	internal sealed class AffectsPageSizeAction : ICustomAction {
		void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, IEnumerable<object> values, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			// Exactly one component is expected, and it must be the report item: Single throws on
			// zero or several, and Cast throws for any other type.
			XtraReportDiagramItem reportDiagramItem = components.Cast<XtraReportDiagramItem>().Single();
			var paperKind = (PaperKind)values.Single();
			// Computed before the transaction starts, from the page as it stands at call time.
			Page newPage = reportDiagramItem.LayoutProperties.Page.SetPaperKind(paperKind);
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => DiagramPropertyActions.SetItemProperty(transaction, reportDiagramItem, newPage, XRDiagramItemProperties.PageProperty));
		}
		void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => PropertyActions.ResetProperty(transaction, components.Single(), XRDiagramItemProperties.PageProperty, getFinder));
		}
	}
}
