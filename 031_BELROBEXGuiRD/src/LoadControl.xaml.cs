/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public partial class LoadControl : UserControl
    {

        public LoadControl()
        {
            // Required to initialize variables
            InitializeComponent();


        }
    }
}
