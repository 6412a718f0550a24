/*
 * Code-behind for a WPF user control that adds no logic beyond building its markup-defined
 * content.
 */
namespace BELROBEX.Gui.MSTP
{
    using System.Windows;
    using System.Windows.Controls;

    
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    
    using GuiModel;



    /// <summary>
    /// Interaction logic for MstpCustomProtocolControl.xaml
    /// </summary>
    public partial class MstpCustomProtocolControl : UserControl
    {
        public MstpCustomProtocolControl()
        {
            // This must run before any named element is used, since it creates them from the
            // markup.
            this.InitializeComponent();
        }
    }
}
