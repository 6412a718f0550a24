/*
 * Collects, over one or more UpdateCoveredPorts calls, the service ports on layer-2 cards that a
 * set of inserted ports covers, in a private list that only grows.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
    public class MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent : IDomainEvent
    {
        private readonly List<INCPort> coveredPorts = new List<INCPort>();

        public List<INCPort> CoveredPorts
        {
            // Returns a new distinct copy, since repeated updates can add the same port twice.
            get { return coveredPorts.Distinct().ToList(); }
        }

        public void UpdateCoveredPorts(List<INCPort> insertedPorts, IService service)
        {
            foreach (var card in insertedPorts.Select(p => p.LoadOwner as ICard).Where(c => c is IL2Card).Distinct().ToList())
            {
                var portsOfCard = service.InsertedPorts.Where(p => Equals(p.LoadOwner, card)).ToList();
                List<INCPort> coveredPortsOfCard;
                // A card's service ports all count as covered when the service is local or every
                // front-end port is inserted; e.g. front-end A,B with A,B inserted covers A, B and
                // back-end C, but only A inserted covers just A.
                if (service.IsLocalService ||
                    portsOfCard.Where(p => p.IsFrontEndPort).Except(insertedPorts).Any() == false)
                {
                    coveredPortsOfCard = new List<INCPort>(portsOfCard);
                }
                else
                {
                    coveredPortsOfCard = portsOfCard.Intersect(insertedPorts).ToList();
                }
                coveredPorts.AddRange(coveredPortsOfCard);
            }
        }
    }
}
