/*
 * Fills in card IP addresses from a configured range when static addressing is used. DHCP setups
 * are skipped. A range start is required, and a missing one is an error except in server-less
 * mode. The verifier then checks the mask, and the step builds a queue of free addresses from the
 * start onward. It hands those addresses, in order, to each card whose address is not counted as
 * used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.InventoryManager;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps
{
	
	internal class GetDefaultCardIpAddressAssignmentWizardStep : AbstractVoiceServiceWizardStep
	{		
		public GetDefaultCardIpAddressAssignmentWizardStep(INetworkConfigurator nc)
			: base(nc) { }

		
		public override void HandleThisStep(IVoiceServiceWizardDataHandler wizardDataHandler, Common.Cookie cookie, ref MethodResult result)
		{
			if(wizardDataHandler.UseDhcpIpConfiguration)
			{
				return;
			}

			// DefaultToNull treats a default-valued address as unset. In server-less mode a
			// missing start is accepted without an error.
			if (wizardDataHandler.IpRangeStart.DefaultToNull() == null)
			{
				if (wizardDataHandler.SelectedMode != Mode.ServerLess)
					result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpRangeStartNotSet));
				return;
			}

			var wizardVerifier = new VoiceServiceWizardVerifier(NetworkConfigurator);
			wizardVerifier.VerifyIpRangeMask(wizardDataHandler, ref result);
			// Stops if the mask check, or anything recorded earlier, left the result failed.
			if(!result.Success)
			{
				return;
			}

			IList<IPAddress> used = new List<IPAddress>();
			//Create a list of all used ips that are not default to null
			if(wizardDataHandler.CardIpAddressAssignments.Any(kvp => kvp.Value.DefaultToNull() == null))
			{
				used = wizardDataHandler.CardIpAddressAssignments.Select(kvp => kvp.Value.DefaultToNull()).NonNulls().ToList();
			}
			//Create a list of all available ips for all cards
            var headerRange = new MaskedIpAddress(wizardDataHandler.IpRangeStart, wizardDataHandler.IpAssignmentRangeNetworkMask);
            // The network address is put in front so that SkipWhile still finds a start equal to
            // it. It is then removed again, so numbering begins at the first usable address. A
            // start outside the range leaves the queue empty.
            Queue<IPAddress> available = new Queue<IPAddress>(new[] { headerRange.GetNetworkAddress()}.Concat(headerRange.GetUsableIpRange()).SkipWhile(ip => !ip.Equals(wizardDataHandler.IpRangeStart)).Except(used).Except(new[] { headerRange.GetNetworkAddress()}));
			List<KeyValuePair<Address, IPAddress>> allCards = wizardDataHandler.CardIpAddressAssignments.Where(kvp => !used.Contains(kvp.Value)).ToList();

			//If there aren't enough available ips, insufficient ips available
			//For cards that have defaulted ips, assign them available ips
			if(allCards.Count > available.Count )
			{
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceIpAssignmentRangeNetworkMaskTooSmall, wizardDataHandler.IpRangeStart, wizardDataHandler.IpAssignmentRangeNetworkMask.GetCidr(), allCards.Count, available.Count));
				return;
			}
			foreach (var pair in allCards)
			{
				wizardDataHandler.CardIpAddressAssignmentDictionary[pair.Key] = available.Dequeue();
			}
        }
    }
}
