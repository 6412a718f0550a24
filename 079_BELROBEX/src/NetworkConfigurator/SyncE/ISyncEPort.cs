using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// A port that takes part in Sync Ethernet (SyncE): the wizard lists the SyncE ports of an ISyncENode.
    /// </summary>
    public interface ISyncEPort : INCPort
    {
    }
}
