/*
 * Converts any model value into status info by passing it to StatusInfoHelper. A markup extension
 * creates a new converter for each use. Converting back is not implemented and throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class XRModelToStatusInfoConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return StatusInfoHelper.GetStatusInfo(value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
    public class XRModelToStatusInfoConverterExtension : MarkupExtension {
        public override object ProvideValue(System.IServiceProvider serviceProvider) {
            return new XRModelToStatusInfoConverter();
        }
    }
}
