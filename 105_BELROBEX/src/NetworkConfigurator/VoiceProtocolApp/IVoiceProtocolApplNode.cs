using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;
using BELROBEX.NetworkConfigurator.VoiceService;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
    /// <summary>
    /// Interface implemented by the Voice Protocol Application Node.
    /// </summary>
    public interface IVoiceProtocolApplNode : INode
    {
        /// <summary>
        /// Unloads an IP ACL from the network.
        /// </summary>
        /// <param name="helper">the helper with all helping information.</param>
        /// <returns>Scenario with resulting actions.</returns>
        Scenario UnloadIpAcl(CreateVoiceProtocolAppHelper helper);

        /// <summary>
        /// Modifies the IP ACL in the network based on changes to this node.
        /// </summary>
        /// <param name="helper">the helper with all helping information.</param>
        /// <returns>Scenario with resulting actions.</returns>
        Scenario ModifyIpAcl(ModifyVoiceProtocolAppHelper helper);
    }
}
