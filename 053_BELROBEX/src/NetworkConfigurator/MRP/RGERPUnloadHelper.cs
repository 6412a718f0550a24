/*
 * Lists the back-end ports of an RGERP's service that the service of any other RGERP in the
 * network configurator's protocol list also holds. The constructor only keeps its references;
 * DoUnloadPreparations fills OccupiedBackEndPorts and has to run before that list is read.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public class RGERPUnloadHelper
    {
        public INetworkConfigurator NetworkConfigurator { get; }
        public INetworkElementContainer Owner { get; }

        public RGERP Protocol { get; private set; }

        public IMeasuredModel MeasuredModel { get; private set; }

        public List<INCPort> OccupiedBackEndPorts { get; private set; } = new List<INCPort>();

        public RGERPUnloadHelper(INetworkConfigurator nc, RGERP protocol, INetworkElementContainer owner, IMeasuredModel measuredModel)
        {
            this.NetworkConfigurator = nc;
            this.Protocol = protocol;
            Owner = owner;
            MeasuredModel = measuredModel;
        }

        public void DoUnloadPreparations()
        {
            if (this.Protocol.Service == null)
            {
                // With no service there are no ports to compare, so OccupiedBackEndPorts is left
                // empty.
                return;
            }

            foreach (var backEndPort in this.Protocol.Service.InsertedPorts.OfType<IBackendPort>())
            {
                //Check for other RGERPs (in the RGERP instance there will be no errors, e.g. removed RGERP is not in the protocolList => just ignore it)
                foreach (var protocol in this.NetworkConfigurator.ProtocolList.OfType<RGERP>().Except(new[] { this.Protocol }))
                {
                    // Another RGERP counts only if it has a service that holds this port.
                    if (protocol.Service != null && protocol.Service.InsertedPorts.Contains((INCPort)backEndPort))
                    {
                        // A port held by several other RGERPs, two for example, is added just
                        // once.
                        OccupiedBackEndPorts.AddIfNotInList((INCPort)backEndPort);
                    }
                }
            }
        }
    }
}
