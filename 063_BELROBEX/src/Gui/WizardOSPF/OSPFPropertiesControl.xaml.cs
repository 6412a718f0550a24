using System.Windows.Controls;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for OSPFPropertiesControl.xaml
    /// </summary>
    public partial class OSPFPropertiesControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OSPFPropertiesControl"/> class.
        /// </summary>
        public OSPFPropertiesControl()
        {
            // Builds the title bar and the tab control declared in the XAML, which declares no
            // tabs.
            this.InitializeComponent();
        }
    }
}
