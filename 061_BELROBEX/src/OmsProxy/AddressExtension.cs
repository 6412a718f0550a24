/*
 * Offsets an address Id in place by a block of one million per component.
 */
using BELROBEX.Common;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// Defines the address extension.
    /// </summary>
    public static class AddressExtension
    {
        public static Address MakeUnique(this Address address, int componentId)
        {
            // Id 42 with componentId 3 becomes 3000042; the same object is modified and returned.
            address.Id += 1000000 * componentId;

            return address;
        }
    }
}
