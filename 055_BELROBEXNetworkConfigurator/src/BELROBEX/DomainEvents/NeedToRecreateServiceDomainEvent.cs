using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// This class is an transparent encapsulation of the types specified
    /// in DomainEvents.Outbound Interfaces.
    /// 
    /// This is done to avoid cyclic references and namespace trouble.
    /// </summary>
    public class NeedToRecreateServiceDomainEvent : INeedToRecreateServiceDomainEvent
    {
        /// <summary>
        /// This event carries no result object. A handler answers by setting RecreateNeeded, which
        /// defaults to false when no handler sets it.
        /// </summary>
        public IService Service { get; set; }

        public ModificationType Modification { get; set; }

        public INCPort Port { get; set; }

        public bool RecreateNeeded { get; set; }
    }
}
