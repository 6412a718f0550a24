/*
 * One-way converter for showing addresses. Null becomes an empty string, an empty text becomes the
 * translated word "Any", and any other value is shown as its string form. Converting back throws,
 * so two-way bindings are not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    public class EmptyIPAddressToAnyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var strValue = value.ToString();
            if (string.IsNullOrEmpty(strValue))
            {
                return GuiTranslation.Translate("Any", ModuleType.Wizard);
            }

            return strValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException(ToString());
        }
    }
}
