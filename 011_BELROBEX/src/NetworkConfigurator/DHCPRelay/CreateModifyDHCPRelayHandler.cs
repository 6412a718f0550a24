/*
 * Applies the wizard's collected settings to a DHCP relay. It builds a new relay on the selected
 * virtual router, or, when modifying, reuses the relay found at CreatedProtocol. Only if
 * validation and that step succeed are the servers, relay information option and reforward
 * policies copied in. The relay's address is then written back to the data handler, and the
 * post-creation or post-modification actions run.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Layer2;
using ReforwardPolicy = BELROBEX.NetworkConfigurator.DHCPRelay.DHCPRelay.ReforwardPolicy;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class CreateModifyDHCPRelayHandler : DHCPRelayWizardStepHandler
    {
        public CreateModifyDHCPRelayHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override sealed void HandleThisStep(IDHCPRelayDataHandler wizardDataHandler, Cookie cookie,
                                                   ref MethodResult result)
        {
            if(!wizardDataHandler.IsValid(ref result))
            {
                return;
            }

            // Reset after validation, so only errors from building or finding the protocol decide
            // whether the settings are applied.
            result = MethodResult.OK;

            if (!wizardDataHandler.IsModifying)
            {
                Protocol = InitializeDHCPProtocol(wizardDataHandler, ref result);
            }
            else
            {
                Protocol = FindElement<IDHCPRelay>(wizardDataHandler.CreatedProtocol);
            }

            if (result.Success)
            {
                Protocol.CreationMode = !wizardDataHandler.IsModifying;
                Protocol.DHCPServers = wizardDataHandler.DHCPServers;
                Protocol.RelayInformationOption = wizardDataHandler.RelayInformationOption;
                // Empties the existing dictionary instance before a new one is assigned below, so
                // any other holder of the old instance also sees it empty.
                Protocol.ReforwardPolicies.Clear();
                Dictionary<IVrfEnabledInterface, ReforwardPolicy> policies = new Dictionary<IVrfEnabledInterface, ReforwardPolicy>();
                // Policies arrive keyed by interface address, and each one is mapped to the
                // service with that address; First throws if none matches. Entries whose service
                // is not an IVrfEnabledInterface are dropped, e.g. two addresses where only one is
                // VRF-enabled yield a one-entry dictionary.
                foreach (var policy in wizardDataHandler.ReforwardPolicy)
                {
                    var service = NetworkConfigurator.ServiceList
                                    .First(s => s.Address.Equals(policy.Key));
                    if(service is IVrfEnabledInterface)
                       policies.Add(service as IVrfEnabledInterface, policy.Value);
                }
                Protocol.ReforwardPolicies = policies;
                // Written back so a later step, such as retrieval, can find this protocol by
                // address.
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                
                AddChangedElement(Protocol);

                if (wizardDataHandler.IsModifying)
                {
                    Protocol.DoPostModificationActions(cookie, ref result);
                }
                else
                {
                    Protocol.DoPostCreationActions(cookie, ref result);
                }
            }
        }
    }
}
