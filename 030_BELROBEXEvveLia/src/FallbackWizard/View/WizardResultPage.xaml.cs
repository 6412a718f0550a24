/*
 * WPF page code-behind whose constructor only loads the XAML content and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.FallbackWizard.View {
    public partial class FallbackWizardResultPage : UserControl {
        public FallbackWizardResultPage() {
            InitializeComponent();
        }

    }
}
