/*
 * Code-behind for a themed WPF user control: the constructor builds a DevExpress Theme from fixed
 * names and sets it on the control before InitializeComponent loads the XAML content.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using GalaSoft.MvvmLight.Command;

using DevExpress.Xpf.Core;

namespace BELROBEX.EvveLia
{
    public partial class InventoryScheduleReport : System.Windows.Controls.UserControl
    {
        public InventoryScheduleReport()
        {
            Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            this.InitializeComponent();
        }
    }
}
