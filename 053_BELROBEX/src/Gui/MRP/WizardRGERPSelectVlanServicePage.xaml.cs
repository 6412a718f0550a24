/*
 * WPF wizard page code-behind that builds its XAML layout and, once loaded, passes the load event
 * on to its view model.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;



namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for WizardRGERPSelectVlanServicePage.xaml
    /// </summary>
    public partial class WizardRGERPSelectVlanServicePage : UserControl
    {

        public WizardRGERPSelectVlanServicePage()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The DataContext must be a WizardBasePageViewModel (or subclass) before this runs; a null
        /// or other-typed DataContext makes this handler throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }

}
