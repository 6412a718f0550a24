/*
 * Code-behind for the port-selection wizard page; its constructor only loads the XAML-defined
 * layout via InitializeComponent.
 */
using System.Windows.Controls;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using yWorks.Canvas;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;

namespace Nodinator.Gui.WizardCutLinkInsertNode
{
    public partial class WizardSelectPortView : UserControl
    {
        public WizardSelectPortView()
        {
            this.InitializeComponent();
        }
    }
}
