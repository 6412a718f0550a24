/*
 * Code-behind for a wizard page. The constructor applies a DevExpress theme to the control and
 * then calls InitializeComponent. The Loaded handler forwards to the page view model's PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for WizardVoiceServiceQosQuestionPage.xaml
    /// </summary>
    public partial class WizardVoiceServiceQosQuestionPage : UserControl
    {
        public WizardVoiceServiceQosQuestionPage()
        {
            DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v14.1", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v14.1";
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a WizardBasePageViewModel by load time; otherwise the cast throws.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
