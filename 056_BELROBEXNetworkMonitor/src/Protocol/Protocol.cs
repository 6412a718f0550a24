#region Using directives

using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Protocol;

#endregion

namespace BELROBEX.NetworkMonitor.Protocol
{
    /// <summary>
    /// Network Monitor protocol class
    /// </summary>
    public abstract class Protocol : MonitoredElement, IProtocol
    {
        /// <summary>
        /// Readonly, so the list instance never changes; subclasses alter its contents only through
        /// AddPort, RemovePort and RemoveAllPorts.
        /// </summary>
        private readonly List<Port> ports = new List<Port>();

        /// <summary>
        /// Protocol Constructor
        /// </summary>
        /// <param name="address"></param>
        public Protocol(Address address) :  base(address)
        {
        }

        /// <summary>
        /// Network Monitor Protocol Initialization
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="monitoringProperties"></param>
        public virtual void Initialize(ProtocolWizardData wizardData, ProtocolMonitoringData monitoringProperties)
        {
            //DO NOTHING
        }

        /// <summary>
        /// Get ports of the protocol
        /// </summary>
        public System.Collections.Generic.IList<Port> Ports
        {
            // Exposes the live list, so callers outside the class can also change its contents.
            get { return ports; }
        }

        /// <summary>
        /// Add a new port to the protocol
        /// </summary>
        /// <param name="port">Port object</param>
        protected void AddPort(Port port)
        {
            // AddIfNotInList keeps each port in the list at most once.
            ports.AddIfNotInList(port);
        }

        /// <summary>
        /// Remove given port from the list
        /// </summary>
        /// <param name="port">Port object</param>
        protected void RemovePort(Port port)
        {
            ports.Remove(port);
        }

        /// <summary>
        /// Remove all ports
        /// </summary>
        protected void RemoveAllPorts()
        {
            ports.Clear();
        }

        /// <summary>
        /// Each concrete protocol decides its own removal checks and cleanup.
        /// </summary>
        public abstract void CheckRemoval(ref MethodResult result);
        public abstract void PrepareForRemoval();
    }
}
