/*
 * Writes one table row's SNMP integer value under the parent table's OID, with enabled and
 * disabled as the defined values.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager.Nx0
{
    public class FsDot1qPortGvrpStatus : WriteThrough<int>
    {
        public FsDot1qPortGvrpStatus(PropertyTable parent, string rowIndex)
            : base(parent,rowIndex)
        {

        }
        public override string GetOid()
        {
            // Appends this column's suffix to the table OID, ending with a dot.
            return base.Table.GetOid() + ".1.4.";
        }
        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }

        public enum Values { enabled = 1, disabled = 2 };
    }
}
