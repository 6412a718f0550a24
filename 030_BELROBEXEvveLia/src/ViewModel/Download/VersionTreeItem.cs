/*
 * Forms the base of every node in the version tree. It stores the version state and progress flag
 * with change notification, and leaves naming, children and export data to subclasses. Most
 * descriptive properties are virtual with empty or null defaults, so a subclass overrides only
 * what it shows. A subclass with children can take the worst child state as its own, and can call
 * FollowChildren on collection changes to keep listening to each child. Traversal is depth-first,
 * with each parent before its children.
 */
using BELROBEX.EvveLia.View.Base;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public abstract class VersionTreeItem : INotifyPropertyChanged, IMyRow
    {
        private VersionState versionState;
        private bool progressVisible;

        public abstract string Name { get; set; }

        public abstract string DisplayName { get; }

        /// <summary>
        /// By default there is no element id, and it comes back as an empty string rather than
        /// null.
        /// </summary>
        public virtual string ElementId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The default setter drops the value, so an assignment is kept only by a subclass that
        /// overrides it.
        /// </summary>
        public virtual string Version
        {
            get { return null; }
            set { }
        }

        public virtual bool ConfigVisible
        {
            get { return false; }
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

        public bool ProgressVisible
        {
            get { return progressVisible; }
            set
            {
                if (progressVisible == value)
                    return;
                progressVisible = value;
                OnPropertyChanged("ProgressVisible");
            }
        }

        /// <summary>
        /// Null means the item has no child collection; IterateAllItems and
        /// GetWorstVersionStateOfChildren both check for this before looping.
        /// </summary>
        public virtual ObservableCollection<VersionTreeItem> Children
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Yields nothing by default; a subclass yields the properties it wants exported.
        /// </summary>
        public virtual IEnumerable<ExportProperty> IteratePropertyValuesForExport
        {
            get
            {
                yield break;
            }
        }

        public IEnumerable<VersionTreeItem> IterateAllItems
        {
            get
            {
                // The item comes first, then each child's subtree in collection order. For
                // example, a parent with children B and C, where B has a child D, yields parent,
                // B, D, C.
                yield return this;

                if(Children != null)
                {
                    foreach (VersionTreeItem item in Children)
                    {
                        foreach (VersionTreeItem child in item.IterateAllItems)
                            yield return child;
                    }
                }
            }
        }

        public virtual string NameSortString
        {
            get
            {
                return Name;
            }
        }

        public virtual string DetectedCardType { get; set; }

        public virtual string UpgradeStatus { get; set; }

        public virtual int UpgradeProgress { get; set; }

        public virtual string HardwareEditionString{ get; set; }

        public virtual string SpareVersion { get; set; }

        public virtual string BootLoaderVersion { get; set; }

        public virtual string PldVersion { get; set; }
        public virtual int AutoFallback { get; set; }

        public virtual string UpgradeVersion { get; set; }
        public virtual string DiCardName { get; set; }

        public virtual string SysVoltageMonitorSettingsVersionDisplay
        {
            get { return null; }
        }

        protected VersionState GetWorstVersionStateOfChildren()
        {
            // Starting at NoVersion means the result is never below it, and an item with null or
            // empty Children returns NoVersion.
            VersionState state = VersionState.NoVersion;

            if (Children != null)
            {
                foreach (VersionTreeItem item in Children)
                {
                    VersionState x = item.VersionState;
                    // Keeps the larger enum value, so across all children the state with the
                    // highest underlying value wins.
                    if (state < x)
                        state = x;
                }
            }

            return state;
        }

        /// <summary>
        /// Subscribes handler to the children a change adds and unsubscribes it from those it
        /// removes, so an item follows its children's changes.
        /// </summary>
        protected static void FollowChildren(NotifyCollectionChangedEventArgs args, PropertyChangedEventHandler handler)
        {
            // Old items are detached before new ones are attached, so on a replace the handler
            // moves from the removed child to the one that takes its place.
            if (args.OldItems != null)
            {
                foreach (var item in args.OldItems)
                {
                    var notifier = item as INotifyPropertyChanged;
                    if (notifier != null)
                        notifier.PropertyChanged -= handler;
                }
            }
            if (args.NewItems != null)
            {
                foreach (var item in args.NewItems)
                {
                    var notifier = item as INotifyPropertyChanged;
                    if (notifier != null)
                        notifier.PropertyChanged += handler;
                }
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A plain auto-property that is set and read without raising PropertyChanged.
        /// </summary>
        public bool PropertiesVisible { get; set; }

        public virtual bool CellEnabled
        {
            get { return false; }
        }
    }
}
