using System.Windows.Controls;

namespace BELROBEX.EvveLia.ResetWizard.View
{
    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class ResetWizardInfoPage : UserControl
    {
        /// <summary>
        /// Holds no logic of its own beyond loading its XAML.
        /// </summary>
        public ResetWizardInfoPage()
        {
            InitializeComponent();
        }
    }
}
