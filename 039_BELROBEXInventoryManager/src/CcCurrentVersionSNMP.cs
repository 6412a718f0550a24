using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// CcCurrentVersion with the SNMP access.
    /// </summary>
    public class CcCurrentVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 2 of the controller card table; row index follows.
            return FmCcCardTable.Oid + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            // The version is carried as text.
            return SNMPType.OctetString;
        }
    }
}
