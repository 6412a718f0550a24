using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.DomainEvents
{

    /// <summary>
    /// An event which is fired to check whether removing ports from an ethernet service affects other protocols
    /// </summary>
    public class DoesRemovalOfPortsFromEthernetServiceAffectOtherProtocolsDomainEvent : IDomainEvent
    {
        /// <summary>
        /// These are the cards which ports will be removed
        /// </summary>
        public IList<ICard> InsertedCards { get; set; }

        /// <summary>
        /// The cards and service address are stored as given, with no null check or copy. The
        /// result starts as OK, and a handler replaces or extends it to report that other protocols
        /// would be affected.
        /// </summary>
        public DoesRemovalOfPortsFromEthernetServiceAffectOtherProtocolsDomainEvent(IList<ICard> cards, Address serviceAddress)
        {
            InsertedCards = cards;
            ServiceAddress = serviceAddress;
            // Handlers only report by changing Result, so the event must start in the OK state.
            Result = MethodResult.OK;
        }

        /// <summary>
        /// Indicate how service is serviced by the ports
        /// </summary>
        public Address ServiceAddress { get; set; }

        /// <summary>
        /// This is the result of the event.
        /// In the handling class it can be altered to raise an error.
        /// </summary>
        public MethodResult Result { get; set; }
    }
}
