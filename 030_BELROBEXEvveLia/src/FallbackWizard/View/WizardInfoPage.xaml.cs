/*
 * WPF page code-behind that only loads its XAML content, with no further logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.FallbackWizard.View {
    public partial class FallbackWizardInfoPage : UserControl {
        public FallbackWizardInfoPage() {
            InitializeComponent();
        }

    }
}
