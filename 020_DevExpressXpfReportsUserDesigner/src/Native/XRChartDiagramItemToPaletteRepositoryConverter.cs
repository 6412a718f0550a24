/*
 * Lets XAML bind a chart diagram item to one of its chart's palette repositories. The markup
 * extension creates a converter carrying the chosen ChartRepository. The converter returns the
 * chart's main palette repository for PaletteRepository and the indicators palette repository for
 * any other value.
 */
using System;
using System.Globalization;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;
using System.Windows.Data;
using System.Windows.Markup;
namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
	public class XRChartDiagramItemToPaletteRepositoryConverterExtension : MarkupExtension
	{
		public ChartRepository ChartRepository { get; set; }
		
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new XRChartDiagramItemToPaletteRepositoryConverter { ChartRepository = ChartRepository };
		}
	}
	public class XRChartDiagramItemToPaletteRepositoryConverter : IValueConverter
	{
		public ChartRepository ChartRepository {
			get;
			set;
		}


		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			XRChartDiagramItem diagramItem = value as XRChartDiagramItem;
			// Any value that is not an XRChartDiagramItem, null included, converts to null.
			if (diagramItem == null)
				return null;
			XRChart xrChart = diagramItem.XRObject;
			if (ChartRepository == ChartRepository.PaletteRepository)
				return xrChart.PaletteRepository;
			return xrChart.IndicatorsPaletteRepository;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return value;
		}
	}
}
