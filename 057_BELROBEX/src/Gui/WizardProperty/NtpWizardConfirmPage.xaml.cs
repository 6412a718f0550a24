/*
 * WPF user control code-behind; its constructor builds the page from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Interaction logic for NtpWizardConfirmPage.xaml
    /// </summary>
    public partial class NtpWizardConfirmPage : UserControl
    {
        public NtpWizardConfirmPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
