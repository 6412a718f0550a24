/*
 * Wraps one CounterData as a grid row tag and exposes its identifier parts and extra data as
 * read-only strings. Equality and hashing defer to the wrapped CounterData, so tags built for
 * equal counters match each other.
 */
using BELROBEX.EvveLia;

namespace BELROBEX.GUI.SNMPNorthbound
{
    public class SNMPCounterRowTag : RowTag
    {
        /// <summary>
        /// The base key comes from the raw nullable id, while the DatabaseId property below reports
        /// 0 when the id is missing.
        /// </summary>
        public SNMPCounterRowTag(CounterData counterData) : base(counterData.DatabaseId.ToString())
        {
            CounterData = counterData;
        }

        public CounterData CounterData { get; private set; }

        public int DatabaseId
        {
            get { return CounterData.DatabaseId ?? 0; }
        }
        
        public string ElementAddress
        {
            get { return CounterData.FullPropertyIdentifier.ElementAddress.ToString(); }
        }

        public string PropertyName
        {
            get { return CounterData.FullPropertyIdentifier.PropertyName; }
        }

        public string TableName
        {
            get { return CounterData.FullPropertyIdentifier.TableName; }
        }

        public string RowIndex
        {
            get { return CounterData.FullPropertyIdentifier.RowIndex; }
        }

        public string Description
        {
            get { return CounterData.ExtraData;  }
        }

        public override bool Equals(object obj)
        {
            var other = obj as SNMPCounterRowTag;
            if (other == null)
            {
                return false;
            }

            // Only CounterData is compared and the base row key is ignored, which lets the monitor
            // view model find the row for a given CounterData.
            return CounterData.Equals(other.CounterData);
        }

        public override int GetHashCode()
        {
            return CounterData.GetHashCode();
        }
    }
}
