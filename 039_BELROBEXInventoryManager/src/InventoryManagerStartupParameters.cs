using System.Collections.Generic;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Values given to the inventory manager at start. A server left null is looked up in the
    /// configuration database (element managers: discovered); a null SNMP manager lets each entry
    /// point make its own.
    /// </summary>
    public class InventoryManagerStartupParameters
    {
        public ISNMP SnmpManager { get; set; }

        public IWCFLogServer LogServer { get; set; }

        public IWCFAlarmServer AlarmServer { get; set; }

        public IWCFUserManagement UserManager { get; set; }

        public IWCFFtpServer FtpServer { get; set; }

        /// <summary>
        /// The element managers by component id, instead of those configured in the database.
        /// </summary>
        public Dictionary<int, IWCFElementManager> ElementManagers { get; set; }
    }
}
