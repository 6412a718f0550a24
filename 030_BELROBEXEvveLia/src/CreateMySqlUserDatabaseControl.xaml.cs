/*
 * Creates a user control whose content is built from its XAML under a DevExpress theme attached to
 * the control itself.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for CreateMySqlUserDatabaseControl.xaml
    /// </summary>
    public partial class CreateMySqlUserDatabaseControl : UserControl
    {
        #region Public Constructors

        public CreateMySqlUserDatabaseControl()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            // The theme is set before InitializeComponent so the children it creates are built
            // under that theme.
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
