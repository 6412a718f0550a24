namespace BELROBEX.GuiRD
{
    /// <summary>
    /// ComboBoxItemViewModel for the ComboBox
    /// </summary>
    public class ComboBoxItemViewModel : BaseControl
    {
        private string itemName;
        private string itemExtraName;

        /// <summary>
        /// public property for the ItemName:
        /// -Property will fire OnPropertychanged
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                itemName = value;
                OnPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// public property for the ItemExtraName:
        /// -Property will fire OnPropertychanged
        /// </summary>
        public string ItemExtraName
        {
            get { return itemExtraName; }
            set
            {
                itemExtraName = value;
                OnPropertyChanged("ItemExtraName");
            }
        }

        /// <summary>
        /// Constructor for ComboBoxItemViewModel:
        /// -assign the class properties with the content from the constructor parameters!
        /// </summary>
        /// <param name="item"></param>
        /// <param name="extraitem"></param>
        public ComboBoxItemViewModel(string item, string extraitem)
        {
            // The fields are written directly, so construction raises no PropertyChanged. Later
            // changes through ItemName and ItemExtraName notify the view.
            itemName = item;
            itemExtraName = extraitem;
        }
    }
}
