/*
 * Code-behind for the result page: a user control whose constructor only builds its XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.EvveLia.UpgradeWizard.ViewModel;

namespace BELROBEX.EvveLia.UpgradeWizard.View
{
    /// <summary>
    /// Interaction logic for WizardResultPage.xaml
    /// </summary>
    public partial class WizardResultPage : UserControl
    {
        public WizardResultPage()
        {
            InitializeComponent();
        }
    }
}
