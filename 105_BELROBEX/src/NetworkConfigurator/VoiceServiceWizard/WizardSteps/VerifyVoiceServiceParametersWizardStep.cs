/*
 * Validates the voice service parameters and, when that passes, fills in defaults. For static
 * addressing it picks a mask and a range start based on the ranges of the voice services already
 * known to the network configurator. In server-less mode it removes Ethernet ports from the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.Common.Extensions;
using BELROBEX.InventoryManager;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps
{
    
	internal class VerifyVoiceServiceParametersWizardStep : AbstractVoiceServiceWizardStep
    {
        public VerifyVoiceServiceParametersWizardStep(INetworkConfigurator nc)
            : base(nc) { }

        public override void HandleThisStep(IVoiceServiceWizardDataHandler wizardDataHandler, Common.Cookie cookie, ref MethodResult result)
        {
            var verifier = new Helpers.VoiceServiceWizardVerifier(NetworkConfigurator);
            verifier.VerifyServiceParameters(wizardDataHandler, ref result);
            // Defaults are filled in only when verification recorded no error.
            if (result.Success)
            {
                if (!wizardDataHandler.UseDhcpIpConfiguration)
                {
                    //If the mask is not specified, pick the existing mask
                    if (wizardDataHandler.IpAssignmentRangeNetworkMask == null)
                    {
                        var ipAssignments = NetworkConfigurator.ServiceList.OfType<IVoiceService>().Select(v => v.CardIpAssignmentRange).NonNulls().ToList();
                        //44903 Selected IP address ranges overlap
                        if (ipAssignments.Any() && ipAssignments.AllEqual((x, y) => x.Mask.Equals(y.Mask)))
                        {
                            wizardDataHandler.IpAssignmentRangeNetworkMask = ipAssignments[0].Mask;
                        }
                        else
                        {
                            wizardDataHandler.IpAssignmentRangeNetworkMask = IPAddress.Parse("255.255.255.0");
                        }
                    }

                    //If the ip range is not specified, pick the next available one
                    if (wizardDataHandler.IpRangeStart.DefaultToNull() == null)
                    {
	                    var ipAssignments =
		                    NetworkConfigurator.ServiceList.OfType<IVoiceService>()
		                                       .Select(v => v.CardIpAssignmentRange)
		                                       .NonNulls()
		                                       .ToList();
	                    if (ipAssignments.Any())
                        {
                            // Ranges are ordered by address and pushed onto a stack, so Pop yields
                            // the highest range first. The search therefore tries to place the new
                            // range after the highest existing one before falling back to lower
                            // ones.
                            var usedIpAssignments = new Stack<MaskedIpAddress>(ipAssignments.OrderBy(range => range.Address.ToInt()));                            
                            while (usedIpAssignments.Any())
                            {
                                var last = usedIpAssignments.Pop();
                                // The candidate is offset from the popped range's address by the
                                // larger of the two inverted masks, that is, by the host part of
                                // whichever range is wider.
                                var address = new IPAddress((last.Address.ToInt()  + Math.Max(~last.Mask.ToInt(), ~wizardDataHandler.IpAssignmentRangeNetworkMask.ToInt())).BackFromInt());
                                var nextRange = new MaskedIpAddress(address, wizardDataHandler.IpAssignmentRangeNetworkMask);
                                // A candidate is accepted only if it overlaps none of the existing
                                // ranges. If every popped range yields an overlap, the loop ends
                                // with IpRangeStart still unset.
                                if (ipAssignments.All(range => !range.IntersectsSubnet(nextRange)))
                                {
                                    //Use the first possible ip
                                    wizardDataHandler.IpRangeStart = nextRange.GetUsableIpRange().First();
                                    break;
                                }
                            }
                        }
                        else //There are no pre-existing ip assignments, pick a safe starting ip
                        {
                            wizardDataHandler.IpRangeStart = IPAddress.Parse("10.0.0.1");
                        }
                        
                    }
                }

                //Verify Serverless ports
                if (wizardDataHandler.SelectedMode == Mode.ServerLess)
                {
                    // OfType drops null FindPort results as well as non-Ethernet ports. The list
                    // is fully built before any RemovePort call.
                    foreach (INCVoiceServiceEthernetPort port in wizardDataHandler.SelectedPorts.Select(p => NetworkConfigurator.FindPort(p)).GetEthernetPorts().ToList())
                    {
                        
                        wizardDataHandler.RemovePort(port.Address);
                    }
                }
            }            
        }       
    }    
}
