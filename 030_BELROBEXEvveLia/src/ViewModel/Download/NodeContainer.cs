/*
 * Holds child tree items keyed by their Name and keeps its own VersionState at the worst state
 * among them. When children are added or removed, CollectionChanged passes the change to
 * FollowChildren with NodePropertyChanged as the handler, recomputes the state and announces
 * "Nodes". NodePropertyChanged recomputes the state when it is raised for a child. Lookups,
 * additions and removals all go through a Name-keyed accessor over the same collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public class NodeContainer : VersionTreeItem
    {
        private string name;
        private ObservableCollection<VersionTreeItem> nodes = new ObservableCollection<VersionTreeItem>();

        public NodeContainer(string name)
        {
            this.name = name;
            // Subscribed once in the constructor, so every later change to nodes reaches
            // NodesChanged.
            nodes.CollectionChanged += (o, s) => NodesChanged(s);
        }

        public override String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (name == value)
                {
                    return;
                }
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public override string DisplayName
        {
            get { return Name; }
        }

        public override ObservableCollection<VersionTreeItem> Children
        {
            get { return nodes; }
        }

        /// <summary>
        /// Looks for a child whose Name equals address.ToString(). Returns false for a null
        /// address, for no match, or for a match that is not a Node; in those cases node is left
        /// untouched.
        /// </summary>
        public bool TryGetNode(Address address, ref Node node)
        {
            if (address == null)
            {
                return false;
            }

            var key = address.ToString();

            VersionTreeItem item = null;
            if (!NodesAccessor.TryGet(key, ref item))
            {
                return false;
            }

            var n = item as Node;
            if (n == null)
            {
                return false;
            }

            node = n;
            return true;
        }

        public void AddNode(Node node)
        {
            NodesAccessor.Add(node);
        }

        /// <summary>
        /// A null address is ignored; otherwise the child with the matching Name is removed through
        /// TryRemove.
        /// </summary>
        public void RemoveNode(Address address)
        {
            if (address == null)
            {
                return;
            }

            var key = address.ToString();

            NodesAccessor.TryRemove(key);
        }

        private void NodesChanged(NotifyCollectionChangedEventArgs args)
        {
            FollowChildren(args, NodePropertyChanged);
            this.VersionState = GetWorstVersionStateOfChildren();
            OnPropertyChanged("Nodes");
        }

        private void NodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.VersionState = GetWorstVersionStateOfChildren();
        }

        /// <summary>
        /// Creates a new accessor on every read, keyed by each item's Name over the nodes
        /// collection itself.
        /// </summary>
        private SortedListAccessor<String, VersionTreeItem> NodesAccessor
        {
            get
            {
                return new SortedListAccessor<String, VersionTreeItem>(
                    nodes,
                    n => n.Name
                    );
            }
        }
    }
}
