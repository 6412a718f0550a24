/*
 * Builds a user control under a DevExpress theme set on the control itself, and resets the mouse
 * cursor when the control finishes loading.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for UsersMiniAppOptions.xaml
    /// </summary>
    public partial class UsersMiniAppOptions : UserControl
    {
        #region Constructors

        public UsersMiniAppOptions()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            // Applying the theme ahead of InitializeComponent lets the child controls take it on
            // when they are created.
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        private void OnLoaded(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        #endregion Methods
    }
}
