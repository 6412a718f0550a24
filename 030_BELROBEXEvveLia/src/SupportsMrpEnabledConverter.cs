/*
 * Converts a device base type value into an enabled flag for a one-way binding: true for every
 * type except Dorbevo.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.EvveLia
{
    public class SupportsMrpEnabledConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            String genericDeviceBaseType = (value?.ToString() ?? string.Empty);
            GenericDeviceBaseType deviceBaseType;
            // Parsing ignores case, and null becomes empty text. Text that fails to parse as a
            // GenericDeviceBaseType yields true.
            if (!Enum.TryParse(genericDeviceBaseType, true, out deviceBaseType))
            {
                //End device as a default
                return true;
            }
            // For example, "dorbevo" gives false, while any other parsed type gives true.
            return deviceBaseType != GenericDeviceBaseType.Dorbevo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so the binding must not write values back.
            throw new NotSupportedException();
        }
    }
}
