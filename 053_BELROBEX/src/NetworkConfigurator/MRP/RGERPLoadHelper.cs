/*
 * Bundles an RGERP, one loadable element, the PDE collections to load, unload and modify and the
 * measured model with values derived from them; it matches MRPLoadHelper step for step but
 * compares RingId instead of VlanId. The constructor only stores arguments, so PerformPreparations
 * must run before DoNotLoadCsm, VfiId, ConnectionPorts, MeasuredProtocol or RingIdChanged are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public class RGERPLoadHelper
    {
        public RGERP Protocol { get; private set; }

        public RGERP MeasuredProtocol { get; private set; }

        public ILoadableElementNC Element { get; private set; }

        public ICollection<IProtocolDependentElement> PdesToLoad { get; private set; }

        public ICollection<IProtocolDependentElement> PdesToUnload { get; private set; }

        public ICollection<PDEModificationInfo> PdesToModify { get; private set; }

        public IMeasuredModel MeasuredModel { get; private set; }

        public int VfiId { get; private set; }

        public bool RingIdChanged { get; private set; }

        public bool DoNotLoadCsm { get; private set; }

        public List<Tuple<INCPort, ILSP>> ConnectionPorts { get; private set; } = new List<Tuple<INCPort, ILSP>>();

        public RGERPLoadHelper(RGERP protocol, ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            Protocol = protocol;
            Element = element;
            PdesToLoad = pdesToLoad;
            PdesToUnload = pdesToUnload;
            PdesToModify = pdesToModify;
            MeasuredModel = measuredModel;
        }

        public void PerformPreparations()
        {
            // Set only for a VLAN-based service whose inserted ports are all IL3Port front-end
            // ports; with no inserted ports All is true, so such a service also gives true.
            DoNotLoadCsm = Protocol.Service.IsVlanBased && Protocol.Service.InsertedPorts.All(p => p is IL3Port) && Protocol.Service.InsertedPorts.All(p => p.IsFrontEndPort);

            var node = Element as INode;
            // A non-node element leaves VfiId at 0 and ConnectionPorts empty.
            if (node != null)
            {
                // The VFI id of a child service comes from its parent service.
                VfiId = Protocol.Service.IsChildService ? Protocol.Service.ParentService.FindVfiId(node) : Protocol.Service.FindVfiId(node);

                //Find ConnectionPorts that are part of this protocol element
                MethodResult result = new MethodResult();
                foreach (var lsp in RingProtectionHelper.GetInvolvedConnections(Protocol.InsertedPorts, Protocol.Service, ref result).Lsps())
                {
                    foreach (var port in lsp.ConnectedPorts)
                    {
                        if (node.Equals(port.Node))
                        {
                            // Adds a (port, LSP) pair for each connected port on this node;
                            // nothing clears the list first, so a repeated call duplicates
                            // entries.
                            ConnectionPorts.Add(new Tuple<INCPort, ILSP>(port, lsp));
                        }
                    }
                }
            }

            MeasuredProtocol = MeasuredModel.FindNetworkElement<RGERP>(Protocol.Guid);
            // Stays false if the measured model holds no RGERP with this Guid; true only when the
            // measured RingId differs.
            RingIdChanged = MeasuredProtocol != null && !(Protocol.RingId == MeasuredProtocol.RingId);
        }
    }
}
