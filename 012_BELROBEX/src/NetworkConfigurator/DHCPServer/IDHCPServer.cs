using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using System.Collections.Generic;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
	/// <summary>
	/// Interface of DHCP Server class.
	/// </summary>
    public interface IDHCPServer : INCProtocol, IElementNc
	{
		/// <summary>
		/// Gets the Loadowner of the DHCP Server. 
		/// </summary>
		ILoadableElementNC LoadOwner { get; }

		/// <summary>
		/// Gets or Sets the DHCP Pools of the DHCP Server.
		/// </summary>
		List<DHCPPool> DhcpPools {get; set; }

		/// <summary>
		/// Gets or sets the enabled state of the Server Ping Packets 
		/// </summary>
		bool ServerPingPackets { get; set; }

        /// <summary>
        /// Gets or sets the Boot Server
        /// </summary>
        string BootServer { get; set; }

        /// <summary>
        /// Gets or sets the Boot File
        /// </summary>
        string BootFile { get; set; }

        /// <summary>
        /// Gets or sets the Offer Reuse Timeout
        /// </summary>
        int OfferReuseTimeout { get; set; }

        /// <summary>
        /// Check if two instances have the same content
        /// </summary>
        bool HasSameContent(IDHCPServer dhcpServer);

    }
}
