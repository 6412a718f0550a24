/*
 * Extends ObservableCollection with a bulk add that raises one collection-change notification per
 * batch. It also has a switch that silences collection-change events during larger edits. Turning
 * the switch off sends one Reset so that bound views resync with everything changed in the
 * meantime.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BELROBEX.GUIModel
{
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        #region Private Fields

        private bool suppressNotifications;

        #endregion Private Fields

        #region Public Properties

        public bool SuppressNotifications
        {
            get
            {
                return suppressNotifications;
            }

            set
            {
                // Assigning the current value again returns early, so no extra Reset is raised.
                if (value == SuppressNotifications)
                {
                    return;
                }

                suppressNotifications = value;
                // A Reset is needed after re-enabling, because the changes made while suppressed
                // were never reported one by one.
                if (!SuppressNotifications)
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Every collection-change event passes through here, including those from the base Add
            // and Remove. Only CollectionChanged is held back; Count and Item[] property
            // notifications are still raised.
            if (!SuppressNotifications)
            {
                base.OnCollectionChanged(e);
            }
        }

        #endregion Protected Methods

        #region Public Methods

        public void AddRange(IEnumerable<T> itemsToAdd)
        {
            // Throws if the collection is changed from inside a CollectionChanged handler while
            // more than one handler is attached, the same check the base mutations make.
            this.CheckReentrancy();
            var startIndex = this.Count;
            var changedItems = new List<T>(itemsToAdd);
            // Adding to Items bypasses InsertItem, so no per-item events fire; the single
            // notifications below replace them.
            foreach (var item in changedItems)
                this.Items.Add(item);
            this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // itemsToAdd is enumerated once, so the event reports exactly the items added. Example:
            // Count 3 plus two items gives one Add event at index 3.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, changedItems, startIndex));
        }

        #endregion Public Methods
    }
}
