/*
 * Code-behind for the port selection popup user control; its constructor only builds the layout
 * declared in XAML through InitializeComponent.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    ///     Interaktionslogik für PortSelectionPopup.xaml
    /// </summary>
    public partial class PortSelectionPopup : UserControl
    {
        public PortSelectionPopup()
        {
            InitializeComponent();
        }
    }
}
