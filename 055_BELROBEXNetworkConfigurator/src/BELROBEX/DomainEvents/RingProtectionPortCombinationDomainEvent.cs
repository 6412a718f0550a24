using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// Domain event used to signal ring protection service that a port or ports
    /// is going to be added and the ring protection service needs to check 
    /// that all ports of the service are on the same line/switch card.
    /// </summary>
    public class RingProtectionPortCombinationDomainEvent : IDomainEvent
    {
        /// <summary>
        /// The service itself
        /// </summary>
        public IVlanService Service { get; set; }

        /// <summary>
        /// This is the result of the event.
        /// In the handling class it can be altered to raise an error.
        /// </summary>
        public MethodResult Result { get; set; }

        /// <summary>
        /// Constructor to set up all parameters
        /// </summary>
        /// <param name="service"></param>
        public RingProtectionPortCombinationDomainEvent(IVlanService service)
        {
            // Only the service is carried here, so a handler has to read the ports from the
            // service itself. The result starts as OK until a handler finds ports on different
            // cards.
            Service = service;
            Result = MethodResult.OK;
        }
    }
}
