using System;
using System.Globalization;
using System.Windows.Data;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Shows a tree item's check state (TreeViewItemViewModel.CheckboxChecked) in a three-state check box and hands the
    /// user's click back: Checked is ticked, NotChecked empty, TreeState (some children ticked) undetermined. Not in the
    /// sources; written for the views that show a tree with check boxes.
    /// </summary>
    public class EnumCheckBoxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is EnumCheckBox))
            {
                return false;
            }

            switch ((EnumCheckBox)value)
            {
                case EnumCheckBox.Checked:
                    return true;
                case EnumCheckBox.TreeState:
                    return null;
                default:
                    return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The user ticks or clears a box; TreeState is only set from the children.
            return value as bool? == true ? EnumCheckBox.Checked : EnumCheckBox.NotChecked;
        }
    }
}
