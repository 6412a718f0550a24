using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// CcCurrentStatus with the SNMP access for CSM1.
    /// </summary>
    public class CcCurrentStatusCSM1SNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// Fixed row 0 is the first CSM, so no index is appended.
        /// </summary>
        public override string GetOid()
        {
            return FmCcCardTable.Oid + ".1.3.0";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
