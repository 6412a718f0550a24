using System.Windows.Controls;
namespace BELROBEX.EvveLia
{
    // der Business-Teil, was beim Öffnen gemacht wird, steht im ViewModelBase, aber nicht hier im UserControl.cs
    public partial class EquipmentDetail : UserControl
    {
        public EquipmentDetail()
        {
            // Only builds the XAML tree, which holds an empty LayoutRoot grid.
            InitializeComponent();
        }
    }
}
