/*
 * A multi-value converter, serving as its own markup extension, that picks a severity icon.
 * values[0] chooses Warning or Error. If values[1] or values[2] is true the 32x32 size is used,
 * otherwise 16x16. For example, true, false, true gives Warning_32x32.png. Any unset value yields
 * null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class IsWarningToSeverityImageConverterExtension : MarkupExtension, IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if(values.Any(x => x == DependencyProperty.UnsetValue)) return null;
            bool isWarning = (bool)values[0];
            bool hasErrors = (bool)values[1];
            bool hasWarnings = (bool)values[2];
            string size = hasWarnings || hasErrors ? "32x32" : "16x16";
            string severity = isWarning ? "Warning" : "Error";
            return ImageSourceHelper.GetImageSource(((DXImageInfo)new DXImageConverter().ConvertFromInvariantString(severity + "_" + size + ".png")).MakeUri());
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // Returns this instance, so the extension object itself becomes the converter.
            return this;
        }
    }
}
