using System.Globalization;
using System.Windows.Data;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Calls a value converter from code, with the target type taken from the type argument.
    /// </summary>
    public static class ConverterExtensions
    {
        public static T Convert<T>(this IValueConverter converter, object value, object parameter, CultureInfo culture)
        {
            return (T)converter.Convert(value, typeof(T), parameter, culture);
        }
    }
}
