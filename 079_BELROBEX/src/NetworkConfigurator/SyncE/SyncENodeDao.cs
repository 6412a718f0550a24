/*
 * Holds the address of a card, set through the constructor or the property.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    public class SyncENodeDao
    {
        public SyncENodeDao()
        {
        }

        public SyncENodeDao(Address cardAddress)
        {
            CardAddress = cardAddress;
        }
        public Address CardAddress { get; set; }
    }
}
