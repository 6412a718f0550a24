/*
 * Computes a corrected offset from the old offset and the old and new extent, viewport and zoom.
 */
using System.Windows;

namespace DevExpress.Diagram.Core.Native {
    public delegate Point OffsetCorrection(Point oldOffset, Size oldExtent, Size newExtent, Size oldViewport, Size newViewport, double oldZoom, double newZoom);
}
