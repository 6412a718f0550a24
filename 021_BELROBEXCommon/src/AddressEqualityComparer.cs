using System.Collections.Generic;

namespace BELROBEX.Common
{
    /// <summary>
    /// Compares addresses by their value (Address.Equals), so two instances of one address are
    /// the same.
    /// </summary>
    public class AddressEqualityComparer : IEqualityComparer<Address>
    {
        public bool Equals(Address x, Address y)
        {
            return x == null ? y == null : x.Equals(y);
        }

        public int GetHashCode(Address obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}
