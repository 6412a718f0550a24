/*
 * Code-behind for a result page whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace BELROBEX.EvveLia.AcceptWizard.View
{
    public partial class AcceptWizardResultPage : UserControl
    {
        public AcceptWizardResultPage()
        {
            this.InitializeComponent();
        }
    }
}
