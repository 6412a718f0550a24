using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// ccAutoFallback with the SNMP access.
    /// </summary>
    public class CcAutoFallbackSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 10 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
