using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class SharedAutoVlanIdCalculator : ISharedAutoVlanIdCalculator
    {
        /// <summary>
        /// Searches upward from 3000 for the first id valid on all involved nodes; the nodes
        /// argument is unused and, if no id up to 4094 is valid, an InvalidOperationException is thrown.
        /// </summary>
        public int GetNewVlanId(IEnumerable<INode> nodes, IVlanService service, bool forceNew = false)
        {
            var lowestVlan = 3000;
            var found = false;
            while (!found)
            {
                if (lowestVlan > 4094)
                {
                    throw new InvalidOperationException("No free VLAN id is available between 3000 and 4094.");
                }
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
