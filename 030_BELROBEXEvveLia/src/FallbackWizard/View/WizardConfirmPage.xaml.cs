/*
 * Sorts this page's versions tree list by DisplayName whenever its DataContext changes, deferring
 * the sort through the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.FallbackWizard.View {
    public partial class FallbackWizardConfirmPage : UserControl {
        public FallbackWizardConfirmPage() {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Queued at ContextIdle so the sort runs after pending data binding and render work
            // for the new context.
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
