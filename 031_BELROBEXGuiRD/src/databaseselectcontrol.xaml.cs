using System.Windows.Controls;

using DevExpress.Xpf.Core;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interaction logic for DatabaseSelectControl.xaml
    /// </summary>
    public partial class DatabaseSelectControl : UserControl
    {
        /// <summary>
        /// The theme is attached to this control before InitializeComponent, so the elements
        /// created from XAML are built under it.
        /// </summary>
        public DatabaseSelectControl()
        {
            /// Setting the theme at runtime is not supported in WPF, therefore this hack. More info: E258185.
            Theme nDacTheme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            // AssemblyName has to name the assembly that holds the NDACTheme1 resources, or the
            // theme cannot be loaded.
            nDacTheme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, nDacTheme);

            /// Initializing components normally, since base WPF calls are not overriden.
            this.InitializeComponent();
        }
    }
}
