/*
 * Code-behind for a WPF wizard page that builds its markup and, once loaded, notifies its view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for WizardNodeSelectionPage.xaml
    /// </summary>
    public partial class WizardNodeSelectionPage : UserControl
    {
        public WizardNodeSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs a BasePageViewModel as DataContext by load time, since a null DataContext or one
        /// of another type makes this call throw.
        /// </summary>
        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)DataContext).PageLoaded();
        }
    }
}
