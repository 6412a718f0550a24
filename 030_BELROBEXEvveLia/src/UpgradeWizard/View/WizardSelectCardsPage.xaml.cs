/*
 * Code-behind for the card selection page. Whenever its data context changes, it queues a sort of
 * the versions tree list by DisplayName. On load, it casts DataContext to
 * WizardUpgradeBasePageViewModel and calls that view model's PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.UpgradeWizard.ViewModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.UpgradeWizard.View
{
    /// <summary>
    /// Interaction logic for WizardSelectCardsPage.xaml
    /// </summary>
    public partial class WizardSelectCardsPage : UserControl
    {
        public WizardSelectCardsPage()
        {
            InitializeComponent();
            DataContextChanged += DownLoad_DataContextChanged;
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ContextIdle priority holds the sort until the dispatcher has worked through its
            // higher-priority queued work for the new context, such as bindings and layout.
            Dispatcher.BeginInvoke(new System.Action(() => { Initialize(); }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        /// <summary>
        ///     Initializes the view.
        /// </summary>
        private void Initialize()
        {
            this.versionsTreeListControl.SortBy("DisplayName");
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardUpgradeBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
