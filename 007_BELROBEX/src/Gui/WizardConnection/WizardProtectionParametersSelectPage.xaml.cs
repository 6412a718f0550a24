/*
 * Code-behind for a wizard page that applies a DevExpress theme to itself before loading its XAML,
 * and forwards its loaded event to the bound view model.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardProtectionParametersSelectPage.xaml
    /// </summary>
    public partial class WizardProtectionParametersSelectPage : UserControl
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardProtectionParametersSelectPage"/> class.
        /// </summary>
        public WizardProtectionParametersSelectPage()
        {

            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            // Names the assembly holding the theme's resources, and is set before the theme is
            // applied to the control.
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";

            ThemeManager.SetTheme(this, theme);
            
            InitializeComponent();
        }

        #endregion Constructors

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Needs a WizardBasePageViewModel as DataContext; a null context fails at the
            // PageLoaded call.
            WizardBasePageViewModel pageViewModel = (WizardBasePageViewModel)DataContext;
            pageViewModel.PageLoaded();
        }
    }
}
