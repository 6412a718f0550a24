/*
 * Builds a user control that applies a named DevExpress theme to itself before loading its
 * XAML-defined content.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for AssuranceScheduleMeasurement.xaml
    /// </summary>
    public partial class AssuranceScheduleMeasurement : UserControl
    {
        public AssuranceScheduleMeasurement()
        {
            var theme = new Theme("PELLETORTheme1", "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2";
            // Setting the theme before InitializeComponent means the elements that call creates
            // already sit under this theme.
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }
    }
}
