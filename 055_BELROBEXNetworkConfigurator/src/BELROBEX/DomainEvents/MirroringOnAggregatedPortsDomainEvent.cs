using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.DomainEvents
{

    /// <summary>
    /// An event which is fired when mirroring is enabled or disabled on a port.
    /// </summary>
    public class MirroringOnAggregatedPortsDomainEvent : IDomainEvent
    {
        /// <summary>
        /// These are the aggregated ports.
        /// </summary>
        public List<INCPort> AggregatedPorts { get; set; }

        /// <summary>
        /// This is the parent card.
        /// </summary>
        public ICard Card { get; set; }

        /// <summary>
        /// The port list is stored by reference, not copied. The result starts as OK so that
        /// silence from every handler means the mirroring change is allowed.
        /// </summary>
        public MirroringOnAggregatedPortsDomainEvent(List<INCPort> ports, ICard card)
        {
            AggregatedPorts = ports;
            Card = card;
            Result = MethodResult.OK;
        }

        /// <summary>
        /// This is the result of the event.
        /// In the handling class it can be altered to raise an error.
        /// </summary>
        public MethodResult Result { get; set; }
    }
}
