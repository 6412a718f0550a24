/*
 * Lays out a report's diagram item by stacking its bands top to bottom at the container's full
 * width, while cross-band controls keep their own bounds. During interactive layout, MeasureBounds
 * sizes the container to the sum of its band heights. ArrangeNestedItems then places the bands one
 * after another and links each cross band to the bands under its top and bottom edges before
 * computing its bounds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.InteractiveLayout.Native;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout {
	public sealed class ReportLayoutBehavior : ILayoutBehavior<IDiagramItem> {
		void ILayoutBehavior<IDiagramItem>.UpdateLayout(IDiagramItem item) {
			// y accumulates band heights, so bands 40 and 60 high get tops 0 and 40.
			double y = 0;
			foreach(var band in item.NestedItems.OfType<BandDiagramItem>()) {
				band.SetBounds(new Rect(new Point(0, y), new Size(item.ActualDiagramBounds().Width, band.ActualDiagramBounds().Height)));
				y += band.ActualDiagramBounds().Height;
			}
			// Cross bands are re-applied at their current bounds instead of being restacked.
			foreach(var crossBand in item.NestedItems.OfType<XRCrossBandControlDiagramItem>()) {
				crossBand.SetBounds(crossBand.ActualDiagramBounds());
			}
		}
		ItemBoundsInfo ILayoutBehavior<IDiagramItem>.MeasureBounds(IDiagramItem item, IDesiredDiagram desiredDiagram) {
			var crossBands = item.DesiredNestedItems(desiredDiagram).OfType<XRCrossBandControlDiagramItem>().Where(x => x.IsInvalidated(desiredDiagram));
			var resizedCrossBands = crossBands.Select(nestedItem => nestedItem.DesiredBounds(desiredDiagram).Return(x => x.Rect.Bottom, () => 0));
			var initialOffSet = resizedCrossBands.Any() ? resizedCrossBands.Max() : 0;
			// The container height is the sum of each band's desired height, falling back to the
			// band's actual height when it has no desired bounds.
			var newHeight = item.DesiredNestedItems(desiredDiagram).OfType<BandDiagramItem>().Select(nestedItem => nestedItem.DesiredBounds(desiredDiagram).Return(x => x.Rect.Height, () => nestedItem.ActualDiagramBounds().Height)).Sum();
			// The container keeps its current Y and width, and only its bottom side is resized.
			return new ItemBoundsInfo(UIAction.Resize, item, new Rect_Angle_Sides(new Rect(0, item.ActualDiagramBounds().Y,
				item.ActualDiagramBounds().Width, newHeight), 0, Sides.Bottom)); ;
		}
		IMeasureInfo ILayoutBehavior<IDiagramItem>.MeasureInfo(IDiagramItem item, ItemBoundsInfo info, IDesiredDiagram desiredDiagram) {
			return null;
		}
		ItemsAdjustment ILayoutBehavior<IDiagramItem>.ArrangeNestedItems(IDiagramItem item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
			// Band results come before cross-band results in the combined adjustment.
			var bands = ArrangeBands(item.DesiredNestedItems(measuredDiagram).OfType<BandDiagramItem>(), item, info, measuredDiagram);
			var crossBands = ArrangeCrossBands(item.DesiredNestedItems(measuredDiagram).OfType<XRCrossBandControlDiagramItem>(), item, info.BoundsInfo, measuredDiagram);
			return bands
				.Concat(crossBands).ToAdjustment(measuredDiagram);
		}
		IEnumerable<ItemAdjustmentInfo> ArrangeBands(IEnumerable<BandDiagramItem> bands, IDiagramItem item, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram) {
			// The offset is local to each enumeration of this lazy sequence, so every pass
			// restarts stacking at 0.
			double offSet = 0;
			foreach(var band in bands) {
				yield return new ItemAdjustmentInfo(CreateItemBoundsInfo(band, info, measuredDiagram, ref offSet), null);
			}
		}
		ItemBoundsInfo CreateItemBoundsInfo(BandDiagramItem nestedItem, ItemAdjustmentInfo info, IMeasuredDiagram measuredDiagram, ref double offSet) {
			var size = nestedItem.DesiredBoundsInfo(measuredDiagram);
			var point = new Point(0, offSet);
			// Width comes from the container's adjusted bounds, so bands follow a container
			// resize.
			var newSize = new Rect(point, new Size(info.BoundsInfo.DiagramBounds.Rect.Width, size.Return(x => x.DiagramBounds.Rect.Height, () => nestedItem.ActualDiagramBounds().Height)));
			offSet += newSize.Height;
			// Bands without desired bounds are only moved, while the others are resized. All four
			// sides are flagged because both position and size may change.
			return new ItemBoundsInfo(size == null ? UIAction.Move : UIAction.Resize, nestedItem, new Rect_Angle_Sides(newSize, 0, Sides.Left | Sides.Top | Sides.Right | Sides.Bottom));
		}
		IEnumerable<ItemAdjustmentInfo> ArrangeCrossBands(IEnumerable<XRCrossBandControlDiagramItem> crossBands, IDiagramItem item, ItemBoundsInfo boundsInfo, IMeasuredDiagram measuredDiagram) {
			var containerBehavior = new ContainerLayoutBehavior();
			// StartBand and EndBand are assigned as a side effect before any cross-band bounds are
			// computed.
			crossBands.ForEach(crossBand => {
				crossBand.StartBand = FindStartBand(crossBand, item.DesiredNestedItems(measuredDiagram).OfType<BandDiagramItem>(), measuredDiagram);
				crossBand.EndBand = FindEndBand(crossBand, item.DesiredNestedItems(measuredDiagram).OfType<BandDiagramItem>(), measuredDiagram);
			});
			// A cross band with desired bounds keeps them. Otherwise its bounds are recomputed
			// from its anchors against the container's adjusted bounds and padding, and null
			// results are dropped.
			return crossBands.Select(x => x.DesiredBoundsInfo(measuredDiagram) ?? ContainerLayoutBehaviorHelper.CalculateNestedItemAdjustedBounds(item, boundsInfo, item.DesiredActualPadding(measuredDiagram), x, x.Anchors, AnchorsHelper.AnchorBounds, true))
				.Where(x => x != null)
				.Select(x => new ItemAdjustmentInfo(x, null));
		}
		Rect ILayoutBehavior<IDiagramItem>.GetMaxChildBounds(IDiagramItem item, IDiagramItem child, Side side, IMeasuredDiagram measuredDiagram) {
			// Children are given no size limit.
			return MathHelper.InfiniteRect;
		}
		Size? ILayoutBehavior<IDiagramItem>.GetMinResizingSize(IDiagramItem item, Sides sides, IMeasuredDiagram measuredDiagram) {
			return null;
		}
		static BandDiagramItem FindStartBand(XRCrossBandControlDiagramItem item, IEnumerable<BandDiagramItem> allBands, IMeasuredDiagram measuredDiagram) {
			var bounds = item.DesiredBoundsInfo(measuredDiagram).Return(x => x.DiagramBounds.Rect, item.ActualDiagramBounds);
			// Flatten includes nested bands, but bands without a parent and detail-report bands
			// are excluded.
			var all = allBands.Flatten(x => x.DesiredNestedItems(measuredDiagram).OfType<BandDiagramItem>()).Where(x => x.ParentItem() != null && x.BandKind != BandKind.DetailReport);
			// Picks the last band whose span contains the cross band's top, with the band top
			// inclusive and the bottom exclusive. For bands 0–40 and 40–100, a top of 40 picks the
			// second band. If none matches, the first band is used.
			var start = all.LastOrDefault(x => x.ActualDiagramBounds().Top <= bounds.Top && x.ActualDiagramBounds().Bottom > bounds.Top);
			return start ?? all.FirstOrDefault();
		}
		static BandDiagramItem FindEndBand(XRCrossBandControlDiagramItem item, IEnumerable<BandDiagramItem> allBands, IMeasuredDiagram measuredDiagram) {
			var bounds = item.DesiredBoundsInfo(measuredDiagram).Return(x => x.DiagramBounds.Rect, item.ActualDiagramBounds);
			var all = allBands.Flatten(x => x.DesiredNestedItems(measuredDiagram).OfType<BandDiagramItem>()).Where(x => x.ParentItem() != null && x.BandKind != BandKind.DetailReport);
			// The match is reversed here, with the band top exclusive and the bottom inclusive, so
			// a bottom of 40 picks band 0–40. If none matches, the last band is used.
			var start = all.LastOrDefault(x => x.ActualDiagramBounds().Top < bounds.Bottom && x.ActualDiagramBounds().Bottom >= bounds.Bottom);
			return start ?? all.LastOrDefault();
		}
	}
}
