/*
 * WPF user control whose layout comes entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    public partial class MyToolBox : UserControl
    {
        public MyToolBox()
        {
            // Builds the XAML-defined content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
