/*
 * Holds an integer card type paired with a Version, as a plain settable data holder.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CriticalIfmVersion
    {        
        public int IfmCardType { get; set; }
        
        public Version Version { get; set; }
    }
}
