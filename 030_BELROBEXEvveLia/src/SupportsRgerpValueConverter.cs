/*
 * Combines a boolean flag and a device base type from a multi-binding into one value: true when
 * the flag is true or the type is ETS.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.EvveLia
{
    public class SupportsRgerpValueConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values, a flag that fails to parse, or a type that fails to parse all
            // give false.
            if (value.Length < 2)
            {
                return false;
            }
            bool supportsRgerp;
            // bool.TryParse accepts text such as "True" or "false". For example, a flag of "False"
            // with a type of "ETS" still gives true.
            if (!bool.TryParse(value[0]?.ToString() ?? string.Empty, out supportsRgerp))
            {
                //Default value of supportsRgerp is false so that port is disabled when switch state is unknown
                return false;
            }
            GenericDeviceBaseType deviceBaseType;
            if (!Enum.TryParse(value[1]?.ToString() ?? string.Empty, true, out deviceBaseType))
            {
                return false;
            }
            return supportsRgerp || (deviceBaseType == GenericDeviceBaseType.ETS);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // On write-back, the value goes to the first binding only, and DoNothing leaves the
            // type source unchanged.
            return new[] { value, System.Windows.Data.Binding.DoNothing };
        }
    }
}
