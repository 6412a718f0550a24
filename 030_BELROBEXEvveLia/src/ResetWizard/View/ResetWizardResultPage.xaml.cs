/*
 * Code-behind for the result page; it only loads its XAML content and adds no behavior.
 */
using System.Windows.Controls;

namespace BELROBEX.EvveLia.ResetWizard.View
{
    /// <summary>
    /// Interaction logic for WizardResultPage.xaml
    /// </summary>
    public partial class ResetWizardResultPage : UserControl
    {
        public ResetWizardResultPage()
        {
            InitializeComponent();
        }
    }
}
