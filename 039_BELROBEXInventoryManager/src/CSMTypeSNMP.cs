using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// sysGeneralStatus CSMType version with the SNMP access.
    /// </summary>
    public class CSMTypeSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 3 of the general status table; the row index follows.
            return SysGeneralStatusTable.Oid + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }

        /// <summary>
        /// The CSM type is also reported through traps.
        /// </summary>
        public override bool HasTrap()
        {
            return true;
        }
    }
}
