/*
 * Code-behind for a wizard page: the constructor themes the control, then builds it from XAML; on
 * load, the page's view model is told via PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection {
    /// <summary>
    /// Interaction logic for WizardQosPage.xaml
    /// </summary>
    public partial class WizardQosPage : UserControl {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardQosPage"/> class.
        /// </summary>
        public WizardQosPage() {

            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";

            // Done before InitializeComponent so the elements it creates pick up this theme.
            ThemeManager.SetTheme(this, theme);
            
            InitializeComponent();
        }

        #endregion Constructors

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // A DataContext of any other type makes this cast throw.
            WizardBasePageViewModel pageViewModel = (WizardBasePageViewModel)DataContext;
            pageViewModel.PageLoaded();
        }
    }
}
