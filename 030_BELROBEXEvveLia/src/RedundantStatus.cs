
/*
 * Holds a named status flag whose nullable value gives three states (true, false, null) and calls
 * OnPropertyChanged each time it is assigned.
 */
namespace BELROBEX.EvveLia
{
    public class RedundantStatus : StringRowTag
    {
        private bool? statusValue;

        public bool? StatusValue
        {
            get
            {
                return this.statusValue;
            }
            set
            {
                this.statusValue = value;
                this.OnPropertyChanged("StatusValue");
            }
        }

        public RedundantStatus(string name, bool? statusvalue) : base(name)
        {
            // Assigning through the property rather than the field means construction also calls
            // OnPropertyChanged.
            this.StatusValue = statusvalue;
        }
    }
}
