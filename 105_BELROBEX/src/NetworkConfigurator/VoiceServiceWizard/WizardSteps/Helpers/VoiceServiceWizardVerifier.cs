/*
 * Checks voice service wizard data before a service is created or modified, and records each
 * problem as an error code in a MethodResult passed by ref. VerifyDatahandler always runs the
 * service parameter and port selection checks. It runs the IP range mask and card IP assignment
 * checks only while the result still reports success. Port checks look up ports and existing
 * services through the injected network configurator. IP checks compare the card addresses with
 * each other, with the subnet's network and broadcast addresses, with the gateway, with other
 * voice services' ranges and with a fixed list of reserved subnets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.InventoryManager;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers
{
    public class VoiceServiceWizardVerifier
    {
        /// <summary>
        /// Used to look up ports and the list of existing services; set only by the constructor.
        /// </summary>
        private INetworkConfigurator NetworkConfigurator { get; }
        public VoiceServiceWizardVerifier(INetworkConfigurator nc)
        {
            NetworkConfigurator = nc;
        }

        ///ranges from this list are reserved for MGMT and cannot be used
        readonly List<MaskedIpAddress> excludedRanges = new List<MaskedIpAddress>() { new MaskedIpAddress("172.30.20.0/24"), new MaskedIpAddress("172.30.30.0/24") };

        /// <summary>
        /// Verifies the DataHandler for consistency at the specified wizzard step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void VerifyDatahandler(IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            // Only the create and modify steps are verified; for any other step, result is left
            // untouched.
            if (wizardDataHandler.WizardData.WizardStep == (int)ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep.createService || wizardDataHandler.WizardData.WizardStep == (int)ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep.modifyService)
            {
                VerifyServiceParameters(wizardDataHandler, ref result);
                VerifyPortSelection(wizardDataHandler, ref result);
                // The mask and assignment checks run only if nothing failed so far, so a bad VLAN
                // or port choice is reported without follow-on IP errors.
                if (result.Success)
                {
                    VerifyIpRangeMask(wizardDataHandler, ref result);
                }
                if (result.Success)
                {
                    VerifyCardIpAssignment(wizardDataHandler, ref result);
                }

            }
        }

        /// <summary>
        /// Verifies the service parameters.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void VerifyServiceParameters(IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            // A service that is not VLAN based, or whose default VLAN is 0, 1 or 2, adds one
            // error; each port's egress convert VLAN must clear the same bound.
            if (!wizardDataHandler.VlanBased || wizardDataHandler.DefaultVlan < 3)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceRequiredVlanId));
            }
            foreach (var kvp in wizardDataHandler.VlanTagUntagConfigPerPort)
            {
                if (kvp.Value.EgressConvertVlan < 3)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceRequiredVlanTaggingUntaggingVlanId, kvp.Key, kvp.Value.EgressConvertVlan));
                }
            }
            // A routable service needs a gateway; an address that DefaultToNull turns into null
            // counts as missing.
            if (wizardDataHandler.IsRoutableService && wizardDataHandler.GatewayIpAddress.DefaultToNull() == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceInvalidGatewayIpAddress));
            }
        }

        /// <summary>
        /// Determines the address of the port paired with the specified FXS port.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns></returns>
        public static Address GetPairedPortAddress(INCVoiceServiceFxsPort port)
        {
            // Expects a name made of one letter and a number, such as "P3"; int.Parse throws on
            // any other suffix.
            var numberString = port.Name.Substring(1);
            var number = int.Parse(numberString);
            // Ports pair as 1 with 2, 3 with 4 and so on: "P3" gives 4 and "P4" gives 3, under the
            // same parent address.
            int pairedPortNumber = number % 2 == 0 ? number - 1 : number + 1;
            return Address.CreatePortAddress(port.Address.ParentAddress, "P" + pairedPortNumber);
        }

        /// <summary>
        /// Verifies the port selection.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void VerifyPortSelection(IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            var ports = wizardDataHandler.InsertedPorts.Select(p => NetworkConfigurator.FindPort(p)).ToList();
            var fxsPorts = ports.GetFxsPorts().ToList();
            foreach (var port in fxsPorts)
            {
                var otherPort = NetworkConfigurator.FindPort(GetPairedPortAddress(port));
                // These are services on the paired port other than the one being created or
                // modified; any such service splits the pair and adds one error for this FXS port.
                var otherPortServices = otherPort.Services.Where(s => !s.Address.Equals(wizardDataHandler.CreatedService)).ToList();
                if (otherPortServices.Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceVoicePortPairsShouldBeInTheSameService, port, port.Services.FirstOrDefault(), otherPort, otherPortServices.First()));
                }
            }
            var ethernetPorts = ports.GetEthernetPorts().ToList();

            // Outside ServerLess mode at least one Ethernet port is required, while ServerLess
            // forbids Ethernet ports below.
            if (!ethernetPorts.Any() && wizardDataHandler.SelectedMode != Mode.ServerLess)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceNoEthernetPortsSelected));
            }
            if (!fxsPorts.Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceNoFxsPortsSelected));
            }
            if (wizardDataHandler.SelectedMode == Mode.ServerLess)
            {
                // ServerLess allows at most 40 FXS ports, so selecting 41 adds an error.
                if (fxsPorts.Count() > 40)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceTooManyFxsPortsSelected, 40));
                }
                if (ethernetPorts.Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceTooManyEthPortsSelectedServeslessMode));
                }
            }
            else if (wizardDataHandler.IsRoutableService)
            {
                // Maps each FXS card of every other routable voice service to that service, so a
                // card can be looked up to find the service that already routes it.
                var allCardsRoutableServices = NetworkConfigurator.ServiceList.OfType<IVoiceService>().Where(s => !s.Address.Equals(wizardDataHandler.CreatedService)).Where(s => s.IsRoutableService)
                    .ToSelectManyReverseDictionary(s => s.GetFxsCards(), (s, card) => card, (s, card) => s);
                var myCards = fxsPorts.GetCards<ICard>().ToList();
                //check if cards of fxs ports of this service are already mapped to another service 
                var intersections = allCardsRoutableServices.Where(kvp => myCards.Contains(kvp.Key));
                // Adds one error for each card of this service's FXS ports that another routable
                // service already uses.
                foreach (var kvp in intersections)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceFxsCardTooManyRoutedVoiceServices, kvp.Key.Address, kvp.Value.Address));
                }
            }
        }


        /// <summary>
        /// Verifies the ip range mask.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void VerifyIpRangeMask(IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            // Nothing to check when DHCP is used or when no card has an assignment.
            if (!CheckStaticFxsIpConfiguration(wizardDataHandler))
            {
                return;
            }
            if (wizardDataHandler.IpAssignmentRangeNetworkMask.DefaultToNull() == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentRangeNetworkMaskNotSet));
                return;
            }
            var cardCount = wizardDataHandler.CardIpAddressAssignments.Count();
            // The mask must leave one usable host per card; a mask that offers 2 usable hosts with
            // 3 cards adds an error.
            if (wizardDataHandler.IpAssignmentRangeNetworkMask.UseableHosts() < cardCount)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentRangeNetworkMaskTooSmall, cardCount));
                return;
            }
        }

        /// <summary>
        /// Verifies the card ip assignment.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void VerifyCardIpAssignment(IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            
            // Skipped under the same DHCP or no-assignment condition as the mask check.
            if (!CheckStaticFxsIpConfiguration(wizardDataHandler))
            {
                return;
            }
            // A missing or too-small mask stops this check before the mask is cast and used to
            // build ranges below.
            VerifyIpRangeMask(wizardDataHandler, ref result);
            //break methodflow if mask is not valid because results can leed to invalid arguments
            if (!result.Success)
            {
                return;
            }
            //assignment for each card given
            foreach (var kvp in wizardDataHandler.CardIpAddressAssignments.Where(x => x.Value.DefaultToNull() == null))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceCardIpAssignmentNotConfigured, kvp.Key));
            }
            // Duplicates are found by grouping equal addresses and skipping the first in each
            // group; Distinct then reports each repeated address once, so a, b, a, a gives one
            // error for a.
            var assignmentIpAddresses = wizardDataHandler.CardIpAddressAssignments.Select(x => x.Value).ToList();
            //duplicate ip-address check
            foreach (var ip in assignmentIpAddresses.GroupBy(s => s).SelectMany(g => g.Skip(1)).Distinct())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceDuplicateIpAssignment, ip));
            }
            // The first card's address combined with the range mask defines the reference subnet
            // that all later checks use.
            var ipRange = new MaskedIpAddress(wizardDataHandler.CardIpAddressAssignments.First().Value, (IPAddress)wizardDataHandler.IpAssignmentRangeNetworkMask);

            //address and broadcast detection
            if (result.Success)
            {
                // A card address may not be the subnet's network or broadcast address, nor the
                // gateway when the service is routable.
                if (assignmentIpAddresses.Contains(ipRange.GetNetworkAddress()))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentIsNetworkAddress, ipRange.GetNetworkAddress()));
                }
                if (assignmentIpAddresses.Contains(ipRange.GetBroadcastAddress()))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentIsBroadcastAddress, ipRange.GetBroadcastAddress()));
                }
                if (wizardDataHandler.IsRoutableService && assignmentIpAddresses.Contains(wizardDataHandler.GatewayIpAddress))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceDuplicateIpAssignmentDefaultGateway, wizardDataHandler.GatewayIpAddress));
                }
            }

            //checking subnet membership for selected ip-addresses
            if (result.Success)
            {
                // The first assignment defines ipRange, so only the remaining assignments are
                // compared with it.
                foreach (var kvp in wizardDataHandler.CardIpAddressAssignments.Skip(1))
                {
                    if (!ipRange.IsInSameSubnet(new MaskedIpAddress(kvp.Value, (IPAddress)wizardDataHandler.IpAssignmentRangeNetworkMask)))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentNotInTheSameSubnetRange, kvp));
                    }
                }
            }
            //checking intersection with other services
            if (result.Success)
            {
                foreach (var service in NetworkConfigurator.ServiceList.OfType<IVoiceService>().
                    Where(s => !s.Address.Equals(wizardDataHandler.CreatedService)))
                {
                    // Only other voice services with static addressing are compared, and their
                    // assignment range must not overlap this one.
                    if (!service.UseDhcpIpConfiguration && ipRange.IntersectsSubnet(service.CardIpAssignmentRange))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentInTheSameSubnetRangeAsotherService, service));
                    }
                }
            }
            //checking for excluded subnets
            if (result.Success)
            {
                foreach (var excludedRange in excludedRanges)
                {
                    if (excludedRange.IntersectsSubnet(ipRange))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentIntersectsWithReservedRange, ipRange.ToString(), excludedRange.ToString()));
                        // Stops at the first reserved range that overlaps, so at most one such
                        // error is added.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the static FXS ip configuration.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <returns></returns>
        private bool CheckStaticFxsIpConfiguration(IVoiceServiceWizardDataHandler wizardDataHandler)
        {
            // True only for static addressing with at least one card assignment; both IP checks
            // return early otherwise.
            return !wizardDataHandler.UseDhcpIpConfiguration && wizardDataHandler.CardIpAddressAssignments.Any();
        }

    }
}
