/*
 * Pairs an integer with the text shown for it in a combo box, and falls back to a formatted number
 * when no text is given.
 */
using System.Diagnostics;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("{IntValue} = {DisplayValue}")]
    public class IntComboItem
    {
        public int IntValue { get; set; }
        public string DisplayValue { get; set; }

        public IntComboItem(int intValue, string displayValue = null)
        {
            IntValue = intValue;
            if (string.IsNullOrEmpty(displayValue))
            {
                // "N0" uses the current culture with no decimals; under a culture that groups with
                // commas, 12345 becomes "12,345". An empty string counts as no text.
                DisplayValue = string.Format("{0:N0}", intValue);
            }
            else
            {
                DisplayValue = displayValue;
            }
        }
    }
}
