using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardMacLimit
{
    /// <summary>
    /// Interaction logic for MacMonitor.xaml
    /// </summary>
    public partial class MacMonitor : UserControl
    {
        public MacMonitor()
        {
            // Named elements such as BusyBar and stNrOfMacAddress stay null until this runs.
            InitializeComponent();
        }

    }
}
