/*
 * Code-behind that re-sorts versionsTreeListControl by DisplayName whenever the page's DataContext
 * is replaced.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.AcceptWizard.View
{
    public partial class AcceptWizardSelectCardsPage : UserControl
    {
        public AcceptWizardSelectCardsPage()
        {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // BeginInvoke returns immediately, and the sort runs later at ContextIdle priority,
            // once pending binding work for the new context has been processed.
            Dispatcher.BeginInvoke(
                DispatcherPriority.ContextIdle, new Action(
                    () =>
                    {
                        Initialize();
                    }
                ));
        }

        private void Initialize()
        {
            versionsTreeListControl.SortBy("DisplayName");
        }
    }
}
