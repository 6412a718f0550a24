using System.Windows;
using System.Windows.Media;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Opens a wizard in its own modal dialog (WizardDialogNdac holding a WizardControl) and closes
    /// it when the wizard ends.
    /// </summary>
    public class WizardDialogViewModel : BaseControl
    {
        private string wizardTitle = string.Empty;

        public WizardControlViewModel ItsWizardControlViewModel { get; private set; }

        public ImageSource Icon { get; private set; }

        public string WizardTitle
        {
            get { return wizardTitle; }
            set { wizardTitle = value; OnPropertyChanged("WizardTitle"); }
        }

        public WizardDialogViewModel(GuiWizardBase wizard, ImageSource icon)
        {
            ItsWizardControlViewModel = new WizardControlViewModel(wizard);
            Icon = icon;
            WizardTitle = GuiTranslation.Translate(wizard.WizardName);
        }

        /// <summary>
        /// Shows the wizard and returns when it has ended; true when its last page succeeded.
        /// </summary>
        public bool ShowWindow(Window owner)
        {
            var dialog = new WizardDialogNdac(owner) { DataContext = this, Title = WizardTitle, Icon = Icon };
            dialog.DXWindow1.Content = new WizardControl { DataContext = ItsWizardControlViewModel };
            ItsWizardControlViewModel.WizardClosed += (sender, e) => dialog.Close();
            ItsWizardControlViewModel.MergeWizardResources();
            ItsWizardControlViewModel.ShowPage();
            dialog.ShowDialog();
            return ItsWizardControlViewModel.ResultSuccess;
        }
    }
}
