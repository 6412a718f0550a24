using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.DomainEvents
{
    /// <summary>
    /// Domain event used to signal a RingProtection service that ports are going
    /// to be added
    /// </summary>
    public class RingProtectionServiceCheckDomainEvent : IDomainEvent
    {
        /// <summary>
        /// Ports which will be inserted in the service
        /// </summary>
        public List<INCPort> InsertedPorts { get; set; }

        /// <summary>
        /// Represents the edit connection and nodes that are specified in the 'ConnectionAndNodes'
        /// parameter in the WizardData container. Connections related to the ports within the service
        /// will be gathered from the IDomainEvent classes in the ConfigureServiceWizService class before 
        /// the DomainEvent service is called with the ISystemMessenger service
        /// </summary>
        public List<IConnection> Connections { get; set; }

        /// <summary>
        /// The service itself
        /// </summary>
        public IVlanService Service { get; set; }

        /// <summary>
        /// This is the result of the event.
        /// In the handling class it can be altered to raise an error
        /// (or change IgnroredErrorCodes).
        /// </summary>
        public MethodResult Result { get; set; }

        /// <summary>
        /// Constructor to set up all parameters
        /// </summary>
        /// <param name="ports"></param>
        /// <param name="connections"></param>
        /// <param name="service"></param>
        public RingProtectionServiceCheckDomainEvent(List<INCPort> ports, List<IConnection> connections, IVlanService service)
        {
            // Ports and connections are kept as the caller's own lists, so changes made to them by
            // handlers are visible to the caller.
            InsertedPorts = ports;
            Connections = connections;
            Service = service;
            // The result starts as OK, and a ring protection handler can add an error here or
            // change which error codes are ignored.
            Result = MethodResult.OK;
        }
    }
}
