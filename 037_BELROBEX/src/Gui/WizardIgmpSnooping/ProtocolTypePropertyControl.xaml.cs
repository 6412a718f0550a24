/*
 * Hosts a user control that applies a named DevExpress theme to itself before building its content
 * from the XAML markup.
 */
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    using DevExpress.Xpf.Core;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProtocolTypePropertyControl
    /// </summary>
    public partial class ProtocolTypePropertyControl : UserControl
    {
        public ProtocolTypePropertyControl()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            // The theme is set before InitializeComponent, so the elements created from the markup
            // can pick it up from this control as they are built.
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }
    }
}
