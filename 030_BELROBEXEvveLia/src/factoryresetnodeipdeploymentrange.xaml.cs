/*
 * Builds a user control that, like the node IP range change control, gives itself a DevExpress
 * theme first and then loads its XAML content.
 */
using DevExpress.Xpf.Core;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for FactoryResetNodeIpDeploymentRange.xaml
    /// </summary>
    public partial class FactoryResetNodeIpDeploymentRange : UserControl
    {
        public FactoryResetNodeIpDeploymentRange()
        {
            // The theme is assigned ahead of InitializeComponent, so it is already set when the
            // XAML content is built.
            ThemeManager.SetTheme(this, new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes") { AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2" });

            this.InitializeComponent();
        }
    }
}
