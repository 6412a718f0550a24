/*
 * Layout behavior for connectors, which have no layout of their own. Updating does nothing, and no
 * minimum size, measure info or nested arrangement is produced. Measuring bounds or asking for
 * maximum child bounds throws NotSupportedException, so callers must not route connectors through
 * those paths.
 */
using System;
using System.Windows;

namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
	public sealed class ConnectorLayoutBehavior : ILayoutBehavior<IDiagramConnector> {
		void ILayoutBehavior<IDiagramConnector>.UpdateLayout(IDiagramConnector connector) {
		}
		Size? ILayoutBehavior<IDiagramConnector>.GetMinResizingSize(IDiagramConnector item, Sides sides, IMeasuredDiagram measuredDiagram) {
			return null;
		}
		Rect ILayoutBehavior<IDiagramConnector>.GetMaxChildBounds(IDiagramConnector item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
			throw new NotSupportedException();
		}
		ItemBoundsInfo ILayoutBehavior<IDiagramConnector>.MeasureBounds(IDiagramConnector item, IDesiredDiagram desiredDiagram) {
			throw new NotSupportedException();
		}
		IMeasureInfo ILayoutBehavior<IDiagramConnector>.MeasureInfo(IDiagramConnector item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
			return null;
		}
		ItemsAdjustment ILayoutBehavior<IDiagramConnector>.ArrangeNestedItems(IDiagramConnector item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
			return null;
		}
	}
}
