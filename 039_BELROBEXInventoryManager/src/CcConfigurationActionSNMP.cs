using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// ccConfigurationAction with the SNMP access.
    /// </summary>
    public class CcConfigurationActionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 13 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.13.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
