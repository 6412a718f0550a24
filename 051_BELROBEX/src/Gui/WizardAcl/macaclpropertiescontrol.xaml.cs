/*
 * Code-behind for a user control whose constructor only builds its XAML-defined content.
 */
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardAcl {
    public partial class MACAclPropertiesControl : UserControl {
        public MACAclPropertiesControl() {
            InitializeComponent();
        }
    }
}
