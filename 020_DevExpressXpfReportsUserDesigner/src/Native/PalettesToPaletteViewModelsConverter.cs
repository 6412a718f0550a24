/*
 * Turns an XRChart into palette view models for binding, taken from either the chart's main
 * palettes or its indicator palettes. The markup extension lets XAML create the converter with
 * that choice preset.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Reports.UserDesigner;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class PalettesToPaletteViewModelsConverter : IValueConverter {
		public ChartRepository ChartRepository { get; set; }
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			var chart = value as XRChart;
			if (chart == null)
				return null;
			// Only IndicatorsPaletteRepository selects the indicator palettes. Any other
			// ChartRepository value uses the chart's main PaletteRepository.
			PaletteRepository paletteRepository = ChartRepository == ChartRepository.IndicatorsPaletteRepository ? chart.IndicatorsPaletteRepository : chart.PaletteRepository;
			return PaletteHelper.GetPaletteViewModels(paletteRepository);
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
	class PalettesToPaletteViewModelsConverterExtension : MarkupExtension {
		public ChartRepository ChartRepository { get; set; }
		/// <summary>
		/// Each ProvideValue call returns a new converter that carries this extension's
		/// ChartRepository.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new PalettesToPaletteViewModelsConverter() { ChartRepository = ChartRepository };
		}
	}
}
