using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using System;
using System.Net;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Class for the VoiceService
    /// </summary>
    public interface IVoiceService : Service.IServiceEthernet, Layer2.IVrfEnabledInterface
    {
        /// <summary>
        /// Get the selected mode.
        /// </summary>
        Mode SelectedMode { get; }

        /// <summary>
        /// Get the default dhcp setting.
        /// </summary>
        Boolean UseDhcpIpConfiguration { get; }

        /// <summary>
        /// Get whether the service is routable.
        /// </summary>
        Boolean IsRoutableService { get; }

        /// <summary>
        /// Get the default gateway.
        /// </summary>
        IPAddress GatewayIpAddress {  get; }

        /// <summary>
        /// Get the full card IP Assignment range.
        /// </summary>
        BELROBEX.InventoryManager.MaskedIpAddress CardIpAssignmentRange { get; }

        /// <summary>
        /// Get the network mask of the full card IP Assignment range.
        /// </summary>
        IPAddress IpAssignmentRangeNetworkMask { get; }

        /// <summary>
        /// Return the individual Ip Address for a card.
        /// </summary>
        IPAddress GetIpAddressForCard(IVoiceServiceFxsCard card, ref MethodResult result);

        /// <summary>
        /// Return the individual service instance for a card.
        /// </summary>
        int GetServiceInstanceForCard(IVoiceServiceFxsCard card, ref MethodResult result);
    }
}
