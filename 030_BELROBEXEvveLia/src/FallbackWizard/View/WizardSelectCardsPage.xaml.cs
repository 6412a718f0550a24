/*
 * Each time the DataContext changes, this page's versions tree list is re-sorted by DisplayName
 * once the dispatcher reaches idle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.FallbackWizard.View {
    public partial class FallbackWizardSelectCardsPage : UserControl {
        public FallbackWizardSelectCardsPage() {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // ContextIdle priority lets pending binding and render work for the new context finish
            // before the sort is applied.
            Dispatcher.BeginInvoke(new Action(() => {
                Initialize();
            }),
            DispatcherPriority.ContextIdle);
        }

        private void Initialize() {
            versionsTreeListControl.SortBy("DisplayName");
        }
    }
}
