/*
 * Code-behind for a WPF user control whose content is declared entirely in XAML; it holds no state
 * or logic of its own.
 */
namespace BELROBEX.Gui.WizardService
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OpticalLowSpeedSerialServiceTypeControl.xaml
    /// </summary>
    public partial class OpticalLowSpeedSerialServiceTypeControl : UserControl
    {
        #region Constructors and Destructors

        public OpticalLowSpeedSerialServiceTypeControl()
        {
            // Builds the control from its XAML; without this call the control would have no
            // content.
            this.InitializeComponent();
        }

        #endregion
    }
}
