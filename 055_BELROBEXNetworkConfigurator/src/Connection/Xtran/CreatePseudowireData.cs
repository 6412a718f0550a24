/*
 * Plain property bag for creating one pseudowire. It holds the source and destination nodes, the
 * pseudowire ID with its in and out labels, the tunnel endpoints and indexes, the attachment ports
 * with per-port E-Tree mode and egress VLAN conversion, and ERPS flags. It has no logic or
 * defaults, so its list and dictionary properties stay null until a caller sets them.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class CreatePseudowireData
    {
        public INode SourceNode { get; set; }
        public INode DestNode { get; set; }
        public int PwId { get; set; }
        public uint InLabel { get; set; }
        public uint OutLabel { get; set; }
        public uint OutboundTunnelIndex { get; set; }
        public uint InboundTunnelIndex { get; set; }
        public string Name { get; set; }
        public string MeasuredName { get; set; }
        public List<INCPort> VcPorts { get; set; }
        public Dictionary<INCPort, PortETreeMode> PortETreeModes { get; set; }
        public uint PortVlan { get; set; }
        public INode TunnelStartNode { get; set; }
        public INode TunnelEndNode { get; set; }
        public uint VpnVplsIndex { get; set; }
        public PseudoWireMode PseudoWireMode { get; set; }
        public int IndexInMainTable { get; set; }
        public int SourceAcId { get; set; }
        public int DestAcId { get; set; }
        public bool TranslateVlan { get; set; }
        /// <summary>
        /// Per-port egress VLAN settings, kept apart from the single PortVlan value above.
        /// </summary>
        public Dictionary<INCPort, EgressVlanConversionConfig> EgressVlanConversionPerPort { get; set; }
        /// <summary>
        /// Is the PW is part of ERPS feature  
        /// </summary>
        public bool ErpsOwned { get; set; }
        /// <summary>
        /// Set on its own, apart from ErpsOwned; nothing here links the two flags.
        /// </summary>
        public bool RapsPseudowire { get; set; }
    }
}
