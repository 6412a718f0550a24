/*
 * Plain domain event with no behaviour of its own: it holds a LAG address, the ports added to and
 * removed from that LAG, and lists for affected protocol names and raised errors.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    public class IsLagAffectingExistingProtocols : IIsLagAffectingExistingProtocols, IDomainEvent
    {
        public Address Lag { get; set; }
        public List<INCPort> AddedPorts { get; set; }
        public List<INCPort> RemovedPorts { get; set; }
        public List<string> AffectedProtocols { get; set; }
        public List<NCMethodResult> RaisedErrors { get; set; }
    }
}
