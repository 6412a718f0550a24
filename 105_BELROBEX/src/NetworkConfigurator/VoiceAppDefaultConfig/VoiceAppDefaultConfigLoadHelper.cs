/*
 * Load helper for the voice app default config protocol. It builds on the generic DDMib factory
 * protocol helper with the protocol type name, is marked with N50DDMIBHelper, and lists
 * XtranServiceLoadHelper as its prerequisite.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig
{
    [N50DDMIBHelper]
    public class VoiceAppDefaultConfigLoadHelper : DDMibFactoryProtocolHelper<VoiceAppDefaultConfig>
    {
        public VoiceAppDefaultConfigLoadHelper(INetworkConfigurator nc) : base(nc, VoiceAppDefaultConfig.ProtocolTypeName)
        {
        }

        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new[] {"XtranServiceLoadHelper"}; }
        }
    }
}
