/*
 * Code-behind for a WPF user control whose content is declared entirely in its XAML markup.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Interaction logic for NtpWizardPropertiesPage.xaml
    /// </summary>
    public partial class NtpWizardPropertiesPage : UserControl
    {
        public NtpWizardPropertiesPage()
        {
            // Builds the XAML-declared elements; named controls stay null until this call runs.
            InitializeComponent();
        }
    }
}
