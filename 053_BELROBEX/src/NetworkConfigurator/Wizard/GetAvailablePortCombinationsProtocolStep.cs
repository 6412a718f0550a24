/*
 * Builds the list of port pairs that a ring protection protocol could use, taken from the network
 * configurator's links, and stores it on the wizard data handler. Only links whose LinkType equals
 * "MonitoredLink" are examined. A link whose two ends are both valid ring protection nodes gives
 * its own from/to port pair. A link between a valid node and a valid external device is followed
 * by the helper's recursive search, starting at the external side. Each port that search returns
 * is paired with the node-side port.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Reads NetworkConfigurator.Links and writes only wizardDataHandler.AvailablePortCombinations;
    /// the result parameter is never changed by this step.
    /// </summary>
    internal class GetAvailablePortCombinationsProtocolStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        : RingProtectionBaseWizardStep
            <TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionDataHandler : class, IRingProtectionDataHandler
        where TRingProtectionBase : RingProtectionBase
            <TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionNode : class, MSTP.IRingProtectionNode
        where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
    {
        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAvailablePortCombinationsProtocolStep"/> class.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="helper">The helper class.</param>
        public GetAvailablePortCombinationsProtocolStep (
            INetworkConfigurator nc, 
            RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper)
            : base (nc, helper)
        {
        }

        /// <summary>
        /// Handles this wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The result of executing the wizard step.</param>
        public override void HandleThisStep(
            TRingProtectionDataHandler wizardDataHandler, 
            Cookie cookie, 
            ref MethodResult result)
        {
            // Check links
            List<ILink> links = NetworkConfigurator.Links;
            // Starts empty, so a null or empty link list still leaves an empty list, not null, on
            // the handler.
            List<Tuple<Address, Address>> availablePortCombinations = new List<Tuple<Address, Address>> ();
            if (links != null && links.Any ())
            {
                // Get monitored links
                foreach (ILink link in links.Where (l => l.LinkType.Equals ("MonitoredLink")).ToList ())
                {
                    // Directly connected ports
                    if (Helper.IsValidRingProtectionNode (link.ToNode) && Helper.IsValidRingProtectionNode (link.FromNode))
                    {
                        // Pair order follows the link's direction: FromPort first, ToPort second.
                        Tuple<Address, Address> portCombination = new Tuple<Address, Address> (link.FromPort.Address, link.ToPort.Address);
                        availablePortCombinations.Add (portCombination);
                        // Skips the external-device handling below, because both ends are already
                        // nodes.
                        continue;
                    }

                    // Ports indirectly connected over an external device
                    IFrontPort port = null;
                    IFrontPort targetExternalPort = null;
                    // Which end is the node decides which port is kept as the local side; the
                    // other end's port becomes the start of the search.
                    if (Helper.IsValidRingProtectionExternalDevice (link.ToNode) && Helper.IsValidRingProtectionNode (link.FromNode))
                    {
                        port = link.FromPort;
                        targetExternalPort = link.ToPort;
                    }
                    else if (Helper.IsValidRingProtectionExternalDevice (link.FromNode) && Helper.IsValidRingProtectionNode (link.ToNode))
                    {
                        port = link.ToPort;
                        targetExternalPort = link.FromPort;
                    }
                    // Both stay null when neither end, or both ends, are external devices, or when
                    // no valid node faces the device; such links add nothing.
                    if (port != null && targetExternalPort != null)
                    {
                        // Find port combinations
                        List<ILink> linkChain = new List<ILink> (new[] { link });
                        // The chain is seeded with the current link before the helper searches
                        // onward from the external port.
                        List<IFrontPort> portCombination = Helper.GetPortCombinationRecursive (targetExternalPort, linkChain);
                        // A null return means no reachable ports were found for this link, so it
                        // is skipped.
                        if (portCombination != null)
                        {
                            // Add the port combinations
                            foreach (IFrontPort toPort in portCombination)
                            {
                                Tuple<Address, Address> foundPortCombination = 
                                    new Tuple<Address, Address> (port.Address, toPort.Address);
                                // A pair counts as a duplicate in either order, so (A,B) is
                                // skipped if (A,B) or (B,A) is already listed. For example, two
                                // external-device links that lead to the same far port add only
                                // one entry.
                                if (!availablePortCombinations.Any (pc => 
                                        pc.Item1.Equals (foundPortCombination.Item1) && pc.Item2.Equals (foundPortCombination.Item2) || 
                                        pc.Item1.Equals (foundPortCombination.Item2) && pc.Item2.Equals (foundPortCombination.Item1)))
                                {
                                    availablePortCombinations.Add (foundPortCombination);
                                }
                            }
                        }
                    }
                }
            }

            // Set the available port combinations
            wizardDataHandler.AvailablePortCombinations = availablePortCombinations;
        }

        #endregion
    }
}
