/*
 * Tags an optical low-speed serial port node in the wizard with fixed OLS text and a fixed opaque
 * background colour; IsSync is a settable flag that this constructor does not set.
 */
using System.Windows.Media;
using BELROBEX.EvveLia;

namespace BELROBEX.WizardService
{
    public class OpticalLowSpeedSerialPortNodeTag : PortAsNodeTag
    {
        public bool IsSync { get; set; }

        public OpticalLowSpeedSerialPortNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, EnumNodeStatus nodeStatus)
            : base(nodeStyle, nodeEnabled, nodeStatus) 
        { // ReSharper disable LocalizableElement
            ExtraInfo = "OLS";
            BackgroundColor = new SolidColorBrush(Color.FromArgb(0xFF, 0x89, 0xDF, 0xAF));
        }
    }
}
