/*
 * Maps a value to a localized caption by building a LineJump-prefixed string identifier name and
 * passing it to the diagram string converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Diagram;

namespace DevExpress.Xpf.Diagram.Native {
    public class LineJumpParametersConverter : MarkupExtension, IValueConverter {
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // Returning itself lets XAML use this class directly as an inline converter markup
            // extension.
            return this;
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            IValueConverter converter = new DiagramStringIdConverter();
            // Example: a value whose ToString is "Arc" becomes the parameter "LineJump_Arc". A
            // null value throws here, and a new inner converter is made on each call.
            return converter.Convert(value, targetType, string.Format("LineJump_{0}", value.ToString()), culture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
