/*
 * Fills the wizard's AvailableServices with the addresses of services that can still take an IP
 * ACL. A service qualifies if it has no enabled IPACL protocol, reports CanBeUsedForIpAcl, and has
 * at least one inserted port implementing IIpAclPort. The list is rebuilt on every call and
 * replaces the previous one. It stays empty when the configurator has no service list.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;

    #endregion Using Directives

    public class GetAvailableIpAclServices : WizardStepHandler<IpAclDataHandler, IPACL>
    {
        #region Public Constructors

        public GetAvailableIpAclServices(INetworkConfigurator nc) : base(nc)
        {
        }
        #endregion Public Constructors

        #region Public Methods

        public override void HandleThisStep(IpAclDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var services = this.NetworkConfigurator.ServiceList;
            var list = new List<Address>();
            if (services != null)
            {
                foreach (var service in services)
                {
                    if ((false == service.IsProtocolEnabled("IPACL"))
                        && (service.CanBeUsedForIpAcl()))
                    {
                        // Check whether at least one port supports IPACLs
                        bool isValidService = false;
                        foreach (var p in service.InsertedPorts)
                        {
                            // Switch ports do not count for a parent service. A parent service
                            // whose only IIpAclPort ports are switch ports is therefore not
                            // offered.
                            if (p.IsSwitchPort && service.IsParentService)
                            {
                                continue;
                            }

                            if (p is IIpAclPort)
                            {
                                isValidService = true;
                                // One qualifying port is enough, so the scan stops at the first
                                // one found.
                                break;
                            }
                        }

                        if (isValidService)
                        {
                            list.AddIfNotInList(service.Address);
                        }
                    }
                }
            }

            wizardDataHandler.AvailableServices = list;
        }
        #endregion Public Methods
    }
}
