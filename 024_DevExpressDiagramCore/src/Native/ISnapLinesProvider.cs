/*
 * Snapping contract: snaps a point during resize, given bounds, minimum size, mode and
 * proportional flag, and snaps a rectangle's offset during a move.
 */
using System.Windows;

namespace DevExpress.Diagram.Core.Native
{
    public interface ISnapLinesProvider
    {
        SnapPointResult SnapPointOnResize(Point point, Point snappedPoint, Rect_Angle bounds, Size minSize, ResizeMode mode, bool useProportionalResizing);
        SnapOffsetResult SnapRectOnMove(Rect rect, Point snappedOffset);
    }
}
