using System.Windows.Controls;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for RGERPPropertiesControl.xaml
    /// </summary>
    public partial class RGERPPropertiesControl : UserControl
    {
        public RGERPPropertiesControl()
        {
            // Builds the two tabs: selected ports and services first, then available services.
            InitializeComponent();
        }
    }
}
