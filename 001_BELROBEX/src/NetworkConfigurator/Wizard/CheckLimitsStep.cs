/*
 * Checks the IP ACL rule capacity of each device that owns a port in the wizard's port
 * configuration. For each device it adds the rules already in use by other enabled lists to the
 * rules the wizard wants to add, and reports an error if the device's maximum would be exceeded.
 * Devices are visited once each, taken from the distinct LoadOwner addresses. An owner not found
 * as an IIpAclEnabledElementWithPortBitmapSupport is skipped. Errors are only added to the shared
 * result, so callers must test result.Success afterwards.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.NetworkConfigurator.AclIpXtran;
    using BELROBEX.NetworkConfigurator.Interface;
    using System.Linq;
    using BELROBEX.Common;

    #endregion Using Directives

    public class CheckLimitsStep : IpAclXtranWizardStep
    {
        #region Public Constructors

        public CheckLimitsStep(INetworkConfigurator owner) : base(owner)
        {

        }
        #endregion Public Constructors

        #region Public Methods

        public override void HandleThisStep(IpAclDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            foreach (Address loadOwnerAddress in wizardDataHandler.PortConfiguration.Select(c => c.LoadOwner).Distinct())
            {
                // Check rules
                var element = NetworkConfigurator.FindElement<IIpAclEnabledElementWithPortBitmapSupport>(loadOwnerAddress);
                if (element != null)
                {
                    int usedRules = 0;

                    // Add the rules per port for each ACL
                    foreach (BELROBEX.NetworkConfigurator.AclIpXtran.IPACL acl in element.GetEnabledProtocols<BELROBEX.NetworkConfigurator.AclIpXtran.IPACL>().
                        Where(p => false == p.Address.Equals(wizardDataHandler.CreatedProtocol)))
                    {
                        // CombinedRules is indexed by this element, so each list contributes only
                        // its rules on this device. The list whose address equals CreatedProtocol
                        // is filtered out above, and the wizard's port rules are counted in its
                        // place below.
                        usedRules += acl.CombinedRules[element].Values.Count;
                    }

                    // Add the additional rules that are configured in this wizard
                    usedRules += wizardDataHandler.PortConfiguration.Where(c => c.LoadOwner.Equals(loadOwnerAddress)).
                        SelectMany(p => p.Rules).Count();

                    // Check whether the element supports all rules
                    if (element.MaxNumberIPAclRules - usedRules < 0)
                    {
                        // For example, a limit of 10 with 7 rules from other lists and 4 from the
                        // wizard gives 10 - 11 = -1, so one error is reported for this device.
                        // Exactly 10 rules in use passes.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.ipAclMaxAmountOfRulesReached,
                            loadOwnerAddress, element.MaxNumberIPAclRules));
                    }
                }
            }
        }
        #endregion Public Methods
   }
}
