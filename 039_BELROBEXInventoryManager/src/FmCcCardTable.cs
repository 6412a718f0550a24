using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. It defines the table and value access
    /// FmCcCardTable
    /// </summary>
    public class FmCcCardTable
    {
        /// <summary>
        /// Prefix for all controller card columns, current, spare and upgrade values alike.
        /// </summary>
        public static string Oid
        {
            get { return DEFINES.SYSTEM_OID + ".6.1.3.1.2"; } 
        }
    }
}
