/*
 * Shows a watermark value as text by creating a new WatermarkConverter on each call; conversion
 * back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.XtraPrinting.Design;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class WatermarkDisplayNameConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return new WatermarkConverter().ConvertToString(value);
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
