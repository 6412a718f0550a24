/*
 * Computes a ring's depth in the master/sub-ring hierarchy; the first overload reads the
 * connection's own sub-ring flag, master and interconnected nodes and passes them to the second.
 */
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class SubRingLevelCalculator : ISubRingLevelCalculator
    {
        public int CalculateSubRingLevel(IRingXtranConnection connection)
        {
            bool isSubring = connection.IsSubring;
            IRingXtranConnection master = connection.MasterRing;
            IEnumerable<INode> interConnectedNodes = connection.InterConnectedNodes;

            return CalculateSubRingLevel(isSubring, master, interConnectedNodes);
        }

        public int CalculateSubRingLevel(bool isSubring, IRingXtranConnection master,
            IEnumerable<INode> interConnectedNodes)
        {
            int subRingLevel;
            // Non-sub-rings are level 1; a master with an empty, non-null sub-ring list gives
            // level 2; otherwise one deeper than the deepest connection using the interconnected
            // nodes as regular nodes (deepest 2 gives 3), or 0 on null.
            if (!isSubring)
                subRingLevel = 1;
            else if (master.SubRings != null && !master.SubRings.Any())
                subRingLevel = 2;
            else
            {
                IEnumerable<IRingXtranConnection> connectionsOfInterconnection = master.GetConnectionsThatUseInterconnectedNodesAsRegularNodes(interConnectedNodes);

                subRingLevel = connectionsOfInterconnection != null
                    ? connectionsOfInterconnection.Max(c => c.SubRingLevel) + 1
                    : 0;
            }

            return subRingLevel;
        }
    }
}
