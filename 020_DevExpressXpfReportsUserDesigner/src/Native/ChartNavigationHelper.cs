/*
 * Hit-tests a WPF point against the chart's cursor areas, truncating its coordinates to an integer
 * drawing point. Returns the found area's element if it is an IAnnotationDragElement, and null
 * otherwise or when no area is found.
 */
using System.Windows;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.XtraCharts.Native;
using Point = System.Drawing.Point;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public static class ChartNavigationHelper {
		public static IAnnotationDragElement GetFocusedChartElementByPoint(System.Windows.Point p, Chart chart) {
			var chartFocusedArea = chart.HitTestController.FindSpecificCursorArea(new Point((int)p.X, (int)p.Y));
			return chartFocusedArea.With(x => (object)x.Element) as IAnnotationDragElement;
		}
	}
}
