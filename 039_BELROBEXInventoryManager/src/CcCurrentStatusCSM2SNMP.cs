using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// CcCurrentStatus with the SNMP access for CSM2.
    /// </summary>
    public class CcCurrentStatusCSM2SNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Fixed row 1 is the second CSM; CSM1 uses row 0 of the same column.
            return FmCcCardTable.Oid + ".1.3.1";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
