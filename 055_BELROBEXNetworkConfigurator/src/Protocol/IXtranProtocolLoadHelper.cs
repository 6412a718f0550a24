/*
 * Produces load, modify and unload scenarios for protocols, and lists the elements and protocols
 * that such operations involve.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    public interface IXtranProtocolLoadHelper
    {
        /// <summary>
        /// Receives both the configured and the measured protocol for one element.
        /// </summary>
        Scenario ModifyProtocol(IElementNc element, INCProtocol configuredProtocol, INCProtocol measuredProtocol);

        Scenario LoadProtocol(IElementNc element, INCProtocol protocol, ref MethodResult result);

        /// <summary>
        /// Unloads several protocols of one measured element in a single scenario.
        /// </summary>
        Scenario UnloadProtocols(IElementNc measuredElement, List<INCProtocol> protocols, INetworkConfigurator nc);

        List<IElementNc> GetInvolvedElementsToLoadForProtocol(INCProtocol protocol);

        /// <summary>
        /// Looks the protocols up through the given network configurator.
        /// </summary>
        List<INCProtocol> GetInvolvedProtocols(ILoadableElementNC element, INetworkConfigurator nc);
    }
}
