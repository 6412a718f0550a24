/*
 * Changes the view type of chart series items in one transaction, applying the change item by item
 * through the transaction's ChangeSeriesView. Resets use the generic multi-item reset without any
 * view-specific handling.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	internal sealed class ChangeSeriesViewAction : ICustomAction {
		void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, IEnumerable<object> values,
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => {
				var i = 0;
				// Values pair with series by position; each must be a ViewType, and having fewer
				// values than items throws IndexOutOfRangeException.
				var valuesArray = values.ToArray();
				foreach(TRoot diagramItem in components) {
					// getComponent must yield a ChartSeriesBaseDiagramItem, or the cast throws
					// InvalidCastException.
					var item = (ChartSeriesBaseDiagramItem)(object)getComponent(diagramItem);
					transaction.ChangeSeriesView(item, property, (ViewType)valuesArray[i++]);
				}
			});
		}

		void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => transaction.ResetMultipleItemsPropertyValues(components, property, getFinder, getComponent));
		}
	}
}
