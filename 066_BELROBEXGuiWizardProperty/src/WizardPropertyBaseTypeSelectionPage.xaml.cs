/*
 * Code-behind for the type selection view: the constructor applies a named DevExpress theme to
 * this control before InitializeComponent builds the XAML content. The Loaded handler forwards to
 * the view model's PageLoaded, so the DataContext must be a WizardBasePageViewModel by then or the
 * cast throws.
 */
using System.Runtime.Remoting.Channels;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Interaction logic for WizardPropertyBaseTypeSelectionPage.xaml
    /// </summary>
    public partial class WizardPropertyBaseTypeSelectionPage : UserControl
    {
        public WizardPropertyBaseTypeSelectionPage()
        {
            DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);

            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
