using System;

namespace BELROBEX.GuiRD
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Input;

    using DevExpress.Xpf.Core;

    /// <summary>
    /// Viewmodel containing all models of the rose tree controls.
    /// </summary>
    public abstract class TreeViewControlViewModel : BaseControl
    {
        #region Variables

        /// <summary>
        /// Holds the items selected in multiple-select mode. The single-select choice is kept
        /// separately in selectedItem.
        /// </summary>
        private readonly List<TreeViewItemViewModel> selectedItems;

        /// <summary>
        /// Element type of the current multi-selection. It is updated only when Ctrl is held and an
        /// item of a different type is clicked.
        /// </summary>
        private Type selectedItemsType;

        private TreeViewItemViewModel selectedItem;

        /// <summary>
        /// These initializers are overwritten in the constructor from application resources.
        /// </summary>
        private readonly Brush selectedBrush = Brushes.Red;
        private readonly Brush deselectedBrush = Brushes.Green;
        private bool isEnabled;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets the tree view elements.
        /// </summary>
        /// <value>
        /// The tree view elements.
        /// </value>
        public ObservableCollection<TreeViewItemViewModel> TreeViewElements
        {
            get; 
            private set;
        }

        /// <summary>
        /// Gets or sets the item menu.
        /// </summary>
        /// <value>
        /// The item menu.
        /// </value>
        public MenuViewModel ItsMenu
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets the context commands.
        /// </summary>
        /// <value>
        /// The context commands.
        /// </value>
        public ObservableCollection<CommandViewModel> ContextCommands
        {
            // ItsMenu is null after construction. A derived class must assign it before this
            // property is read, or before TreeViewSelectionChanged runs on an empty tree.
            get
            {
                return ItsMenu.MenuCommands;
            }
        }

        /// <summary>
        /// Gets the list of all checked items.
        /// </summary>
        /// <value>
        /// Return checkedItems.
        /// </value>
        public List<TreeViewItemViewModel> CheckedTreeViewItemList
        {
            get; 
            private set;
        }

        /// <summary>
        /// Gets the checkbox visibility.
        /// </summary>
        /// <value>
        /// The checkbox visibility.
        /// </value>
        public bool CheckboxVisibility
        {
            get; 
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            // Raises no change notification and sets only the top-level items; each item passes
            // the value on to its own children.
            set
            {
                isEnabled = value;
                foreach (TreeViewItemViewModel viewModel in TreeViewElements)
                {
                    viewModel.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Sets a value indicating whether [expand all].
        /// </summary>
        /// <value>
        /// <c>true</c> if [expand all]; otherwise, <c>false</c>.
        /// </value>
        public bool ExpandAll
        {
            // Write-only. Applies to top-level items only. Expanding any item also expands its
            // parents, but deeper levels keep their state.
            set
            {
                foreach (TreeViewItemViewModel viewModel in TreeViewElements)
                {
                    viewModel.IsExpanded = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [at least one item is selected].
        /// </summary>
        /// <value>
        /// <c>true</c> if [at least one item is selected]; otherwise, <c>false</c>.
        /// </value>
        public bool MinOneSelected
        {
            get
            {
                // Counts checked items, not selected ones, and raises no change notification.
                return this.CheckedTreeViewItemList.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets the led visibility.
        /// </summary>
        /// <value>
        /// The led visibility.
        /// </value>
        public EnumLedVisibility LedVisible
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [multiple select enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [multiple select enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool MultipleSelectEnabled
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewControlViewModel"/> class.
        /// </summary>
        protected TreeViewControlViewModel()
        {
            // TreeViewElements must exist before IsEnabled is set, because its setter enumerates
            // it.
            this.TreeViewElements = new ObservableCollection<TreeViewItemViewModel>();
            this.ItsMenu = null;
            this.CheckedTreeViewItemList = new List<TreeViewItemViewModel>();
            this.selectedItems = new List<TreeViewItemViewModel>();
            this.CheckboxVisibility = false;
            this.LedVisible = EnumLedVisibility.None;
            this.MultipleSelectEnabled = false;
            this.IsEnabled = true;

            selectedBrush = (Brush)Application.Current.TryFindResource("ItemBackgroundSelected");
            deselectedBrush = (Brush)Application.Current.TryFindResource("ItemBackgroundDeselected");
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Showes the checkbox.
        /// </summary>
        /// <param name="visibility">True for visible</param>
        public void SetCheckboxVisibility(bool visibility)
        {
            // Set visibility for all elements (e.g. if child element only is checked)
            CheckboxVisibility = visibility;
            foreach (TreeViewItemViewModel viewModel in TreeViewElements)
            {
                viewModel.CheckboxVisible = visibility;
            }
        }

        /// <summary>
        /// Method called when selction is active. Used by single selction categories.
        /// </summary>
        /// <param name="active">True if active.</param>
        public virtual void TreeViewSelectionActive(bool active)
        {
            // Only single-select mode recolors on focus change; multi-selection backgrounds stay
            // as they are.
            if (MultipleSelectEnabled == false && selectedItem != null)
            {
                selectedItem.Background = active ? selectedBrush : deselectedBrush;
            }
        }


        /// <summary>
        /// Used to update context menu commands or to update rose tree categories.
        /// Called by MVVM property selectionChange. Virtual cause it's overloaded in the derivering classes.
        /// </summary>
        public virtual void TreeViewSelectionChanged()
        {
            // Only the selection list is cleared; backgrounds of previously selected items are not
            // reset here.
            if (TreeViewElements.Count == 0)
            {
                ItsMenu.MenuCommands.Clear();
            }

            this.selectedItems.Clear();
        }

        /// <summary>
        /// Used to update context menu commands or to update rose tree contents.
        /// Called by MVVM property selectionChange. Virtual cause it's overloaded in the derivering classes.
        /// </summary>
        /// <param name="item">The selected item</param>
        public virtual void TreeViewSelectionChanged(TreeViewItemViewModel item)
        {
        }

        /// <summary>
        /// Updates the Tree when item is expanded. Used f.e. for lazy loading
        /// </summary>
        /// <param name="item">The selected item</param>
        public virtual void TreeViewSelectionExpanded(TreeViewItemViewModel item)
        {
        }

        public virtual void UpdateCommands(TreeViewItemViewModel item)
        {
        }

        /// <summary>
        /// Unchecks all checkboxes; Call it only, when you have no chance to loop through all checkbox items in TreeView as the child elements have dummies. Otherwise use CheckedTreeViewItemList.
        /// </summary>
        public void TreeViewCheckboxClearAll()
        {
            // Each item's CheckboxChecked setter ignores changes while checkboxes are hidden, so
            // there is nothing to clear. Setting a top-level item to NotChecked cascades to its
            // children.
            if (!CheckboxVisibility)
            {
                return;
            }

            foreach (TreeViewItemViewModel viewModel in TreeViewElements)
            {
                viewModel.CheckboxChecked = EnumCheckBox.NotChecked;
            }
        }

        /// <summary>
        /// Updates the list, if the checkbox is checked
        /// </summary>
        /// <param name="item">The TreeViewItem of the checkbox</param>
        public virtual void TreeViewCheckboxChecked(TreeViewItemViewModel item)
        {
            // Checked
            if (!CheckedTreeViewItemList.Contains(item) && item.CheckboxChecked == EnumCheckBox.Checked)
            {
                CheckedTreeViewItemList.Add(item);
            }
            // Unchecked
            else if (CheckedTreeViewItemList.Contains(item) && item.CheckboxChecked == EnumCheckBox.NotChecked)
            {
                CheckedTreeViewItemList.Remove(item);
            }

            // TreeState neither adds nor removes an item. CheckedChanged is raised on every call,
            // even when the list did not change.
            this.OnCheckedChanged(item);
        }

        /// <summary>
        /// Updates all children and children of expanded children
        /// </summary>
        public void UpdateTreeViewControl()
        {
            // Update first generation...
            foreach (TreeViewItemViewModel viewModel in TreeViewElements)
            {
                // Only the top level and the expanded items of the second level are reloaded;
                // deeper expanded items are not. The inner loop reads Children after the reload.
                viewModel.RefreshChildren();
                // ...and second generation
                foreach (TreeViewItemViewModel viewModelChild in viewModel.Children)
                {
                    if (viewModelChild.IsExpanded)
                    {
                        viewModelChild.RefreshChildren();
                    }
                }
            }
        }

        #region Selection Methods

        /// <summary>
        /// Deselects the specified element.
        /// </summary>
        /// <param name="elementViewModel">The element.</param>
        private void Deselect(TreeViewItemViewModel elementViewModel)
        {
            // Reset brush and remove it from selected items
            elementViewModel.Background = Brushes.Transparent;
            // A deselected item goes back to Transparent, not to deselectedBrush.
            this.selectedItems.Remove(elementViewModel);
        }

        /// <summary>
        /// Switch the selection state (deselect if it is not selected and vice versa).
        /// </summary>
        /// <param name="elementViewModel">The specified element.</param>
        private void ChangeSelectedState(TreeViewItemViewModel elementViewModel)
        {
            try
            {
                // Toggles: clicking a selected item again removes it from the selection.
                if (!this.selectedItems.Contains(elementViewModel))
                {
                    elementViewModel.Background = selectedBrush;
                    this.selectedItems.Add(elementViewModel);
                }
                else
                {
                    this.Deselect(elementViewModel);
                }
            }
            catch (ResourceReferenceKeyNotFoundException ex)
            {
                // For running in designer mode, e.g. when developing the GUI
                DXMessageBox.Show(Application.Current.MainWindow, ex.Message);
            }
        }

        /// <summary>
        /// Sets changes the selected item, depending on the single/multiple select functionality.
        /// </summary>
        /// <param name="elementViewModel"></param>
        protected void SingleMultipleSelect(TreeViewItemViewModel elementViewModel)
        {
            if (elementViewModel == null)
            {
                return;
            }

            // Only elements of the same type can be marked when single selection mode is active.
            if (!this.MultipleSelectEnabled)
            {
                // Only change selection when necessary
                if (selectedItem == null || !selectedItem.Equals(elementViewModel))
                {
                    // Clicking the current item again changes nothing. Otherwise the old item is
                    // cleared before the new one gets selectedBrush.
                    if (this.selectedItem != null)
                    {
                        // deselect
                        this.selectedItem.Background = Brushes.Transparent;
                        this.selectedItem = null;
                    }

                    // select
                    elementViewModel.Background = selectedBrush;
                    this.selectedItem = elementViewModel;
                }

                return;
            }

            // if control key is pressed, deselect all elements whose type is different from the element's type
            if (CtrlPressed && this.selectedItemsType != elementViewModel.ElementType)
            {
                // A Ctrl-click on a different element type starts a new selection of that type.
                // Without Ctrl, the clicked item is toggled and other selections stay, whatever
                // their type.
                this.selectedItemsType = elementViewModel.ElementType;

                // Copied first because Deselect removes from selectedItems, and changing a List
                // while enumerating it throws InvalidOperationException.
                List<TreeViewItemViewModel> toBeDeselected = new List<TreeViewItemViewModel>();
                foreach (TreeViewItemViewModel item in this.selectedItems)
                {
                    toBeDeselected.Add(item);
                }

                foreach (TreeViewItemViewModel item in toBeDeselected)
                {
                    this.Deselect(item);
                }
            }

            // change selection state
            this.ChangeSelectedState(elementViewModel);
        }

        /// <summary>
        /// Gets a value indicating whether [control pressed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [control pressed]; otherwise, <c>false</c>.
        /// </value>
        private static bool CtrlPressed
        {
            get
            {
                // Only the left Ctrl key counts.
                return Keyboard.IsKeyDown(Key.LeftCtrl);
            }
        }
        #endregion Selection Methods

        /// <summary>
        /// Notifies attached object that check state has changed.
        /// </summary>
        private void OnCheckedChanged(TreeViewItemViewModel item)
        {
            if (this.CheckedChanged != null)
            {
                // The sender is the item whose check state changed.
                this.CheckedChanged(item, EventArgs.Empty);
            }
        }
        #endregion Methods

        #region Events

        /// <summary>
        /// Notifies attached object that check state has changed.
        /// </summary>
        public event EventHandler CheckedChanged;
        #endregion Events
    }
}
