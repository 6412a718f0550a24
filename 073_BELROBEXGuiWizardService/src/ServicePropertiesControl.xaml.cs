/*
 * Code-behind for the service properties control; it holds no logic of its own beyond a
 * constructor that loads the XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    ///     Interaktionslogik für ServicePropertiesControl.xaml
    /// </summary>
    public partial class ServicePropertiesControl
    {
        public ServicePropertiesControl()
        {
            InitializeComponent();
        }
    }
}
