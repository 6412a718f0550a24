/*
 * Turns the wizard's service Mode into a bool that says whether an FXS port property is shown,
 * with the property name passed as the converter parameter. The names match the properties of
 * FxsPortPropertiesRowTag. RemoteExtension hides hot-line dialing. ServerLess hides
 * authentication, the SIP server address and the UDP port. Call waiting and the redundant and
 * registration servers show only in Server mode.
 */
using System;
using System.Windows.Data;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public class FxsPortPropertyVisibilityValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Unboxing throws if value is not a Mode, and a null parameter throws in ToString.
                // The catch below turns both into true, so the property stays visible.
                var mode = (Mode)value;
                switch (parameter.ToString())
                {
                    case "UseHotLineDialing":
                        return mode != Mode.RemoteExtension;
                    case "HotLineDialingString":
                        return mode != Mode.RemoteExtension;

                    case "AuthUserName":
                        return mode != Mode.ServerLess;
                    case "AuthUserPassword":
                        return mode != Mode.ServerLess;

                    case "UseCallWaitingService":
                        return mode == Mode.Server;
                    case "SipServerIpAddress":
                        return mode != Mode.ServerLess;
                    case "SipUdpPort":
                        return mode != Mode.ServerLess;
                    case "RedundantSipServerIpAddress":
                        return mode == Mode.Server;
                    case "RegistrationServerIpAddress":
                        return mode == Mode.Server;
                    case "RedundantRegistrationServerIpAddress":
                        return mode == Mode.Server;

                    // Names not listed here are always shown.
                    default:
                        return true;
                }
            }
            catch (Exception)
            {
                return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a binding that writes back through this converter throws.
            throw new NotImplementedException(this.ToString());
        }
    }
}
