/*
 * Wizard page code-behind that themes the control with DevExpress before building its XAML
 * content, then on load hands control to the page's view model.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection {
    /// <summary>
    /// Interaction logic for WizardLinkProtectionSelectPage.xaml
    /// </summary>
    public partial class WizardLinkProtectionSelectPage : UserControl {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardLinkProtectionSelectPage"/> class.
        /// </summary>
        public WizardLinkProtectionSelectPage() {

            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";

            // Attached before InitializeComponent, so the theme is already set when the child
            // elements are created.
            ThemeManager.SetTheme(this, theme);
            
            InitializeComponent();
        }

        #endregion Constructors

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // DataContext must be a WizardBasePageViewModel: any other type throws on the cast,
            // and null throws at the PageLoaded call.
            WizardBasePageViewModel pageViewModel = (WizardBasePageViewModel)DataContext;
            pageViewModel.PageLoaded();
        }
    }
}
