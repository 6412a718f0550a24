/*
 * Turns a layout measurement into a non-negative grid column width for aligning radio buttons.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows;
using System.Globalization;
namespace DevExpress.Xpf.Diagram.Native {
    public class RadioButtonAlignmentConverter : MarkupExtension, IMultiValueConverter {
        public override object ProvideValue(IServiceProvider serviceProvider) { return this; }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // Needs values of type double, double and Thickness in that order; for example, 200 -
            // 150 + 4 + 10 gives 64. The parameter is parsed with the current culture.
            var width = (double)values[0] - (double)values[1] + ((Thickness)values[2]).Left + double.Parse(parameter.ToString());
            // Negative results become 0, for example 100 - 150 + 4 + 10 = -36 gives width 0.
            return new GridLength(width > 0 ? width : 0);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }
}
