/*
 * Gives every port whose id is 0 the lowest unused ids from 1 to 256, in the order PortIds lists
 * those ports.
 */
using System;
using System.Linq;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class UniquePortIdGenerator : IUniquePortIdGenerator
    {
        public void UpdatePortIds(IPortIdAwareService service)
        {
            var portIds = service.PortIds;
            var freePortIds = Enumerable.Range(1, 256).Except(portIds.Values).ToList();

            var portsToGetNewPortId = portIds.Where(p => p.Value == 0).Select(p => p.Key).ToList();

            // Example: ids {A:1, B:0, C:3, D:0} leave 2, 4, 5 and so on free, so B gets 2 and D
            // gets 4.
            for (var i = 0; i < portsToGetNewPortId.Count(); i++)
            {
                service.SetPortId(portsToGetNewPortId[i], freePortIds[i]);
            }
        }
    }
}
