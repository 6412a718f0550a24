using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.DomainEvents
{

    /// <summary>
    /// This domain event is fired when loading and we need the plugins to update
    /// their editors with new Sticky MAC settings
    /// </summary>
    public class StickyMacLoadEvent : IDomainEvent
    {
        /// <summary>
        /// The service being updated
        /// </summary>
        public IService Service { get; private set; }

        /// <summary>
        /// The service whose ports are being measured in RSM
        /// </summary>
        public IService MeasuredService { get; private set; }

        /// <summary>
        /// The node affecting this service
        /// </summary>
        public INode Node { get; private set; }

        /// <summary>
        /// The target sticky MAC state
        /// </summary>
        public bool NewStickyMacState { get; private set; }

        /// <summary>
        /// The trusted ports
        /// </summary>
        public List<INCPort> TrustedPorts { get; private set; }

        /// <summary>
        /// The untrusted ports
        /// </summary>
        public List<INCPort> UnTrustedPorts { get; private set; }

        /// <summary>
        /// The new trusted ports
        /// </summary>
        /// <remarks>
        /// This will only contain sticky mac ports
        /// </remarks>
        public List<INCPort> NewTrustedPorts { get; private set; }

        /// <summary>
        /// The scenario being handled
        /// </summary>
        public Scenario Scenario { get; private set; }

        /// <summary>
        /// New event that is fired when loading and we need the plugins to update
        /// their editors with new Sticky MAC settings
        /// </summary>
        /// <param name="service">The service being updated</param>
        /// <param name="measuredService">The service whose ports are being measured in RSM</param>
        /// <param name="node">The node affecting this service</param>
        /// <param name="newStickyMacState">The target sticky MAC state</param>
        /// <param name="trustedPorts">The trusted ports</param>
        /// <param name="unTrustedPorts">The untrusted ports</param>
        /// <param name="newTrustedPorts">
        /// The new trusted ports.
        /// This will only contain sticky mac ports
        /// </param>
        public StickyMacLoadEvent(IService service, IService measuredService, INode node,
                                bool newStickyMacState, List<INCPort> trustedPorts, List<INCPort> unTrustedPorts, 
                                List<INCPort> newTrustedPorts)
        {
            // All members are set once here and have private setters, so handlers cannot replace
            // them, although the port lists can still be changed in place.
            Service = service;
            MeasuredService = measuredService;
            Node = node;
            NewStickyMacState = newStickyMacState;
            TrustedPorts = trustedPorts;
            // The scenario is taken from the node's address, so a null node throws here. The true
            // flag is passed as shown; its meaning is defined by Scenario.
            Scenario = new Scenario(node.Address, true);
            UnTrustedPorts = unTrustedPorts;
            NewTrustedPorts = newTrustedPorts;
        }
    }
}
