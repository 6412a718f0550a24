/*
 * Validates the VRRP wizard's entries and adds one error code to the shared result per problem
 * found, without stopping at the first one. It only runs while the result is still successful. It
 * first refreshes the list of free VRRP ids. Then it checks each detail's virtual IP,
 * authentication text, interval, priority, id and name. Last come cross-checks on the whole entry:
 * interfaces per group, one VRF per owner, and group limits per VRF and per card. Those limits
 * count existing enabled VRRP protocols, except the one being edited, plus the wizard's own
 * groups.
 */
namespace BELROBEX.NetworkConfigurator.VRRP
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VRF;
    using BELROBEX.NetworkConfigurator.Wizard;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Check if the VRRP setup is valid
    /// </summary>
    public class CheckValidSetUpHandler : WizardStepHandler<IVRRPDataHandler, IVRRP>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckValidSetUpHandler"/> class.
        /// </summary>
        /// <param name="nc">Network Configurator</param>
        public CheckValidSetUpHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Implement this method to define which processing has to be done in this network configurator step handler.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The "global" result of the Method.</param>
        public override void HandleThisStep(IVRRPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            IPAddressHelper portIpv4 = new IPAddressHelper();
            IPAddressHelper ipv4 = new IPAddressHelper();
            MethodResult parseResult = MethodResult.OK;
            // If earlier steps already failed, return before reloading ids or adding more errors.
            if (!result.Success)
            {
                return;
            }

            // Fills AvailableVRRPIds, which the id check for new entries relies on.
            VRRPDataHandlerHelper.LoadAvailableVRRPIds(wizardDataHandler, this.NetworkConfigurator);

            // Check IPs
            foreach (VRRPDetail detail in wizardDataHandler.VRRPDetails)
            {
                if (string.IsNullOrEmpty(detail.IPv4))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpAllIpAddressesMustBeFilledIn));
                }
                else
                {
                    // Finds the VRF's IP entry for this detail's interface; First throws if the
                    // VRF has no entry for that interface address.
                    var vrfInterface = this.NetworkConfigurator.FindElement<IVirtualRouter>(detail.ProtocolAddress).VlanIPAddresses.First(v => v.Key.Address.Equals(detail.Address));
                    portIpv4 = IPAddressHelper.FromString(vrfInterface.Value, ref parseResult);
                    ipv4 = IPAddressHelper.FromStringNoSuffix(detail.IPv4, ref parseResult);
                    ipv4.SubnetMask = portIpv4.SubnetMask;
                    if (!parseResult.Success)
                    {
                        result.AddErrorCodes(parseResult);
                    }
                    else
                    {
                        if (ipv4.IsBroadcastAdress)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIPAddressCannotBeABroadcastAddress, detail.IPv4));
                        }

                        if (ipv4.IsNetworkAdress)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIPAddressCannotBeANetworkAddress, detail.IPv4));
                        }

                        // The range check runs only when the two addresses differ, so an identical
                        // address gets a single error.
                        if (portIpv4.Equals(ipv4))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIpAddressesCanNotBeTheSameAsTheVirtualRouterIpAddress, detail.IPv4));
                        }
                        else if (!portIpv4.NetworkAddress.Equals(ipv4.NetworkAddress))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIPAddressNotInSameRangeAsVrfIp, detail.VrfIp, detail.IPv4));
                        }
                    }
                }

                // Authentication text is optional; when given it must be at most 8 alphanumeric
                // characters.
                if (!string.IsNullOrEmpty(detail.TextAuthentication))
                {
                    if (detail.TextAuthentication.Length > 8)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpAuthenticationMaxLength8, detail.TextAuthentication));
                    }

                    if (!detail.TextAuthentication.IsAlphanumericOnly())
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpAuthenticationAlphanumericOnly, detail.TextAuthentication));
                    }
                }

                // The interval must be 100 to 255000 and a multiple of 100: 1000 passes, while
                // 1050 fails because 1050 % 100 = 50.
                if (detail.Interval < 100 || detail.Interval > 255000 || detail.Interval % 100 > 0)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpInvalidInterval, new { detail.Interval }));
                }

                // Priority 0 and 255 are rejected; 1 to 254 pass.
                if (detail.Priority < 1 || detail.Priority > 254)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpInvalidPriority, new { detail.Priority }));
                }

                // The id and name checks don't depend on the detail, so each one is reported once
                // per detail and skipped when there are no details.
                if (wizardDataHandler.VRRPId < 1 || wizardDataHandler.VRRPId > 255)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIDOutOfRange, new { wizardDataHandler.VRRPId }));
                }

                // Only new entries must pick a free id; a modified entry keeps the id it already
                // holds.
                if (!wizardDataHandler.IsModifying && !wizardDataHandler.AvailableVRRPIds.Contains(wizardDataHandler.VRRPId))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIllegalVrID, new { wizardDataHandler.VRRPId }));
                }

                if (string.IsNullOrEmpty(wizardDataHandler.Name))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpNameCanNotBeEmpty));
                }
            }

            // For each group id used by the details, the selected interfaces of that group must
            // share one interface address; two different addresses in a group raise an error.
            List<int> countOfDifferentInterfaces = (from i in wizardDataHandler.VRRPDetails select i.GroupId).Distinct().ToList();
            foreach (int group in countOfDifferentInterfaces)
            {
                if ((from i in wizardDataHandler.SelectedInterfaces where i.GroupId.Equals(@group) select i.InterfaceAddress).Distinct().Count() > 1)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpIllegalInterfaceCombinationInGroup, group));
                }
            }

            // Each VRF is looked at once, and its owner must not repeat. Two selected VRFs with
            // the same owner raise one error, and the break ends the check there.
            List<Address> vrfAddresses = new List<Address>();
            List<Address> vrfOwners = new List<Address>();
            foreach (SelectedInterface insertedInterface in wizardDataHandler.SelectedInterfaces)
            {
                if (!vrfAddresses.Contains(insertedInterface.ProtocolAddress))
                {
                    // First throws if the selected VRF is missing from the wizard's VRF list.
                    VRFData vrf = wizardDataHandler.VRFs.First(v => v.VRFAddress.Equals(insertedInterface.ProtocolAddress));
                    if (vrfOwners.Contains(vrf.VRFOwner))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpMultipleVrfsOfSameIFMSelected));
                        break;
                    }

                    vrfOwners.Add(vrf.VRFOwner);
                    vrfAddresses.Add(insertedInterface.ProtocolAddress);
                }
            }

            foreach (Address vrfAddress in wizardDataHandler.VRRPDetails.Select(d => d.ProtocolAddress).Distinct())
            {
                // This return ends the whole method, skipping the remaining VRFs and the card
                // check, when the protocol isn't a VirtualRouter or its owner doesn't support
                // VRRP.
                VirtualRouter vrfInstance = this.NetworkConfigurator.ProtocolList.First(p => p.Address.Equals(vrfAddress)) as VirtualRouter;
                if (vrfInstance == null || !(vrfInstance.LoadOwner is IVRRPEnabledElement))
                {
                    return;
                }

                int maxNumber = (vrfInstance.LoadOwner as IVRRPEnabledElement).MaxNumberVRRPInstancesPerVRF;
                int number = 0;
                // Excluding ResultingAddress keeps the protocol being edited from being counted
                // both as existing and as new.
                foreach (var enabledProtocol in vrfInstance.GetEnabledProtocols<IVRRP>().Where(p => !p.Address.Equals(wizardDataHandler.ResultingAddress)))
                {
                    number += enabledProtocol.VRRPDetails.Where(d => d.ProtocolAddress.Equals(vrfAddress)).Select(d => d.GroupId).Distinct().Count();
                }

                // Only a count above the limit fails. For example, with limit 4, two existing
                // protocols with 2 groups each on this VRF give 4, and one wizard group makes 5,
                // which raises the error; a total of exactly 4 passes.
                number += wizardDataHandler.VRRPDetails.Where(d => d.ProtocolAddress.Equals(vrfAddress)).Select(d => d.GroupId).Distinct().Count();

                if (number > maxNumber)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpMaxNumberVRRPGroupsPerL3VRFReached, maxNumber, vrfAddress));
                }
            }

            // Applies the same counting per card across all VRFs enabled on it, for the owner of
            // every VRF in the wizard's list, not only the selected ones.
            foreach (Address cardAddress in wizardDataHandler.VRFs.Select(v => v.VRFOwner).Distinct())
            {
                ICard card = this.NetworkConfigurator.FindNetworkElement<ICard>(cardAddress);
                int maxNumber = (card as IVRRPEnabledElement).MaxNumberVRRPInstances;
                List<Address> vrfsOnCard = (from p in card.GetAllEnabledProtocols().OfType<VirtualRouter>() select p.Address).ToList();

                int number = 0;
                foreach (var enabledProtocol in card.GetEnabledProtocols<IVRRP>().Where(p => !p.Address.Equals(wizardDataHandler.ResultingAddress)))
                {
                    number += enabledProtocol.VRRPDetails.Where(d => vrfsOnCard.Contains(d.ProtocolAddress)).Select(d => d.GroupId).Distinct().Count();
                }

                number += wizardDataHandler.VRRPDetails.Where(d => vrfsOnCard.Contains(d.ProtocolAddress)).Select(d => d.GroupId).Distinct().Count();

                if (number > maxNumber)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpMaxNumberVRRPGroupsPerL3Reached, maxNumber, card.Address));
                }
            }
        }
    }
}
