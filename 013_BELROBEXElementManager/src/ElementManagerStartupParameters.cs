using BELROBEX.UserManagement;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Values given to the element manager at start; every property can be set and none is checked
    /// here.
    /// </summary>
    public class ElementManagerStartupParameters
    {
        public int Id { get; set; }

        /// <summary>
        /// Reference to Inventory Manager used to get IP-address of nodes
        /// </summary>
        public IWCFInventoryManager InventoryManager { get; set; }

        public IWCFAlarmServer AlarmServer { get;set;}

        public IWCFLogServer LogServer { get;set;}

        public IWCFUserManagement UserManager { get; set; }

    }



}
