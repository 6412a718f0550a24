/*
 * Plugs OSPF into the DDMib factory protocol helpers by passing the OSPF type name to the base
 * class, reporting its own class name as HelperType and listing VrfDDMibHandler as its only
 * prerequisite helper.
 */
using BELROBEX.NetworkConfigurator.DDMib;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    [N50DDMIBHelper]
    public class OSPFDDMibHandler : DDMibFactoryProtocolHelper<OSPF>
    {
        public OSPFDDMibHandler(BELROBEX.NetworkConfigurator.NetworkConfigurator nc) : base(nc, typeof(OSPF).Name)
        {
        }

        public override string HelperType
        {
            get { return typeof (OSPFDDMibHandler).Name; }
        }
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new[] { "VrfDDMibHandler" }; }
        }
    }
}
