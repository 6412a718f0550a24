/*
 * Code-behind for the timed event report control: the constructor loads the XAML layout, and the
 * Loaded handler has no body.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    public partial class TimedEventConfigurationReportConfigControl : UserControl
    {
        public TimedEventConfigurationReportConfigControl()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
