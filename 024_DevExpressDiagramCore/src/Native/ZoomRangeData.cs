/*
 * Read-only record of a zoom factor range, from and to, together with a delta value.
 */
namespace DevExpress.Diagram.Core.Native {
	class ZoomRangeData {
		internal readonly double ZoomFactorFrom;
		internal readonly double ZoomFactorTo;
		internal readonly double Delta;

		public ZoomRangeData(double zoomFactorFrom, double zoomFactorTo, double delta) {
			this.ZoomFactorFrom = zoomFactorFrom;
			this.ZoomFactorTo = zoomFactorTo;
			this.Delta = delta;
		}
	}
}
