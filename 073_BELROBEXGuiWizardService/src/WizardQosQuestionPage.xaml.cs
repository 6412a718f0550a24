/*
 * Code-behind for another wizard page: it themes itself, loads its XAML and leaves all load-time
 * work to the WizardBasePageViewModel held in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for WizardQosQuestionPage.xaml
    /// </summary>
    public partial class WizardQosQuestionPage : UserControl
    {
        public WizardQosQuestionPage()
        {
            // The theme is set before InitializeComponent creates the page content.
            ThemeManager.SetTheme(this, new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2") { AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2" });
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (
                    DataContext as WizardBasePageViewModel
                ).PageLoaded();
        }
    }
}
