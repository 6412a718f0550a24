using System.Collections.Generic;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Control model for ComboBox
    /// </summary>
    public class ComboBoxExtraControlViewModel : ComboBoxBaseControl
    {
        private List<ComboBoxItemViewModel> comboBoxItems = new List<ComboBoxItemViewModel>();

        /// <summary>
        /// public property for the comboboxitems
        /// </summary>
        public List<ComboBoxItemViewModel> ComboBoxItems
        {
            get { return comboBoxItems; }
            set
            {
                comboBoxItems = value;
                OnPropertyChanged("ComboBoxItems");
            }
        }

        /// <summary>
        /// Constructor for ComboBoxExtraControlViewModel
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <param name="items"></param>
        /// <param name="enabled"></param>
        public ComboBoxExtraControlViewModel(int selectedItem, List<ComboBoxItemViewModel> items, bool enabled)
            : base(selectedItem, enabled)
        {
            comboBoxItems = items;
        }

        /// <summary>
        /// Constructor for clearing the combobox IntValue to "Select"
        /// </summary>
        /// <param name="enabled"></param>
        public ComboBoxExtraControlViewModel(bool enabled)
            : base(enabled)
        {
            List<ComboBoxItemViewModel> items = new List<ComboBoxItemViewModel>();
            // A single empty item, so the list is never empty. The selection starts at -1 from the
            // base constructor.
            items.Add(new ComboBoxItemViewModel("", ""));
            comboBoxItems = items;
        }

        /// <summary>
        /// Method to clear the previously selected items and set new combobox items.
        /// </summary>
        /// <param name="newItems"></param>
        /// <param name="selectedItem"></param>
        public void NewComboItems(List<ComboBoxItemViewModel> newItems, int selectedItem = -1)
        {
            // Clear empties the previous list object in place, including a list a caller passed to
            // the constructor.
            ComboBoxItems.Clear();
            ComboBoxItems = newItems;
            // The setter passes a new index on to the model, and IntValue then raises
            // PropertyChanged so the view shows it. With the default -1, only the view is updated.
            SelectedComboItem = selectedItem;
            IntValue = selectedItem;
        }
    }
}
