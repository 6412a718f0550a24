/*
 * Two static MAC addresses count as equal when their MacData values compare equal with ==, and the
 * hash comes from MacData alone so that equal items hash alike.
 */
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Service
{
    public class IStaticMacAddressEqualityComparer : IEqualityComparer<IStaticMacAddress>
    {
        public bool Equals(IStaticMacAddress x, IStaticMacAddress y)
        {
            return x.MacData == y.MacData;
        }

        public int GetHashCode(IStaticMacAddress obj)
        {
            return obj.MacData.GetHashCode();
        }
    }

}
