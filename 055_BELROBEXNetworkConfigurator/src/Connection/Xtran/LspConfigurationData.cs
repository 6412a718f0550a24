using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Settings for one output shaper on a port at a given priority.
    /// </summary>
    public class ShaperConfigurationData
    {
        public INCPort Port { get; set; }
        public int Priority { get; set; }
        public BandwidthProfile BandwidthProfile { get; set; }
    }

    /// <summary>
    /// Settings for one policer on an LSP termination, keyed by tunnel index and priority.
    /// </summary>
    public class WanPolicerConfigurationData
    {
        public LabelConfigurationData LspTermination { get; set; }
        public string TunnelIndex { get; set; }
        public int Priority { get; set; }
        public BandwidthProfile BandwidthProfile { get; set; }
    }

	/// <summary>
	///     Represents a mpls tunnel including all needed data to configure that tunnel.
	/// </summary>
	public class TunnelConfigurationData
	{
		/// <summary>
		///     The id of the tunnel.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		///     The start node of the tunnel, from this node the data flow goes towards the <see cref="EndNode" />.
		/// </summary>
		public INode StartNode { get; set; }

		/// <summary>
		///     The end node of the tunnel, here the dataflow stops from the <see cref="StartNode" />.
		/// </summary>
		public INode EndNode { get; set; }

		/// <summary>
        ///     Label stack IN within a Xconnect on START node towards END node.
        /// </summary>
        public LabelConfigurationData ForwardInLabel { get; set; }

        /// <summary>
        ///     Label stack OUT within a Xconnect on START node towards END node reverse from the direction of "ForwardInlabel".
        /// </summary>
        public LabelConfigurationData ReverseOutLabel { get; set; }

        /// <summary>
        ///     Label stack OUT within a Xconnect on START node towards END node.
        /// </summary>
        public LabelConfigurationData ForwardOutLabel { get; set; }

        /// <summary>
        ///     Label stack IN within a Xconnect on START node towards END node reverse from the direction of "ForwardOutLabel".
        /// </summary>
        public LabelConfigurationData ReverseInLabel { get; set; }

		/// <summary>
		///     The name of the tunnel.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		///     The description of the tunnel.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		///     The cross connection index.
		/// </summary>
		public int CrossConnectionIndex { get; set; }

		/// <summary>
		///     The forward in segment index. Forward is from startNode -> destinationNode.
		/// </summary>
		public int ForwardInSegmentIndex { get; set; }

		/// <summary>
		///     The reverse out segment index. Reverse is opposite than from startNode -> destinationNode -> startNode.
		/// </summary>
		public int ReverseOutSegmentIndex { get; set; }

		/// <summary>
		///     The reverse in segment index. Reverse is opposite than from startNode -> destinationNode -> startNode.
		/// </summary>
		public int ReverseInSegmentIndex { get; set; }

		/// <summary>
		///     The forward out segment index. Forward is from startNode -> destinationNode.
		/// </summary>
		public int ForwardOutSegmentIndex { get; set; }
	}

	/// <summary>
	/// VLAN settings on one node, with the interface and MPLS interface table indexes it applies
	/// to.
	/// </summary>
	public class VlanConfigurationData
	{
		public INode Node { get; set; }
		public int Vid { get; set; }
        public int IFTableIndex { get; set; }
        public int IFMplsTableIndex { get; set; }
    }
}
