using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class SharedAutoVlanIdCalculator : ISharedAutoVlanIdCalculator
    {
        /// <summary>
        /// Searches upward from 3000 for the first id valid on all involved nodes; the nodes
        /// argument is unused and, if no id is ever valid, the loop never ends.
        /// </summary>
        public int GetNewVlanId(IEnumerable<INode> nodes, IVlanService service, bool forceNew = false)
        {
            var lowestVlan = 3000;
            var found = false;
            while (!found)
            {
                found = service.IsValidAutoVlanForAllInvolvedNodes(lowestVlan, forceNew);
                if (!found)
                {
                    lowestVlan++;
                }
            }
            return lowestVlan;
        }
    }
}
