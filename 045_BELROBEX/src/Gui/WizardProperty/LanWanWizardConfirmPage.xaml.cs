using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Interaction logic for LanWanWizardConfirmPage.xaml
    /// </summary>
    public partial class LanWanWizardConfirmPage : UserControl
    {
        /// <summary>
        /// Default class constructor
        /// </summary>
        public LanWanWizardConfirmPage()
        {
            // Loading throws unless the ReadOnlyColumn and LanWanComBoListEditor static resources
            // resolve here.
            InitializeComponent();
        }
    }
}
