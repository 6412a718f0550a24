/*
 * Creates a themed user control. Once the control is loaded, it clears any override of the mouse
 * cursor and passes control to its ModifyUserGroupViewModel data context through FormLoaded.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ModifyUserGroup.xaml
    /// </summary>
    public partial class ModifyUserGroup : UserControl
    {
        #region Public Constructors

        public ModifyUserGroup()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void OnLoaded(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;

            // DataContext must already be a ModifyUserGroupViewModel here; with any other value
            // the as cast yields null and the FormLoaded call throws.
            var dataContext = DataContext as ModifyUserGroupViewModel;
            dataContext.FormLoaded();
        }

        #endregion Private Methods
    }
}
