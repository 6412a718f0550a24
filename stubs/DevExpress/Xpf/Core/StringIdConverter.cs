// Stand-in for DevExpress.Xpf.Core.StringIdConverter<T>: a value converter that shows a string id as the
// text its localizer gives.
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Core
{
    public abstract class StringIdConverter<T> : IValueConverter where T : struct
    {
        protected abstract XtraLocalizer<T> Localizer { get; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is T ? Localizer.GetLocalizedString((T)value) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
