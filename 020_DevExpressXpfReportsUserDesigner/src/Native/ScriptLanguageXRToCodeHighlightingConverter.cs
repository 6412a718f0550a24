/*
 * Maps a ScriptLanguage value to the language name used for code highlighting: C#, VB or JS. Any
 * other enum value falls back to C#. The instance is its own markup extension, and converting back
 * is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.XtraReports;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class ScriptLanguageXRToCodeHighlightingConverter : MarkupExtension, IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The value must be a boxed ScriptLanguage; the default branch catches only unlisted
            // enum values.
            switch((ScriptLanguage)value) {
                case ScriptLanguage.CSharp:
                    return "C#";
                case ScriptLanguage.VisualBasic:
                    return "VB";
                case ScriptLanguage.JScript:
                    return "JS";
                default:
                    return "C#";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}
