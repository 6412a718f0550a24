/*
 * Binding converter that turns a font name into a WPF FontFamily, falling back to Times New Roman
 * when the bound value is null; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class FontFamilyStringToActualFontFamilyConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return new FontFamily((value == null) ? "Times New Roman" : value.ToString());
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
