/*
 * Code-behind for a WPF user control whose content is declared in its paired XAML markup; the
 * class adds no state or behavior beyond building that markup.
 */
namespace BELROBEX.Gui.WizardService
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OpticalLowSpeedSerialServicePropertiesControl.xaml
    /// </summary>
    public partial class OpticalLowSpeedSerialServicePropertiesControl : UserControl
    {
        #region Constructors and Destructors

        public OpticalLowSpeedSerialServicePropertiesControl()
        {
            // InitializeComponent loads the paired XAML and creates its elements, so the control
            // has no content unless this runs in the constructor.
            this.InitializeComponent();
        }

        #endregion
    }
}
