using System.Collections.ObjectModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// Stores data related to a content NavBar group.
    public class AContentNavBarGroup : ANavBarGroup
    {
        /// Gets or sets the header of the group.
        public string Header
        {
            get;
            set;
        }

        /// Gets or sets the NavBar item stored in this group.
        public ObservableCollection<ContentControlViewModel> Items
        {
            get;
            set;
        }

        /// <summary>
        /// Header has no change notification, so later assignments do not refresh bindings.
        /// </summary>
        public AContentNavBarGroup(string navBarHeader)
        {
            Header = navBarHeader;
            Items = new ObservableCollection<ContentControlViewModel>();
        }
    }
}
