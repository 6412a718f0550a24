/*
 * Domain event that carries the addresses of ports to check for QoS conflicts, a list for
 * conflicting port addresses, and the protocol that made the request.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
    public class HasConflictingQoSSettings : IHasConflictingQoSSettings, IDomainEvent
    {
        public HasConflictingQoSSettings()
        {
            PortsToCheck = new List<Address>();
            ConflictingPorts = new List<Address>();
        }

        public List<Address> PortsToCheck { get; set; }

        public List<Address> ConflictingPorts { get; set; }

        public INCProtocol RequestingProtocol { get; set; }
    }
}
