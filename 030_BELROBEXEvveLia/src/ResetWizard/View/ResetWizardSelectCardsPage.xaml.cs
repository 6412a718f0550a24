/*
 * Code-behind for the card selection page, which sorts its versions tree list by DisplayName
 * whenever a new DataContext arrives.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.ResetWizard.View
{
    /// <summary>
    /// Interaction logic for WizardSelectCardsPage.xaml
    /// </summary>
    public partial class ResetWizardSelectCardsPage : UserControl
    {
        public ResetWizardSelectCardsPage()
        {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Deferred to ContextIdle priority so the list is sorted only once pending binding and
            // layout work for the new context has run.
            Dispatcher.BeginInvoke(new System.Action(() => { Initialize(); }), DispatcherPriority.ContextIdle);
        }

        private void Initialize()
        {
            versionsTreeListControl.SortBy("DisplayName");
        }
    }
}
