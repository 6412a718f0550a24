using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// This class provide bindings for a list view control.
    /// </summary>
    public class ListViewControlViewModel : BaseControl
    {
        #region Variables

        /// <summary>
        /// ListViewItemViewModel adds itself to this collection in its constructor, so items should
        /// not be added again here.
        /// </summary>
        private ObservableCollection<ListViewItemViewModel> listViewElements = new ObservableCollection<ListViewItemViewModel>();

        // internal List to get list of names of checked elements
        private List<ListViewItemViewModel> checkedListViewItemList = new List<ListViewItemViewModel>();

        private bool multipleSelect;
        private bool listViewEnabled = true;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets the list view elements.
        /// </summary>
        /// <value>
        /// The list view elements.
        /// </value>
        public ObservableCollection<ListViewItemViewModel> ListViewElements
        {
            get { return listViewElements; }
        }

        /// <summary>
        /// Gets the checked list view items list.
        /// </summary>
        /// <value>
        /// The checked list view items list.
        /// </value>
        public List<ListViewItemViewModel> CheckedListViewItemList
        {
            get
            {
                return checkedListViewItemList;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [list view enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [list view enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ListViewEnabled
        {
            get { return listViewEnabled; }
            set
            {
                if (value != listViewEnabled)
                {
                    listViewEnabled = value;
                    OnPropertyChanged("ListViewEnabled");
                }
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when [checked].
        /// </summary>
        public event EventHandler Checked;

        /// <summary>
        /// Occurs when [un checked].
        /// </summary>
        public event EventHandler UnChecked;
        #endregion Events

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewControlViewModel"/> class.
        /// </summary>
        /// <param name="multipleSelect">if set to <c>true</c> [multiple select].</param>
        public ListViewControlViewModel(bool multipleSelect)
        {
            this.multipleSelect = multipleSelect;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Clears the list view control.
        /// </summary>
        public void ClearListViewControl()
        {
            // Clears both lists without raising UnChecked and without resetting the items'
            // IsSelected.
            listViewElements.Clear();
            checkedListViewItemList.Clear();
        }

        /// <summary>
        /// Unchecks the list view control.
        /// </summary>
        public void UncheckListViewControl()
        {
            // CheckboxChangeByCodeList is set first so the item skips its call back into
            // UpdateListViewChecks, which would otherwise modify this list during the loop. No
            // UnChecked events are raised here.
            foreach (ListViewItemViewModel item in checkedListViewItemList)
            {
                item.CheckboxChangeByCodeList = true;
                item.IsSelected = false;
            }
            checkedListViewItemList.Clear();
        }

        /// <summary>
        /// Updates the list view checks.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        public void UpdateListViewChecks(ListViewItemViewModel item, bool isChecked)
        {
            // Called by an item when its IsSelected changes without the code flag. In
            // multiple-select mode a duplicate check is ignored and raises no event.
            if (isChecked)
            {
                if (multipleSelect)
                {
                    if (!checkedListViewItemList.Contains(item))
                    {
                        checkedListViewItemList.Add(item);
                        OnChecked(item);
                    }
                }
                else
                {
                    // Single-select: every previously checked item gets UnChecked and is
                    // deselected by code, so its setter does not re-enter this method while the
                    // list is being enumerated.
                    foreach (ListViewItemViewModel listItem in checkedListViewItemList)
                    {
                        OnUnChecked(listItem);
                        listItem.CheckboxChangeByCodeList = true;
                        listItem.IsSelected = false;
                    }
                    checkedListViewItemList.Clear();
                    // Checked is raised before the item is added, so handlers see an empty list
                    // here, unlike in multiple-select mode.
                    OnChecked(item);
                    checkedListViewItemList.Add(item);
                }
            }
            else
            {
                // Unchecking an item that is not in the list raises nothing.
                if (checkedListViewItemList.Contains(item))
                {
                    checkedListViewItemList.Remove(item);
                    OnUnChecked(item);
                }
            }
        }

        /// <summary>
        /// Called when [checked].
        /// </summary>
        /// <param name="item">The item.</param>
        private void OnChecked(ListViewItemViewModel item)
        {
            // The sender is the item, not this list view.
            if (Checked != null)
            {
                Checked(item, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [un checked].
        /// </summary>
        /// <param name="item">The item.</param>
        private void OnUnChecked(ListViewItemViewModel item)
        {
            if (UnChecked != null)
            {
                UnChecked(item, EventArgs.Empty);
            }
        }
        #endregion Methods
    }
}
