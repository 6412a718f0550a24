using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Service
{
    // <summary>
    // The Helper to deal with Protocol-Scenarios related to any element and an xtran.
    // </summary>
    public class L3CardXtranProtocolLoadHelper : IXtranProtocolLoadHelper
    {
        /// <summary>
        /// <para>The method to create a Scenario for modifing the Protocol between an element and an xtran.</para>
        /// </summary>
        /// <param name="element">The Element for which the Scenario should be created.</param>
        /// <param name="configuredProtocol">The Configured Protocol.</param>
        /// <param name="measuredProtocol">The Measured Protocol.</param>
        /// <returns>The Scenario.</returns>
        public Scenario ModifyProtocol(IElementNc element, INCProtocol configuredProtocol, INCProtocol measuredProtocol)
        {
            var result = new Scenario(element.Address, true);
            return result;
        }

        /// <summary>
        /// <para>The method to create a Scenario for loading a Protocol between an element and an xtran.</para>
        /// <para>Here the result will always be successful.</para>
        /// </summary>
        /// <param name="element">The Element for which the Scenario should be created.</param>
        /// <param name="protocol">The Protocol.</param>
        /// <param name="result">The Method Result.</param>
        /// <returns>The Scenario.</returns>
        public Scenario LoadProtocol(IElementNc element, INCProtocol protocol, ref MethodResult result)
        {
            // Nothing is added and the result is left unchanged.
            var scenario = new Scenario(element.Address, true);
            return scenario;
        }

        /// <summary>
        /// <para>The method to create a Scenario to unload the Protocols between an element and a Xtran.</para>
        /// <para>Here the method will always be successful.</para>
        /// </summary>
        /// <param name="measuredElement">The Element for which the Scenario should be created.</param>
        /// <param name="protocols">The Measured Protocols.</param>
        /// <param name="nc">The Netork Configurator.</param>
        /// <returns>The Scenario.</returns>
        public Scenario UnloadProtocols(IElementNc measuredElement, List<INCProtocol> protocols, INetworkConfigurator nc)
        {
            // There is nothing to unload, so an empty scenario is always returned.
            var scenario = new Scenario(measuredElement.Address, true);
            return scenario;
        }

        /// <summary>
        /// The method to get those elements that are involved to load the given protocol, here we need to apply PWs on L2 Cards so they the involved elements.
        /// </summary>
        /// <param name="protocol">The Protocol.</param>
        /// <returns>The List of involved Elements.</returns>
        public List<IElementNc> GetInvolvedElementsToLoadForProtocol(INCProtocol protocol)
        {
            var elements = new List<IElementNc>();
            // Only cards that implement IL2Card count as involved. Other cards that are involved
            // in the protocol are skipped.
            elements.AddRange(protocol.GetAllInvolvedCards().Where(c => c is IL2Card).ToList());
            return elements;
        }

        /// <summary>
        /// The method to get Related Protocols that can be used to create the Scenario.
        /// </summary>
        /// <param name="element">The Element which protocols should be returned.</param>
        /// <param name="nc">The Network Configurator.</param>
        /// <returns>The List of Protocols.</returns>
        public List<INCProtocol> GetInvolvedProtocols(ILoadableElementNC element, INetworkConfigurator nc)
        {
            var involvedProtocols = new List<INCProtocol>();
            foreach (var protocol in nc.ProtocolList)
            {
                // An element that is not an ICard becomes null after the cast, so it only matches
                // if GetAllInvolvedCards contains null.
                if (protocol.GetAllInvolvedCards().Contains(element as ICard))
                    involvedProtocols.Add(protocol);
            }
            return involvedProtocols;
        }
    }
}
