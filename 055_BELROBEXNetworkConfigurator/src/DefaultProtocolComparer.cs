using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Comparer for Protocols base on the DDMIB id
    /// </summary>
    public class DefaultProtocolComparer : IComparer<INCProtocol>
    {
        public int Compare(INCProtocol x, INCProtocol y)
        {
            // Sorts only by DDMIB id; two protocols with the same id compare as equal, and their
            // relative order is not fixed by a sort.
            return x.DDMibID.CompareTo(y.DDMibID);
        }
    }
}
