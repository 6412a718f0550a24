/*
 * Defines a ShowToolTips attached property that holds a ChartToolTip value on an
 * XRChartDiagramItem, with ChartToolTip.None as its default. The static constructor registers it,
 * and the typed accessors read and write it on the item.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class ChartToolTipPropertiesExtensions:DependencyObject {
		public static readonly DependencyProperty ShowToolTipsProperty;
		static ChartToolTipPropertiesExtensions() {
			DependencyPropertyRegistrator<ChartToolTipPropertiesExtensions>.New()
				.RegisterAttached((XRChartDiagramItem d) => GetShowToolTips(d), out ShowToolTipsProperty, ChartToolTip.None);
		}
		public static ChartToolTip GetShowToolTips(XRChartDiagramItem d) {
			return (ChartToolTip)d.GetValue(ShowToolTipsProperty);
		}
		public static void SetShowToolTips(XRChartDiagramItem d, ChartToolTip value) {
			d.SetValue(ShowToolTipsProperty, value);
		}
	}
}
