/*
 * Shows a tree of networks, nodes and cards and keeps its expansion and selection in step with the
 * view model's navigation address. When the DataContext changes, setup waits until the dispatcher
 * is idle. It then sorts the tree, expands it toward the current address and listens for later
 * NavigateToAddress changes to do that again. OnLoaded hands this view to the view model, and
 * public methods show or hide the command row and expand or collapse every node.
 */
using System;
using BELROBEX.Common;
using BELROBEX.EvveLia.View.Base;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.EvveLia.ViewModel.Download;
using System.Windows.Threading;
using Microsoft.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using System.Windows.Markup;
using System.Linq;

namespace BELROBEX.EvveLia
{
    public partial class DownLoad : BaseView
    {
        /// <summary>
        /// Column field name that both tree lists are sorted by.
        /// </summary>
        private static readonly string FieldNameName = "DisplayName";

        public DownLoad()
        {
            InitializeComponent();

            DataContextChanged += DownLoad_DataContextChanged;
        }

        private void TableViewControlNodes_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-sorts the node table by display name each time its visibility changes.
            tableViewControlNodes.SortBy(FieldNameName);
        }

        private void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // while initialization, the binding for bar buttons is not yet complete, so we defer initialization.
            Dispatcher.BeginInvoke(new Action(() => Initialize()), DispatcherPriority.ContextIdle);
        }

        private void Initialize()
        {
            // expand nodes by default, this must be done after the treeview was completely initialized
            versionsTreeListControl.SortBy(FieldNameName);
            var vm = DownLoadVM;
            // Without a DownLoadVM the tree is only sorted: nothing is expanded and no handler is
            // attached.
            if (vm == null)
            {
                return;
            }
            ExpandTreeForAddress(vm.NavigateToAddress);

            // Subscribing after the first expand lets each later address change repeat the same
            // expansion.
            vm.PropertyChanged += DownLoadVM_PropertyChanged;
        }

        void DownLoadVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "NavigateToAddress")
            {
                // expand nodes by default, this must be done after the treeview was completely initialized
                ExpandTreeForAddress(DownLoadVM.NavigateToAddress);
            }
        }

        protected override void OnLoaded(object sender, EventArgs e)
        {
            base.OnLoaded(sender, e);
            // The view model gets this view through both DownLoadView and MyDownLoad.
            if (this.DataContext is DownLoadVM)
            {
                (this.DataContext as DownLoadVM).DownLoadView = this;
                (this.DataContext as DownLoadVM).MyDownLoad = this;
            }
        }

        private bool rowVisible = false;
        /// <summary>
        /// Hide down-load commands
        /// </summary>
        /// <param name="visible"></param>
        public void HideUnhideColumn(bool visible)
        {
            // rowVisible starts false, so a first call with false leaves Row2 at its XAML height.
            if (rowVisible == visible)
            {
                //no change return
                return;
            }
            rowVisible = visible;
            if (visible)
            {
                // Auto sizes the row to its content, and a height of zero hides it.
                Row2.Height = GridLength.Auto;
            }
            else
            {
                Row2.Height = new GridLength(0);
            }
        }

        private void ExpandTreeForAddress(BELROBEX.Common.Address address)
        {
            // find the address of the network and the card
            Address nodeAddress = null;
            Address cardAddress = null;

            // Walks up the parent chain. A later match of the same type overwrites an earlier one,
            // so the match nearest the root wins. For example, a card address whose parent is a
            // node address yields both.
            while (address != null)
            {
                switch (address.AddressType)
                {
                    case AddressType.NodeAddress:
                        nodeAddress = address;
                        break;
                    case AddressType.CardAddress:
                        cardAddress = address;
                        break;
                }
                address = address.ParentAddress;
            }

            // With no node in the chain there is nothing to expand, and the selection is left
            // unchanged.
            if (nodeAddress == null)
            {
                return;
            }

            // find the network node in the treeview
            var networkNode = versionsTreeListControl.View.Nodes.FirstOrDefault(n => n.Content is Network);
            // Only the first top-level node that holds a Network is searched.
            if (networkNode == null)
            {
                return;
            }

            // expand a bit
            networkNode.IsExpanded = true;

            // and find the node where the card is installed and expand this as well to make the card visible
            var elNode = networkNode.Nodes.FirstOrDefault(n => n is DevExpress.Xpf.Grid.TreeListNode && (((DevExpress.Xpf.Grid.TreeListNode)n).Content is Node) && ((Node)((DevExpress.Xpf.Grid.TreeListNode)n).Content).ElementAddress?.Equals(nodeAddress) == true);
            if (elNode == null)
            {
                return;
            }
            elNode.IsExpanded = true;

            // also, select the card to show it's version informations
            Card card = null;
            // SelectedObject becomes null when no card address was given or no child card matches,
            // which clears any earlier selection.
            if(cardAddress != null)
                card = elNode.Nodes.Select(n => (n as DevExpress.Xpf.Grid.TreeListNode).Content).OfType<Card>().FirstOrDefault(c => c.ElementAddress != null && c.ElementAddress.Equals(cardAddress));
            DownLoadVM.SelectedObject = card;
        }

        public void ExpandAll()
        {
            try
            {
                foreach (var node in this.versionsTreeListControl.View.Nodes)
                {
                    node.ExpandAll();
                }
            }
            catch (Exception)
            {
            }
        }

        public void CollapseAll()
        {
            foreach (var node in this.versionsTreeListControl.View.Nodes)
            {
                node.CollapseAll();
            }
        }

        private DownLoadVM DownLoadVM
        {
            get
            {
                return DataContext as DownLoadVM;
            }
        }

        /// <summary>
        /// Whenever the grid raises CustomUniqueValues, every node is expanded first.
        /// </summary>
        private void VersionsTreeListControl_CustomUniqueValues(object sender, CustomUniqueValuesEventArgs e)
        {
            ExpandAll();
        }
    }
}
