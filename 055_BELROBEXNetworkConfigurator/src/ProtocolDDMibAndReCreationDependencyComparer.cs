using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Comparer for Protocols to sort by the re-creation sequence and the DDMIB id
    /// </summary>
    public class ProtocolDDMibAndReCreationDependencyComparer : IComparer<INCProtocol>
    {
        public int Compare(INCProtocol x, INCProtocol y)
        {

            // Orders by re-creation sequence first, so protocols that must be re-created earlier
            // come first, e.g. sequence 1 sorts before sequence 2 whatever their DDMIB ids.
            int result = x.ReCreationSequenceNumber.CompareTo(y.ReCreationSequenceNumber);
            if (result == 0)
            {
                // Equal sequence numbers fall back to the DDMIB id, giving a stable total order
                // within one sequence step.
                return x.DDMibID.CompareTo(y.DDMibID);
            }
            else
            {
                return result;
            }
        }
    }
}
