/*
 * Declares the serial line and advanced-mode settings the Serial Ethernet wizard keeps;
 * SerialEthernetWizardDataHandler implements them over stored wizard data properties.
 */
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{ 
    public interface ISerialEthernetServiceData
    {
        int Baudrate { get; set; }
        int DataBits { get; set; }
        SerialEthernetDefines.SerialParitySetting Parity { get; set; }
        int AsyncSpeedOffset { get; set; }
        int AdvancedModeNumberOfBytes { get; set; }
        SerialEthernet.AdvancedModeProperty.SerialMode AdvancedMode { get; set; }
        int AdvancedModeTimerTimeout { get; set; }
    }
}
