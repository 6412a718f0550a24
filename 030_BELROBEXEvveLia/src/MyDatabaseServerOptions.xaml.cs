/*
 * Creates a themed user control whose only runtime behaviour is to drop any mouse-cursor override
 * once it has loaded.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for MyDatabaseServerOptions.xaml
    /// </summary>
    public partial class MyDatabaseServerOptions : UserControl
    {
        #region Constructors

        public MyDatabaseServerOptions()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        #endregion Constructors

        private void OnLoaded(object sender, EventArgs e)
        {
            // Setting Mouse.OverrideCursor to null ends an application-wide cursor override, so
            // elements show their own cursors again.
            Mouse.OverrideCursor = null;
        }
    }
}
