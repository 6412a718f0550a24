namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Base for ComboBox
    /// </summary>
    public abstract class ComboBoxBaseControl : BaseContentControl
    {
        private int selectedComboItem;

        /// <summary>
        /// Public property for the SelectedComboItem will also fire an event that will update the model when the SelectedComboItem has changed
        /// </summary>
        public int SelectedComboItem
        {
            get { return selectedComboItem; }
            set
            {
                // -1 is the WPF SelectedIndex for no selection. It and unchanged values are
                // ignored, so clearing the view never reaches the model. This path raises
                // OnRequestChange but no PropertyChanged.
                if (selectedComboItem != value && value != -1)
                {
                    selectedComboItem = value;
                    OnRequestChange();
                }
            }
        }

        /// <summary>
        /// Public override for the integer value of the model.
        /// </summary>
        public override int IntValue
        {
            get { return SelectedComboItem; }
            set
            {
                // Model-to-view path: writes the field directly, accepts -1, and raises only
                // PropertyChanged for SelectedComboItem, never OnRequestChange.
                selectedComboItem = value;
                OnPropertyChanged("SelectedComboItem");
            }
        }

        /// <summary>
        /// Public override property for the selectedComboItem
        /// </summary>
        public override string StringValue
        {
            get { return selectedComboItem.ToString(); }
        }

        /// <summary>
        /// constructor for a ComboBox class this will also give clarity which Item has been selected.
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <param name="enabled"></param>
        protected ComboBoxBaseControl(int selectedItem, bool enabled)
            : base(enabled)
        {
            selectedComboItem = selectedItem;
        }

        protected ComboBoxBaseControl(bool enabled)
            : base(enabled)
        {
            // Starts with no selection.
            selectedComboItem = -1;
        }

        /// <summary>
        /// Public override for the ClearContent, Will Clear the ComboBox
        /// </summary>
        public override void ClearContent()
        {
            // Selects the first item (index 0), not no selection.
            IntValue = 0;
        }

        /// <summary>
        /// Method to set the ComboBox IntValue to NoSelection (-1)
        /// </summary>
        public void NoSelection()
        {
            IntValue = -1;
        }
    }
}
