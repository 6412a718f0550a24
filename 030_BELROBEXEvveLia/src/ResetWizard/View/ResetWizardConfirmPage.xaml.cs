/*
 * Code-behind that re-sorts the page's versions tree list by DisplayName every time its
 * DataContext is replaced.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.ResetWizard.View
{
    /// <summary>
    /// Interaction logic for WizardConfirmPage.xaml
    /// </summary>
    public partial class ResetWizardConfirmPage : UserControl
    {
        public ResetWizardConfirmPage()
        {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Queued at ContextIdle so the sort runs after the dispatcher finishes higher-priority
            // work, such as applying bindings for the new context.
            Dispatcher.BeginInvoke(new System.Action(() => { Initialize(); }), DispatcherPriority.ContextIdle);
        }

        private void Initialize()
        {
            versionsTreeListControl.SortBy("DisplayName");
        }
    }
}
