using System.Windows.Controls;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for OSPFCustomProtocolControl.xaml
    /// </summary>
    public partial class OSPFCustomProtocolControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OSPFCustomProtocolControl"/> class.
        /// </summary>
        public OSPFCustomProtocolControl()
        {
            // Builds the protocol toolbar and the single-column protocol grid declared in the
            // XAML.
            this.InitializeComponent();
        }
    }
}
