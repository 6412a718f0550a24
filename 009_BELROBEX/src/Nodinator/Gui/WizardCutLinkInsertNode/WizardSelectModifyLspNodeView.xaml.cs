/*
 * Code-behind whose constructor only loads this wizard page's XAML layout via InitializeComponent.
 */
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using System.Windows.Controls;

namespace Nodinator.Gui.WizardCutLinkInsertNode
{
    public partial class WizardSelectModifyLspNodeView : UserControl
    {
        public WizardSelectModifyLspNodeView()
        {
            this.InitializeComponent();
        }
    }
}
