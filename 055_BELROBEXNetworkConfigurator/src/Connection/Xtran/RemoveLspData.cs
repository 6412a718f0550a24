/*
 * Parameters for removing an LSP: BaseLspData plus tunnel and node IDs, the cross-connection
 * index, the tunnel instance and VPLS identifiers, with no logic.
 */
namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    using BELROBEX.NetworkConfigurator.ServiceWizard;

    public class RemoveLspData : BaseLspData
    {
        public uint TunnelId { get; set; }
        public int StartNodeId { get; set; }
        public int EndNodeId { get; set; }
        public uint CrossConnectionIndex { get; set; }

        public int VplsId { get; set; }
        public int VplsVlanIndex { get; set; }
        public int VplsVlanId { get; set; }
        public uint TunnelInstanceId { get; set; }
    }
}
