using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// A number box whose up and down buttons step through the free values (the free instance ids of
    /// the STP wizard, the free VLAN ids of the virtual LAN wizard). With validation on, a value that
    /// is not among the free values is refused.
    /// </summary>
    public class NumericCounterControlViewModel : NumericSpinBase
    {
        /// <summary>
        /// The free values in ascending order; empty when the caller gives none.
        /// </summary>
        public List<int> AvailableValues { get; private set; }

        public NumericCounterControlViewModel(int value, List<int> availableValues = null, bool doValidation = false)
        {
            AvailableValues = (availableValues ?? new List<int>()).OrderBy(v => v).ToList();
            DoValidation = doValidation;
            IntTextValue = value;
        }

        /// <summary>
        /// The next free value above the current one.
        /// </summary>
        public override void IncreaseCounter()
        {
            int current = IntTextValue;
            if (AvailableValues.Any(v => v > current))
            {
                StringValue = AvailableValues.First(v => v > current).ToString();
                ForwardChange();
            }
        }

        /// <summary>
        /// The next free value below the current one.
        /// </summary>
        public override void DecreaseCounter()
        {
            int current = IntTextValue;
            if (AvailableValues.Any(v => v < current))
            {
                StringValue = AvailableValues.Last(v => v < current).ToString();
                ForwardChange();
            }
        }

        public override void ExecuteValidation(ref string validateResult)
        {
            if (string.IsNullOrEmpty(StringValue) || !AvailableValues.Contains(IntTextValue))
            {
                validateResult = GuiTranslation.Translate("NCErrorCodevidNotAvailable");
            }
        }
    }
}
