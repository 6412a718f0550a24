/*
 * Persisted ids reserved when a trace starts, a maintenance domain offset and an L2CP row id,
 * reset to -1 once released.
 */
using BELROBEX.NetworkMonitor;

namespace BELROBEX.NetworkMonitor
{
    public class LspPingAndTracePersistentProperties : PersistentProperties
    {

        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int MaintenanceDomainIdOffset { get; set; }

        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int L2CpRowId { get; set; }
    }
}
