/*
 * Builds a user control that gives itself a DevExpress theme first and then loads its XAML-defined
 * content.
 */
using DevExpress.Xpf.Core;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ChangeNodeIpDeploymentRange.xaml
    /// </summary>
    public partial class ChangeNodeIpDeploymentRange : UserControl
    {
        public ChangeNodeIpDeploymentRange()
        {
            // The theme is assigned ahead of InitializeComponent, so it is already set when the
            // XAML content is built.
            ThemeManager.SetTheme(this, new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes") { AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2" });

            this.InitializeComponent();
        }
    }
}
