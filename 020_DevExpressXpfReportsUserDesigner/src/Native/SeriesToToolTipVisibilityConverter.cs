/*
 * Returns the Diagram3DToolTip control only when the first value, cast to XRChartDiagramItem, has
 * ShowToolTips set to Diagram3D. It returns null when the first value is null and for every other
 * ShowToolTips setting, and it ignores any further values. The markup extension creates a new
 * converter whose tooltip is not set.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using System.Windows.Markup;
namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
	public class SeriesToToolTipVisibilityConverter : IMultiValueConverter
	{
		public SuperTipControl Diagram3DToolTip { get; set; }
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			if(values[0] == null) {
				return null;
			}
			var chartToolTip = ChartToolTipPropertiesExtensions.GetShowToolTips((XRChartDiagramItem)values[0]);
			if(chartToolTip != ChartToolTip.Diagram3D) {
				return null;
			}
			return Diagram3DToolTip;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
	public class SeriesToToolTipVisibilityConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new SeriesToToolTipVisibilityConverter();
		}
	}
}
