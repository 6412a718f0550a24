/*
 * Domain event that holds inserted ports, a service and a protocol fixed at construction, and
 * derives from them which service ports on layer-2 cards those inserted ports cover.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
    public class MSTPHandlePortsUsedByOtherRingProtectionProtocolsDomainEvent : IDomainEvent
    {
        public MSTPHandlePortsUsedByOtherRingProtectionProtocolsDomainEvent(List<INCPort> insertedPorts, IService service, INCProtocol protocol)
        {
            InsertedPorts = insertedPorts;
            Service = service;
            Protocol = protocol;
        }

        public List<INCPort> InsertedPorts { get; private set; }
        /// <summary>
        /// Rebuilt into a new list on every read; cards are deduplicated first, so each card's
        /// ports are added once.
        /// </summary>
        public List<INCPort> PortsHandledByOtherProtocol
        {
            get
            {
                var coveredPorts = new List<INCPort>();
                // Owners that are not cards become null through the as cast and are then dropped
                // by the IL2Card test.
                foreach (var card in InsertedPorts.Select(p => p.LoadOwner as ICard).Where(c => c is IL2Card).Distinct().ToList())
                {
                    var portsOfCard = Service.InsertedPorts.Where(p => Equals(p.LoadOwner, card)).ToList();
                    List<INCPort> coveredPortsOfCard;
                    // Example: a card with front-end ports A and B and back-end port C; inserting
                    // A and B covers A, B and C, while inserting only A leaves B outside, so only
                    // A is added.
                    if (Service.IsLocalService ||
                        portsOfCard.Where(p => p.IsFrontEndPort).Except(InsertedPorts).Any() == false)
                    {
                        coveredPortsOfCard = new List<INCPort>(portsOfCard);
                    }
                    else
                    {
                        coveredPortsOfCard = portsOfCard.Intersect(InsertedPorts).ToList();
                    }
                    coveredPorts.AddRange(coveredPortsOfCard);
                }
                return coveredPorts;
            }
        }
        public IService Service { get; private set; }
        public INCProtocol Protocol { get; private set; }
    }
}
