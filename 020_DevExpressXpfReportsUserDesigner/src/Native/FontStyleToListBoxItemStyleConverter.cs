/*
 * Binding converter that reduces a System.Drawing.FontStyle to its bold and italic bits, so a list
 * item shows one of four styles, and parses a style name back on return.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class FontStyleToListBoxItemStyleConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value != null) {
                FontStyle fontStyle = (FontStyle)value;
                // Both flags are checked first, otherwise Bold|Italic would be caught by a
                // single-flag branch and lose a bit; Underline or Strikeout alone yields Regular.
                if(fontStyle.HasFlag(FontStyle.Italic) && fontStyle.HasFlag(FontStyle.Bold)) {
                    return FontStyle.Bold | FontStyle.Italic;
                }
                if(fontStyle.HasFlag(FontStyle.Italic)) {
                    return FontStyle.Italic;
                }
                if(fontStyle.HasFlag(FontStyle.Bold)) {
                    return FontStyle.Bold;
                }
            }
            return FontStyle.Regular;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return (FontStyle)Enum.Parse(typeof(FontStyle), value.ToString());
        }
    }
}
