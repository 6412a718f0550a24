using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// ccCommitDelay with the SNMP access.
    /// </summary>
    public class CcCommitDelaySNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 8 of the common table, not the controller card table.
            return FmCommonTable.Oid + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
