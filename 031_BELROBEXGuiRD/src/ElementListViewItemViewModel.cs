using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Is used to describe an ElementListViewItem, with an ElementListView you can check more then one box
    /// </summary>
    public class ElementListViewItemViewModel : ListViewItemViewModel
    {
        private IElement element = null;

        /// <summary>
        /// Property for element
        /// </summary>
        public IElement Element
        {
            get
            {
                return element;
            }
            set
            {
                element = value;
            }
        }

        /// <summary>
        /// Property for ElementLedStatus
        /// </summary>
        public override EnumLedStatus ElementStatus
        {
            get
            {
                // Only physical entities show a status LED; any other address type reports
                // Invisible. Element must be non-null here.
                if (element.ElementAddress.AddressType == AddressType.NodeAddress)
                {
                    return element.ElementStatus;
                }
                else
                    return EnumLedStatus.Invisible;
            }
        }

        /// <summary>
        /// Constructor for ElementListViewItem, this class needs an IElement and a ListViewControl
        /// </summary>
        /// <param name="element"></param>
        /// <param name="owner"></param>
        public ElementListViewItemViewModel(IElement element, ListViewControlViewModel owner)
            : base(element.ElementAddressName, owner)
        {
            // element must be non-null: its ElementAddressName is read for the item text before it
            // is stored. The Element setter does not change that text.
            this.element = element;
        }
    }
}
