/*
 * Roots a two-branch version tree, one software branch and one network branch, and keeps its own
 * version state equal to the worse state of the two. Both branches are created with the tree and
 * subscribed to in the constructor. Any property change on either branch recomputes the state and
 * then raises a change named after that branch. Walking all items visits each root in turn and
 * yields every node beneath it.
 */
using BELROBEX.EvveLia.View.Base;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public class VersionTree : INotifyPropertyChanged
    {
        private VersionState versionState;
        private readonly Software software = new Software();
        private readonly Network network = new Network();

        public VersionTree()
        {
            // Every property change triggers a recompute, not only the branch's VersionState; the
            // event args are passed along but never read.
            software.PropertyChanged += (o, s) => SoftwareChanged(s);
            network.PropertyChanged += (o, s) => NetworkChanged(s);
        }

        public Software Software
        {
            get { return software; }
        }

        public Network Network
        {
            get { return network; }
        }

        public BindingList<VersionTreeItem> RootItems
        {
            get
            {
                // A new list is built on each read, so adding to or removing from it leaves the
                // tree's branches unchanged.
                return new BindingList<VersionTreeItem> { software, network };
            }
        }

        public VersionState VersionState
        {
            get { return versionState; }
            set
            {
                if (versionState == value)
                    return;
                versionState = value;
                OnPropertyChanged("VersionState");
            }
        }

        public IEnumerable<VersionTreeItem> IterateAllItems
        {
            get
            {
                foreach (VersionTreeItem item in RootItems)
                {
                    foreach (VersionTreeItem child in item.IterateAllItems)
                        yield return child;
                }
            }
        }

        protected VersionState GetWorstVersionStateOfChildren()
        {
            // Max uses the enum's underlying order, so "worst" here means the larger of the two
            // branch values.
            return (from item in new VersionTreeItem[] { software, network } select item.VersionState).Max();
        }

        private void SoftwareChanged(PropertyChangedEventArgs args)
        {
            // The state is updated first, so "VersionState" listeners are told before the branch
            // notification is raised.
            VersionState = GetWorstVersionStateOfChildren();

            OnPropertyChanged("Software");
        }

        private void NetworkChanged(PropertyChangedEventArgs args)
        {
            VersionState = GetWorstVersionStateOfChildren();

            OnPropertyChanged("Network");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
