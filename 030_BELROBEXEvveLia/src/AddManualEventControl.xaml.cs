/*
 * Creates a user control whose XAML content is built under a DevExpress theme set on the control
 * itself.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for AddManualEventControl.xaml
    /// </summary>
    public partial class AddManualEventControl : UserControl
    {

        #region Constructors

        public AddManualEventControl()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            // Setting the theme before InitializeComponent means the child controls are themed as
            // soon as they are created.
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
