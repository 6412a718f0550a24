/*
 * Abstract base for grid row tags. A row's identity is its Id together with its ParentId, and
 * Equals and GetHashCode use only these two values. The class also holds notifying properties for
 * highlighting, the checked icon, the row icon and the selection check box. RowChecked and the
 * SetIcon/ResetIcon methods update an icon and its sort string together, so a column sorted by
 * that string follows the icon.
 */
using BELROBEX.GuiRD;
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace BELROBEX.EvveLia
{
    public abstract class RowTag : BaseControl
    {
        private string id;
        private string parentId;
        private bool rowHighlighted;
        /// <summary>
        /// Stays "unchecked" until RowChecked is first called; RowChecked uses translated texts
        /// instead.
        /// </summary>
        private string checkedIconSortString = "unchecked";

        /// <summary>
        /// このRowTagのID、通常は接続されているDGElementのID
        /// </summary>
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// 親RowTagのID、通常は接続されてあるDGElementがGroupの場合にそのGroupの下に表示される他のDGElementのID
        /// </summary>
        public string ParentId
        {
            get { return parentId; }
            set
            {
                parentId = value;
                OnPropertyChanged("ParentId");
            }
        }

        public bool RowHighlighted
        { 
            get { return rowHighlighted; }
            set
            {
                rowHighlighted = value;
                OnPropertyChanged("RowHighlighted");
            }
        }

        public string CheckedIconSortString
        {
            get
            {
                return checkedIconSortString;
            }
            private set
            {
                checkedIconSortString = value;
                OnPropertyChanged("CheckedIconSortString"); 
            }
        }

        private BitmapImage rowCheckedIcon;
        public BitmapImage RowCheckedIcon
        {
            get
            {
                return rowCheckedIcon;
            }
            private set
            {
                rowCheckedIcon = value;
                OnPropertyChanged("RowCheckedIcon");
            }
        }

        /// <summary>
        /// A plain property that raises no notification; RowChecked sets it.
        /// </summary>
        public bool RowIsChecked { get; set; }

        private bool rowIconIsSet;
        public bool RowIconIsSet
        {
            get { return rowIconIsSet; }
            set
            {
                rowIconIsSet = value;
                OnPropertyChanged("RowIconIsSet");
            }
        }
        
        private string iconSortString;
        public string IconSortString
        {
            get
            {
                return iconSortString;
                
            }
            set
            {
                // Raises no notification when the value is unchanged.
                if (iconSortString == value)
                {
                    return;
                }
                iconSortString = value;
                OnPropertyChanged("IconSortString");
            }
        }

        private BitmapImage rowIcon;
        public BitmapImage RowIcon
        {
            get { return rowIcon; }
            set
            {
                rowIcon = value;
                OnPropertyChanged("RowIcon");
            }
        }

        private string testString;

        private bool? elementSelected;
        /// <summary>
        /// Nullable. The constructors that take an id start it at false; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public virtual bool? ElementSelected
        {
            get { return elementSelected; }
            set
            {
                elementSelected = value;
                OnPropertyChanged("ElementSelected");
            }
        }

        public ICommand SelectCommand { get; set; }

        private bool elementSelectedEnable;
        public bool ElementSelectedEnable
        {
            get { return elementSelectedEnable; }
            set
            {
                elementSelectedEnable = value;
                OnPropertyChanged("ElementSelectedEnable");
            }
        }

        public bool ElementSelectedVisible { get; set; }

        public bool ElementSelectedThreestate { get; set; }

        /// <summary>
        /// Sets only the ids and the sort string. ElementSelected stays null, and
        /// ElementSelectedEnable and ElementSelectedVisible stay false, unlike the id constructors.
        /// </summary>
        public RowTag()
        {
            this.Id = string.Empty;
            this.ParentId = string.Empty;
            IconSortString = string.Empty;
        }

        /// <summary>
        /// Runs RowTag(id) first, which sets ParentId to empty; the value given here then replaces
        /// it.
        /// </summary>
        public RowTag(string id, string parentId)
            : this(id)
        {
            this.ParentId = parentId;
        }

        public RowTag(string id)
        {
            this.Id = id;
            this.ParentId = string.Empty;
            ElementSelected = false;
            ElementSelectedEnable = true;
            ElementSelectedVisible = true;
            ElementSelectedThreestate = false;
            IconSortString = string.Empty;
        }

        public override bool Equals(object obj)
        {
            RowTag row = obj as RowTag;
            if (row == null) return false;
            // Calls Equals on this Id and ParentId, so both must be non-null. The same Id under
            // two different parents makes two distinct rows.
            return this.Id.Equals(row.Id) && this.ParentId.Equals(row.ParentId);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, because equal tags have the same Id and ParentId and
            // therefore the same sum.
            return this.Id.GetHashCode() + this.ParentId.GetHashCode();
        }

        /// <summary>
        /// A given sortString replaces the translated default for both states; when the row is
        /// unchecked, the icon is removed.
        /// </summary>
        public void RowChecked(bool rowChecked, string sortString = null)
        {
            RowIsChecked = rowChecked;
            if (rowChecked)
            {
                RowCheckedIcon = MyIcons.CheckedIcon();
                CheckedIconSortString = sortString ??GuiTranslation.Translate("RowChecked");
            }
            else
            {
                RowCheckedIcon = null;
                CheckedIconSortString = sortString ?? GuiTranslation.Translate("RowUnChecked");
            }
        }

        public void SetIcon(BitmapImage icon, string sortString)
        {
            RowIcon = icon;
            IconSortString = sortString;
            // Passing a null icon clears the RowIconIsSet flag.
            RowIconIsSet = icon != null;
        }

        public void ResetIcon(string sortString)
        {
            RowIcon = null;
            RowIconIsSet = false;
            IconSortString = sortString;
        }
        
        /// <summary>
        /// Tracks only the parameterless SetIcon/ResetIcon pair. That pair changes only
        /// IconSortString, not RowIcon or RowIconIsSet.
        /// </summary>
        private bool iconSet = false;
        public void SetIcon(bool star = true)
        {
            // The first call wins. After SetIcon(true), a call to SetIcon(false) has no effect
            // until ResetIcon() runs.
            if (!iconSet )
            {
                if (star)
                {
                    IconSortString = MyIcons.ToGraphString();
                }
                else
                {
                    IconSortString = MyIcons.FollowGraphString();
                }
                iconSet = true;
            }
        }
        public void ResetIcon()
        {
            // Clears the sort string only if SetIcon(bool) set it, so a sort string set through
            // SetIcon(icon, sortString) is left alone.
            if (iconSet)
            {
                IconSortString = "";
                iconSet = false;
            }
        }
    }
}
