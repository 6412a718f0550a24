/*
 * Code-behind for a page that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace BELROBEX.EvveLia.AcceptWizard.View
{
    public partial class AcceptWizardInfoPage : UserControl
    {
        public AcceptWizardInfoPage()
        {
            InitializeComponent();
        }
    }
}
