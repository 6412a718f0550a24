/*
 * Code-behind for the service monitoring control, with no logic beyond a constructor that builds
 * the XAML-declared visual tree through InitializeComponent.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    ///     Interaktionslogik für ServiceMonitoringControl.xaml
    /// </summary>
    public partial class ServiceMonitoringControl
    {
        public ServiceMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
