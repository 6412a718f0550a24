namespace BELROBEX.GuiRD
{
    /// <summary>
    /// This class provide bindings for a list view control item.
    /// </summary>
    public class ListViewItemViewModel : BaseControl
    {
        #region Properties
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName
        {
            // This and the other text setters raise a change even when the value is the same.
            get { return displayName; }
            set
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Gets or sets the extra content.
        /// </summary>
        /// <value>
        /// The extra content.
        /// </value>
        public string ExtraContent
        {
            get { return extraContent; }
            set
            {
                extraContent = value;
                OnPropertyChanged("ExtraContent");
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
                // Only a real change does anything. A code-driven change consumes the
                // CheckboxChangeByCodeList flag and skips the owner; any other change is reported
                // to the owner.
                if (value != isselected)
                {
                    isselected = value;
                    OnPropertyChanged("IsSelected");

                    if (checkboxChangeByCode)
                    {
                        checkboxChangeByCode = false;
                    }
                    else
                    {
                        ListViewSelectionChange(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance [list item enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance [list item enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ListItemEnabled
        {
            get
            {
                return isenabled;
            }
            set
            {
                isenabled = value;
                OnPropertyChanged("ListItemEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the list item remark.
        /// </summary>
        /// <value>
        /// The list item remark.
        /// </value>
        public string ListItemRemark
        {
            get { return remark; }
            set
            {
                remark = value;
                OnPropertyChanged("ListItemRemark");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [checkbox change by code list].
        /// </summary>
        /// <value>
        /// <c>true</c> if [checkbox change by code list]; otherwise, <c>false</c>.
        /// </value>
        public bool CheckboxChangeByCodeList
        {
            get { return checkboxChangeByCode; }
            // Set to true immediately before changing IsSelected from code. The flag is cleared by
            // the next actual IsSelected change, not by this setter.
            set
            {
                if (value != checkboxChangeByCode)
                {
                    checkboxChangeByCode = value;
                }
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
            // Always Init unless a derived class overrides it.
            get
            {
                return EnumLedStatus.Init;
            }
        }

        // Fields
        private string displayName;
        private string extraContent;
        private bool isenabled = true;
        private bool isselected;
        private string remark = "";
        /// <summary>
        /// Receives every IsSelected change that was not made by code.
        /// </summary>
        private ListViewControlViewModel owner;
        private bool checkboxChangeByCode;
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemViewModel"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ListViewItemViewModel(ListViewControlViewModel owner)
        {
            // Registers itself with the owner on creation, so owner must not be null and each new
            // item appears in the list at once.
            this.owner = owner;
            this.owner.ListViewElements.Add(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemViewModel"/> class.
        /// </summary>
        /// <param name="displayName">Display name</param>
        /// <param name="owner">The owner.</param>
        public ListViewItemViewModel(string displayName, ListViewControlViewModel owner)
            : this(owner)
        {
            DisplayName = displayName;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Lists the view selection change.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        private void ListViewSelectionChange(ListViewItemViewModel item, bool isChecked)
        {
            owner.UpdateListViewChecks(item, isChecked);
        }
        #endregion Methods
    }
}
