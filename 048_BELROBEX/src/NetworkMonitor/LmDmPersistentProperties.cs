/*
 * Holds the two per-measurement resource ids that DmMeasurement allocates and persists on start
 * and resets to -1 after a verified stop.
 */
namespace BELROBEX.NetworkMonitor
{
    public class LmDmPersistentProperties : PersistentProperties
    {
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int MaintenanceDomainIdOffset { get; set; }

        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int L2CpRowId { get; set; }
    }
}
