/*
 * WPF user control whose code-behind only builds the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for MRPPropertiesControl.xaml
    /// </summary>
    public partial class MRPPropertiesControl : UserControl
    {
        public MRPPropertiesControl()
        {
            // Creates the XAML-declared elements.
            InitializeComponent();
        }
    }
}
