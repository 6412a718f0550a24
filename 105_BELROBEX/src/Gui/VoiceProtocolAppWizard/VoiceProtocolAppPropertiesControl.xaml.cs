/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content, with no
 * further logic.
 */
using System.Windows.Controls;
using DevExpress.Xpf;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Interaction logic for VoiceProtocolAppPropertiesControl.xaml
    /// </summary>
    public partial class VoiceProtocolAppPropertiesControl : UserControl
    {
        public VoiceProtocolAppPropertiesControl()
        {
            InitializeComponent();
        }
    }
}
