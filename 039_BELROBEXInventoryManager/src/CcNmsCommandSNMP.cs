using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// ccNmsCommand with the SNMP access.
    /// </summary>
    public class CcNmsCommandSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 11 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
