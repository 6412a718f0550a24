/*
 * Code-behind for a page that sorts its versions tree list by DisplayName each time its
 * DataContext changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.AcceptWizard.View
{
    public partial class AcceptWizardConfirmPage : UserControl
    {
        public AcceptWizardConfirmPage()
        {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Sorting is queued at ContextIdle rather than run at once, so it happens after the
            // dispatcher has handled higher-priority work such as data binding for the new
            // context.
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
