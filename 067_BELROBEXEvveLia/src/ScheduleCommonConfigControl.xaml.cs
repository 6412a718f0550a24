/*
 * Code-behind for a WPF user control: the constructor loads its XAML layout, and the Loaded
 * handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    public partial class ScheduleCommonConfigControl : UserControl
    {
        public ScheduleCommonConfigControl()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
