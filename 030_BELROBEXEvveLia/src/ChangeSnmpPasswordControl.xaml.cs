/*
 * Sets up a themed user control with two pairs of password and confirmation boxes. All four boxes
 * are validated as soon as the content exists, and each confirmation box's validation is kept
 * current as its password box changes.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ChangeSnmpPasswordControl.xaml
    /// </summary>
    public partial class ChangeSnmpPasswordControl : UserControl
    {
        #region Constructors

        public ChangeSnmpPasswordControl()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();

            // Validating right after InitializeComponent shows each box's validation state before
            // the user types anything.
            TxtAdminPassword.DoValidate();
            TxtConfirmAdminPassword.DoValidate();
            // The anonymous handler re-runs the confirmation box's validation on every edit of the
            // password box, so its result follows the current password.
            TxtAdminPassword.EditValueChanged += delegate { TxtConfirmAdminPassword.DoValidate(); };

            TxtUserPassword.DoValidate();
            TxtConfirmUserPassword.DoValidate();
            TxtUserPassword.EditValueChanged += delegate { TxtConfirmUserPassword.DoValidate(); };
        }

        #endregion Constructors
    }
}
