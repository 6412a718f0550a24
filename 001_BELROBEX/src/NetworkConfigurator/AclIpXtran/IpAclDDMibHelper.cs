/*
 * Ties the DD-MIB factory helper for the IP ACL protocol to that protocol's type name.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.AclIpXtran
{
    [N50DDMIBHelper]
    public class IpAclDDMibHelper : DDMibFactoryProtocolHelper<IPACL>
    {
        public IpAclDDMibHelper(INetworkConfigurator nc) : base(nc, IPACL.ProtocolTypeName)
        {
        }

        /// <summary>
        /// Names XtranServiceLoadHelper as the one prerequisite helper.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers => new[] {"XtranServiceLoadHelper"};
    }
}
