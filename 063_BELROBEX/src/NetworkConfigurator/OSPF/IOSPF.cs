namespace BELROBEX.NetworkConfigurator.OSPF
{
    using System.Collections.Generic;
    using Common;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VRF;
    using Port;

    /// <summary>
    /// Interface for an orthogonal OSPF protocol.
    /// </summary>
    public interface IOSPF : INCProtocol
    {
        /// <summary>
        /// Gets or sets a value indicating whether the routing information may be summarized to other areas.
        /// </summary>
        bool AreaSummarize { get; set; }

        /// <summary>
        /// Gets or sets the number of the autonomous system.
        /// </summary>
        string AutonomousSystem { get; set; }

        /// <summary>
        /// Loads selected interfaces.
        /// </summary>
        /// <param name="selectedInterfaces">Interfaces with corresponding wizard VRF file.</param>
        void LoadSelectedInterfaces(
        Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> selectedInterfaces);

        /// <summary>
        /// Load selected VRFs with corresponding wizard VRF file.
        /// </summary>
        /// <param name="selectedVRFs">VRFs with corresponding wizard VRF file.</param>
        void LoadSelectedVRFs(Dictionary<Address, VRFDetail> selectedVRFs);

        /// <summary>
        /// Gets or sets a value indicating whether the OSPF process is RFC1583 compatible.
        /// </summary>
        bool Rfc1583Compatible { get; set; }

        /// <summary>
        /// Gets selected interfaces and corresponding wizard VRF file.
        /// </summary>
        Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> SelectedInterfaces { get; }

        /// <summary>
        /// Gets selected VRF's and corresponding wizard VRF file.
        /// </summary>
        Dictionary<VirtualRouter, VRFDetail> SelectedVRFs { get; }

        /// <summary>
        /// Gets or sets the area number the protocol
        /// runs in.
        /// </summary>
        string AreaNo { get; set; }
    }
}
