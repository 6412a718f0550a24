namespace BELROBEX.GuiRD
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// This class is the viewmodel for the rose tree element.
    /// </summary>
    public class TreeViewItemViewModel : BaseControl
    {
        // Fields
        private bool isenabled = true;
        private bool isexpanded;
        private bool isselected;
        private bool checkboxVisible;
        private EnumCheckBox checkboxChecked;
        /// <summary>
        /// Marks the next CheckboxChecked or IsEnabled change as made by code. Either setter clears
        /// the flag and skips updating the parent; IsEnabled also skips the children.
        /// </summary>
        private bool checkboxChangeByCode;
        private Brush background;
        private string itemName;
        private string itemExtraName;
        private string resultTooltip = "";
        private ImageBrush resultImage;
        private bool resultImageVisible;
        private bool error;

        #region Properties

        /// <summary>
        /// Gets the Child Elements.
        /// </summary>
        /// <value>
        /// List of TreeViewItemViewModel.
        /// </value>
        public ObservableCollection<TreeViewItemViewModel> Children
        {
            // Null only for the dummy child made by the protected constructor; the null checks
            // below cover that case.
            get;
            private set;
        }

        /// <summary>
        /// Gets the its tree view model.
        /// </summary>
        /// <value>
        /// The its tree view model.
        /// </value>
        public TreeViewControlViewModel ItsTreeViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the parent of the Element.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public TreeViewItemViewModel Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets background Brush.
        /// </summary>
        /// <value>
        /// The background.
        /// </value>
        public Brush Background
        {
            get
            {
                return this.background;
            }
            set
            {
                // Compared by reference, so assigning the same brush raises nothing.
                if (value != this.background)
                {
                    this.background = value;
                    this.OnPropertyChanged("Background");
                }
            }
        }

        /// <summary>
        /// Gets or sets the item name displayed in the rose tree.
        /// </summary>
        /// <value>
        /// The item name.
        /// </value>
        public virtual string ItemName
        {
            get
            {
                return this.itemName;
            }
            set
            {
                this.itemName = value;
                this.OnPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// Gets or sets an additional item name displayed in the rose tree.
        /// </summary>
        /// <value>The item name.</value>
        public virtual string ItemExtraName
        {
            get
            {
                return this.itemExtraName;
            }
            set
            {
                this.itemExtraName = value;
                this.OnPropertyChanged("ItemExtraName");
                // ExtraNameVisible is computed, so its change is raised here.
                this.OnPropertyChanged("ExtraNameVisible");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [name is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [name is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ExtraNameVisible
        {
            get
            {
                // Only an empty string hides the extra name; null counts as visible.
                return this.itemExtraName != string.Empty;
            }
        }

        /// <summary>
        /// Gets the element type.
        /// </summary>
        /// <value>
        /// The element type.
        /// </value>
        public virtual Type ElementType
        {
            get
            {
                // Multiple-select mode uses this to keep a Ctrl-click selection to one type.
                // Derived items override it.
                return typeof(string);
            }
        }

        /// <summary>
        /// Gets the element status.
        /// </summary>
        /// <value>
        /// The element status.
        /// </value>
        public virtual EnumLedStatus ElementStatus
        {
            get
            {
                return EnumLedStatus.Invisible;
            }
            // Assigned values are discarded.
            set
            {
            }
        }

        /// <summary>
        /// The image shown in the rose tree item, but not in button
        /// </summary>
        public ImageBrush Image
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the result image.
        /// </summary>
        /// <value>
        /// The result image.
        /// </value>
        public ImageBrush ResultImage
        {
            get
            {
                return this.resultImage;
            }
            set
            {
                this.resultImage = value;
                this.OnPropertyChanged("ResultImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [result image visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [result image visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ResultImageVisible
        {
            get
            {
                return this.resultImageVisible;
            }
            set
            {
                this.resultImageVisible = value;
                this.OnPropertyChanged("ResultImageVisible");
            }
        }

        /// <summary>
        /// Gets or sets the result tool tip.
        /// </summary>
        /// <value>
        /// The result tool tip.
        /// </value>
        public string ResultToolTip
        {
            get
            {
                return this.resultTooltip;
            }
            set
            {
                this.resultTooltip = value;
                this.OnPropertyChanged("ResultToolTip");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get
            {
                return isexpanded;
            }
            set
            {
                // Check if the children are lazy loaded.
                this.CheckDummyChildren();

                // CheckDummyChildren runs on every assignment, before the state changes, so the
                // dummy is replaced before expansion is reported. Only a real change reaches the
                // tree.
                if (value != this.isexpanded)
                {
                    this.isexpanded = value;
                    this.OnPropertyChanged("IsExpanded");
                    this.ItsTreeViewModel.TreeViewSelectionExpanded(this);
                }

                // Expand all predecessors
                if (this.isexpanded && this.Parent != null)
                {
                    // Expanding recurses up to the root; collapsing leaves parents and children
                    // untouched.
                    this.Parent.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return isselected;
            }
            set
            {
                if (value != this.isselected)
                {
                    // No change notification is raised, and the tree is told only when the item
                    // becomes selected, not when it is deselected.
                    this.isselected = value;

                    if (this.isselected)
                    {
                        // Update the rose tree
                        this.ItsTreeViewModel.TreeViewSelectionChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                return this.isenabled;
            }
            set
            {
                if (value != this.isenabled)
                {
                    this.isenabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }

                // Update this state only by user interaction: Update children and parent (if exists)
                if (checkboxChangeByCode)
                {
                    // A code-driven change stops here, so a parent updated by its child does not
                    // push its new value back down onto all its children.
                    checkboxChangeByCode = false;
                    return;
                }
                
                // Update children ...
                if (this.Children != null)
                {
                    // Each child's own setter then checks this item's state again, which changes
                    // it only if the result differs.
                    foreach (TreeViewItemViewModel item in Children)
                    {
                        item.IsEnabled = value;
                    }
                }

                // ...and update parent
                if (CheckboxVisible && Parent != null && Parent.Children != null)
                {
                    // With checkboxes shown, a parent stays enabled while at least one child is
                    // enabled, e.g. disabling the last enabled child disables the parent.
                    bool enabled = false;
                    foreach (TreeViewItemViewModel item in Parent.Children)
                    {
                        enabled = enabled || item.IsEnabled;
                    }
                    // Call only if change
                    if (Parent.IsEnabled != enabled)
                    {
                        Parent.checkboxChangeByCode = true;
                        Parent.IsEnabled = enabled;
                    }
                }
            }
        }
        #region Checkbox Properties

        /// <summary>
        /// Gets or sets a value indicating whether [checkbox visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [checkbox visible]; otherwise, <c>false</c>.
        /// </value>
        public bool CheckboxVisible
        {
            get
            {
                return checkboxVisible;
            }
            set
            {
                if (value != checkboxVisible)
                {
                    checkboxVisible = value;
                    this.OnPropertyChanged("CheckboxVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [checkbox change by code].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [checkbox change by code]; otherwise, <c>false</c>.
        /// </value>
        public bool CheckboxChangeByCode
        {
            get { return checkboxChangeByCode; }
            set
            {
                if (value != checkboxChangeByCode)
                {
                    checkboxChangeByCode = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the checkbox checked.
        /// </summary>
        /// <value>
        /// The checkbox checked.
        /// </value>
        public EnumCheckBox CheckboxChecked
        {
            get
            {
                return checkboxChecked;
            }
            set
            {
                // Do nothing, if checkboxes are not added to the rose tree
                if (!checkboxVisible)
                {
                    return;
                }

                if (value != checkboxChecked)
                {
                    // Only a real change notifies the view and updates the tree's checked list.
                    // Propagation below runs on every assignment.
                    checkboxChecked = value;
                    OnPropertyChanged("CheckboxChecked");
                    ItsTreeViewModel.TreeViewCheckboxChecked(this);
                }

                if (checkboxChangeByCode)
                {
                    checkboxChangeByCode = false;
                }
                else if (Parent != null)
                {
                    // Update state of parent
                    if (RecalculateParentCheckbox())
                    {
                        // Mixed siblings make the parent TreeState; otherwise it takes this value.
                        // For example, Checked and NotChecked siblings give TreeState, and two
                        // Checked give Checked. Only the direct parent is updated, because the
                        // flag stops it from recalculating its own parent. A parent that becomes
                        // Checked then re-checks its enabled children.
                        Parent.CheckboxChangeByCode = true;
                        Parent.CheckboxChecked = EnumCheckBox.TreeState;
                    }
                    else
                    {
                        Parent.CheckboxChangeByCode = true;
                        Parent.CheckboxChecked = CheckboxChecked;
                    }
                }

                // Change to unchecked recursive
                if (checkboxChecked.Equals(EnumCheckBox.NotChecked))
                {
                    if (Children != null)
                    {
                        // Dummy children are replaced first so the new state reaches the real
                        // children.
                        CheckDummyChildren();

                        foreach (TreeViewItemViewModel item in Children)
                        {
                            item.CheckboxChangeByCode = true;
                            item.CheckboxChecked = EnumCheckBox.NotChecked;
                        }
                    }
                }

                // Change to checked recursive
                if (checkboxChecked.Equals(EnumCheckBox.Checked))
                {
                    if (Children != null)
                    {
                        CheckDummyChildren();

                        foreach (TreeViewItemViewModel item in Children)
                        {
                            // Disabled childs not checked
                            if (!item.IsEnabled)
                            {
                                continue;
                            }

                            item.CheckboxChangeByCode = true;
                            item.CheckboxChecked = EnumCheckBox.Checked;
                        }
                    }
                }
            }
        }
        #endregion Checkbox Properties

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewItemViewModel"/> class.
        /// </summary>
        /// <param name="treeViewModel">The tree view model.</param>
        /// <param name="parentState">The parent state.</param>
        public TreeViewItemViewModel(TreeViewControlViewModel treeViewModel, TreeViewItemViewModel parentState)
        {
            this.ItsTreeViewModel = treeViewModel;
            this.Parent = parentState;
            this.Children = new ObservableCollection<TreeViewItemViewModel>();
            // Children is created first because the IsEnabled setter enumerates it.
            // CheckboxVisible is still false, so the parent is not recalculated.
            this.IsEnabled = treeViewModel.IsEnabled;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewItemViewModel"/> class. ONLY USED AS DUMMY CHILD
        /// </summary>
        protected TreeViewItemViewModel()
        {
            // Leaves both Children and ItsTreeViewModel null; only the null-guarded paths work on
            // such an item.
            this.Parent = null;
            this.ItsTreeViewModel = null;
        }

        /// <summary>
        /// Children the lazy loaded.
        /// </summary>
        private static readonly TreeViewItemViewModel dummyChild = new TreeViewItemViewModel();
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Refreshes the children.
        /// </summary>
        public void RefreshChildren()
        {
            // Public entry points for the protected virtual loaders.
            this.LoadChildren();
        }

        /// <summary>
        /// Checks the dummy child.
        /// </summary>
        public void CheckDummyChild()
        {
            this.CheckDummyChildren();
        }

        /// <summary>
        /// Checks the dummy children. Most viewmodels need to be lazily loaded, so they contain only a single dummy
        /// child to enable an opening node. When opening such a note this method must replace the dummy child with the
        /// real childs.
        /// </summary>
        /// <remarks>
        /// If you need a real child enumeration, use <see cref="LoadChildren"/>.
        /// </remarks>
        protected virtual void CheckDummyChildren()
        {
        }

        /// <summary>
        /// Recalculates the state of this parent.
        /// </summary>
        /// <returns></returns>
        public bool RecalculateParentCheckbox()
        {
            // Change the state of this parent to undetermined, if not all children are equally checked
            if (Parent.Children != null)
            {
                // The setter calls this only when Parent is set, and Parent must have at least one
                // child. Returns true when siblings differ, e.g. Checked, Checked, NotChecked.
                // This item's new value is already stored, so it counts.
                TreeViewItemViewModel first = Parent.Children[0];
                foreach (TreeViewItemViewModel item in Parent.Children)
                {
                    if (first.checkboxChecked != item.checkboxChecked)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the children. Most viewmodels need to be overridden in order to create the correct element for display.
        /// </summary>
        protected virtual void LoadChildren()
        {
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="child">The child.</param>
        public virtual void RemoveChild(object child)
        {
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="child">The child.</param>
        public virtual void AddChild(object child)
        {
        }

        /// <summary>
        /// Adds the result icon.
        /// </summary>
        /// <param name="tooltipContent">Content of the tooltip.</param>
        /// <param name="error">if set to <c>true</c> [error].</param>
        public virtual void AddResultIcon(string tooltipContent, bool error = true)
        {
            ImageBrush image = new ImageBrush();
            // The flag decides both the icon and what IsResultIconError reports while the icon is
            // shown.
            this.error = error;

            if (error)
            {
                image.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/GUIResources;Component/Icons/attention.png"));
            }
            else
            {
                image.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/GUIResources;Component/Icons/warning.png"));
            }

            ResultImage = image;
            ResultImageVisible = true;
            ResultToolTip = tooltipContent;
        }

        /// <summary>
        /// Removes the result icon.
        /// </summary>
        public virtual void RemoveResultIcon()
        {
            ResultImage = null;
            ResultImageVisible = false;
            ResultToolTip = "";
        }

        /// <summary>
        /// Determines whether [is result icon error].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is result icon error]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsResultIconError()
        {
            // With no icon shown, neither error nor warning is reported.
            if (!ResultImageVisible)
            {
                return false;
            }

            return error;
        }

        /// <summary>
        /// Determines whether [is result icon warning].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is result icon warning]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsResultIconWarning()
        {
            if (!ResultImageVisible)
            {
                return false;
            }

            return !error;
        }
        #endregion Methods
    }
}
