/*
 * Holds one numeric field of an IP box: its text, which raises a change request whenever it
 * actually changes, and a type that selects the field's minimum width.
 */
namespace BELROBEX.GuiRD
{
    using BELROBEX.Common;

    public class NumberControlViewModel : NumericTextBoxControlViewModel
    {
        private NumberControlType numberType;
        private string textValue = "";

        public NumberControlViewModel()
        {
        }

        public NumberControlViewModel(string content, bool isEnabled)
            : base(content, isEnabled, null)
        {
        }

        public override string TextValue
        {
            get
            {
                return this.textValue;
            }

            set
            {
                // Assigning the same text again raises nothing, so repeated write-backs of an
                // unchanged value trigger no further change requests.
                if (this.textValue != value)
                {
                    this.textValue = value;
                    this.OnRequestChange();
                }
            }
        }

        public NumberControlType NumberType
        {
            get
            {
                return this.numberType;
            }

            set
            {
                this.numberType = value;
                // MinWidthNumber is derived from the type, so it is the property announced here.
                this.OnPropertyChanged("MinWidthNumber");
            }
        }

        public int MinWidthNumber
        {
          get
          {
            // IpNumber fields get 27, while PortNumber fields and the default NoControl get 36.
            if (this.NumberType == NumberControlType.IpNumber)
            {
              return 27;
            }

            return 36;
          }
        }

        public enum NumberControlType
        {
            NoControl,
            IpNumber,
            PortNumber
        }
    }
}
