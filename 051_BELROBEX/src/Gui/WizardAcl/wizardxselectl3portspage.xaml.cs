/*
 * Wizard page showing port elements in a DevExpress tree list that is expanded again after every
 * change to the list. On load it first notifies the base page view model. If DataContext is the
 * more specific WizardXSelectL3PortsPageVM, it then subscribes to PortElements. Each later add,
 * remove or reset then expands all nodes of TableNodes.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    /// <summary>
    /// Interaction logic for WizardXSelectL3PortsPage.xaml
    /// </summary>
    public partial class WizardXSelectL3PortsPage : UserControl {
        public WizardXSelectL3PortsPage() {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();

            // The as-cast yields null for other view model types, and in that case the expand hook
            // is not attached.
            var pageData = this.DataContext as WizardXSelectL3PortsPageVM;
            if (pageData != null) {
                pageData.PortElements.CollectionChanged += DataSourceCollection_CollectionChanged;
            }
        }

        private void DataSourceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Does nothing unless the TableNodes grid currently uses a TreeListView.
            var view = TableNodes.View as TreeListView;
            view?.ExpandAllNodes();
        }
    }
}
