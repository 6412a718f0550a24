using Common.Client.SystemConfiguration;
using Common.Common.SystemConfiguration;
using Common.Helpers;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using GUIResources.Controls;
using GUIResources.Controls.Grid;
using GUIResources.Infrastructure.Helpers;
using GUIResources.Infrastructure.ViewModel;
using GUIResources.Interfaces;
using BELROBEX.Gui.EmbeddedWCF;
using BELROBEX.Gui.GUIHelper;
using BELROBEX.Gui.IConfigurationManagerWCF;
using BELROBEX.Gui.ViewModel;
using PropertyWizard;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Interaction logic for NtpWizardPropertiesPage.xaml
    /// </summary>
    public partial class NtpWizardPropertiesPage : UserControl
    {
        /// <summary>
        /// The toolbar docks by name into SelectMultipleContainer, so renaming that container
        /// detaches it.
        /// </summary>
        public NtpWizardPropertiesPage()
        {
            // Named items such as cMultipleSettingMode stay null until this loads the XAML.
            InitializeComponent();
        }
    }
}
