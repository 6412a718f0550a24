using System.Collections.ObjectModel;
using System.Diagnostics;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// Stores data related to a property NavBar group.
    [DebuggerDisplay("({PropertyGroup.GroupId}) {Header}")]
    public class APropertyNavBarGroup : ANavBarGroup
    {
        /// Gets the PropertyGroup this APropertyNavBarGroup represents.
        public PropertyGroup PropertyGroup
        {
            get;
            private set;
        }

        /// Gets or sets the header of the group.
        public string Header
        {
            get { return PropertyGroup.GroupName; }
            set
            {
                PropertyGroup.GroupName = value;
                OnPropertyChanged("Header");
            }
        }

        /// Gets or sets whether the group should be visible (is not greyed out) or hidden.
        public bool IsGroupVisible
        {
            get { return PropertyGroup.Visible; }
            set
            {
                PropertyGroup.Visible = value;
                OnPropertyChanged("IsGroupVisible");
            }
        }

        /// Gets or sets whether the group should be expanded.
        public bool IsExpanded
        {
            get { return PropertyGroup.Expanded; }
            set
            {
                PropertyGroup.Expanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        /// Gets or sets the NavBar item stored in this group.
        public ObservableCollection<PropertyControlViewModel> Items
        {
            get;
            set;
        }

        /// <summary>
        /// groupDef must not be null, because every property below dereferences it.
        /// </summary>
        public APropertyNavBarGroup(PropertyGroup groupDef)
        {
            PropertyGroup = groupDef;
            Items = new ObservableCollection<PropertyControlViewModel>();
        }
    }
}
