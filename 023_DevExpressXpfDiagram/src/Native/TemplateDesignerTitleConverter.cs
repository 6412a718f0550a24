using System;
using System.Windows.Data;

namespace DevExpress.Xpf.Diagram.Native {
    public class TemplateDesignerTitleConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The value is cast to string, so a value of another type throws here; the result is
            // whatever the template designer's title function returns.
            return DevExpress.Diagram.Core.Native.TemplateDiagramDesigner.WindowTitleConverter.Invoke((string)value);
        }

        /// <summary>
        /// The converter only works one way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
