/*
 * Declares subring level computation from a ring, or from a subring flag, a master and
 * interconnected nodes.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface ISubRingLevelCalculator
    {
        int CalculateSubRingLevel(IRingXtranConnection connection);

        int CalculateSubRingLevel(bool isSubring, IRingXtranConnection master, IEnumerable<INode> interConnectedNodes);
    }
}
