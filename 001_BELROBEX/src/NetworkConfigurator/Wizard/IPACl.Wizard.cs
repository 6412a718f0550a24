/*
 * Serves as the base for IP ACL wizard steps, moving the step's IPACL protocol to and from the
 * address-based IpAclDataHandler. SerializeToWizardData flattens live elements into addresses.
 * DeserializeFromWizardData goes the other way: it finds or creates the protocol, applies the
 * stored port configuration and, if asked, validates it, passing errors back through the shared
 * MethodResult.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public abstract class IpAclXtranWizardStep : WizardStepHandler<IpAclDataHandler, IPACL>
    {
        protected IpAclXtranWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Requires Protocol to be set, since it is read without a null check.
        /// </summary>
        protected void SerializeToWizardData(IpAclDataHandler dataHandler)
        {
            dataHandler.CreatedProtocol = Protocol.Address;
            dataHandler.SelectedService = Protocol.Service.Address;
            dataHandler.PortConfiguration = Protocol.Configuration;
            // Rebuilds CombinedRules keyed by element address, with each rule's port list reduced
            // to addresses, so the data holds no live objects.
            Dictionary<Address, Dictionary<IpAclRule, List<Address>>> dictRuleAddresses = new Dictionary<Address, Dictionary<IpAclRule, List<Address>>>();
            foreach (var pair in Protocol.CombinedRules)
            {
                Dictionary<IpAclRule, List<Address>> dictRulePorts = new Dictionary<IpAclRule, List<Address>>();
                foreach (var pair1 in pair.Value)
                {
                    var addresses = pair1.Value.ToAddressList();
                    dictRulePorts.AddIfNotExists(pair1.Key, addresses);
                }
                dictRuleAddresses.AddIfNotExists(pair.Key.Address, dictRulePorts);
            }
            dataHandler.CombinedRules = dictRuleAddresses;
            // PortConfiguration must be assigned first, because both splits read it. Switch ports
            // are the configured ports found among all switch ports. The CSM list is what remains
            // after removing switch, backend switch and virtual ports. Intersect and Except also
            // drop duplicate addresses.
            dataHandler.SwitchPortsInService = dataHandler.PortConfiguration.Select(p => p.PortAddress).Intersect(NetworkConfigurator.AllSwitchPorts.Select(p => p.Address)).ToList();
            dataHandler.CSMPortsInService = dataHandler.PortConfiguration.Select(p => p.PortAddress).Except(NetworkConfigurator.AllSwitchPorts.Select(p => p.Address)).ToList();
            dataHandler.CSMPortsInService = dataHandler.CSMPortsInService.Except(NetworkConfigurator.AllBackendSwitchPorts.Select(p => p.Address)).ToList();
            dataHandler.CSMPortsInService = dataHandler.CSMPortsInService.Except(NetworkConfigurator.AllVirtualPorts.Select(p => p.Address)).ToList();
        }


        protected void DeserializeFromWizardData(IpAclDataHandler dataHandler, bool checkValid, ref MethodResult result)
        {
            // With a stored protocol address, the existing protocol is looked up; otherwise a new
            // one is created for the selected service.
            if (dataHandler.CreatedProtocol != null)
            {
                Protocol = FindElement<IPACL>(dataHandler.CreatedProtocol);
                if (Protocol == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.CreatedProtocol));
                }
            }
            else
            {
                var service = FindElement<BELROBEX.NetworkConfigurator.Service.IService>(dataHandler.SelectedService);
                if (service == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.SelectedService));
                }
                else if (service.GetEnabledProtocols<IPACL>(IPACL.ProtocolTypeName).Count > 0)
                {
                    // A service may hold only one enabled IPACL, so a second one is refused.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.ipAclOnlyOneProtocolAllowedPerService, service.Address));
                }
                else
                {
                    Protocol = new IPACL(NetworkConfigurator, service, ref result);
                }
            }
            // Configuration and validation run only while a protocol exists and result still
            // reports success, so an earlier error skips them.
            if ((Protocol != null) && result.Success)
            {
                Protocol.SetPortConfiguration(dataHandler.PortConfiguration, ref result);
            }
            if ((Protocol != null) && result.Success && checkValid)
            {
                Protocol.IsValidConfiguration(ref result);
            }
        }
    }
}
