/*
 * Code-behind for a user control whose constructor only builds its XAML-defined content and adds
 * no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public partial class LoadControlXtran : UserControl
    {

        public LoadControlXtran()
        {
            // Required to initialize variables
            InitializeComponent();


        }
    }
}
