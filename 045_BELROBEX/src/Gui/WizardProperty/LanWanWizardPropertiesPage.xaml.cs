using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Interaction logic for LanWanWizardPropertiesPage.xaml
    /// </summary>
    public partial class LanWanWizardPropertiesPage : UserControl
    {
        /// <summary>
        /// Default class constructor
        /// </summary>
        public LanWanWizardPropertiesPage()
        {
            // Builds the grid and toolbar from XAML; tableNodes and bSetAllToLan stay null until
            // this runs.
            InitializeComponent();
           
        }
    }
}
