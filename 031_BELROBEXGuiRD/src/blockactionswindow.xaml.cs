using System.Windows;

using DevExpress.Xpf.Core;

namespace BELROBEX.GuiRD
{
    public partial class BlockActionsWindow : DXWindow
    {
        /// <summary>
        /// Same theme setup as DatabaseSelectControl. Owner is assigned after InitializeComponent,
        /// and a null ownerWindow leaves the window without an owner.
        /// </summary>
        public BlockActionsWindow(Window ownerWindow)
        {
            /// Setting the theme at runtime is not supported in WPF, therefore this hack. More info: E258185.
            Theme nDacTheme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            nDacTheme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, nDacTheme);

            /// Initializing components normally, since base WPF calls are not overriden.
            this.InitializeComponent();

            /// Set owner window, so window can center on opener, and is always on top of opener.
            this.Owner = ownerWindow;
        }
    }
}
