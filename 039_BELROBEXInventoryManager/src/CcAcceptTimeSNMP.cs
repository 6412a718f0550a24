using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// ccAcceptTime with the SNMP access.
    /// </summary>
    public class CcAcceptTimeSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 12 of the controller card table, index appended after the dot.
            return FmCcCardTable.Oid + ".1.12.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
        
        /// <summary>
        /// The device also reports changes of this value through traps.
        /// </summary>
        public override bool HasTrap()
        {
            return true;
        }
    }
}
