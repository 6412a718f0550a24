/*
 * Scrolling helpers for a diagram. They bring items or the selection into view using the rectangle
 * that contains their rotated bounds, scroll a diagram point to a chosen alignment, and align the
 * page. Scrolling is handed to the layers host, and AlignPage is built on ScrollToPoint.
 */
using DevExpress.Diagram.Core.Native.Generation;
using DevExpress.Internal;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Diagram.Core.Native {
	public static class ScrollingActions {
		[API]
		public static void BringSelectionIntoView(this IDiagramControl diagram, BringIntoViewMode viewMode = BringIntoViewMode.ShowAll) {
			BringItemsIntoView(diagram, diagram.SelectedItems, viewMode);
		}

		[API]
		public static void BringItemsIntoView(this IDiagramControl diagram, IEnumerable<IDiagramItem> items, BringIntoViewMode viewMode = BringIntoViewMode.ShowAll) {
			// Empty input does nothing, since there is no containing rectangle to show.
			if(items.Any())
				diagram.Controller.BringRectIntoView(items.Select(x => x.RotatedDiagramBounds()).GetContainingRect(), viewMode);
		}

		[API]
		public static void ScrollToPoint(this IDiagramControl diagram, Point diagramPoint, 
				HorizontalAlignmentKind? horizontalAlignment = HorizontalAlignmentKind.Center, VerticalAlignmentKind? verticalAlignment = VerticalAlignmentKind.Center) {
			diagram.Controller.LayersHost.Do(host => host.Controller.ScrollToPoint(diagramPoint, horizontalAlignment, verticalAlignment));
		}

		[API]
		public static void AlignPage(this IDiagramControl diagram, HorizontalAlignmentKind? horizontalAlignment = null, VerticalAlignmentKind? verticalAlignment = null) {
			// Takes the page bounds inflated by ScrollMargin, finds the point on them that matches
			// the requested alignments, and scrolls to that point with the same alignments. Null
			// alignments are passed through unchanged.
			diagram.ScrollToPoint(diagram.Controller.ActualPageBounds.InflateRect(diagram.ScrollMargin).GetAlignmentPoint(horizontalAlignment, verticalAlignment),
				horizontalAlignment, verticalAlignment);
		}
	}
}
