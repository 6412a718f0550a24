/*
 * Carries one property callback's address, property data and selection; the constructor sets all
 * three, and nothing else changes them.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class PropertyCallbackData
    {
        public PropertyCallbackData(Address address, PropertyData data, Selection selection)
        {
            Address = address;
            Data = data;
            Selection = selection;
        }

        public Address Address { get; private set; }
        public PropertyData Data { get; private set; }
        public Selection Selection { get; private set; }
    }
}
