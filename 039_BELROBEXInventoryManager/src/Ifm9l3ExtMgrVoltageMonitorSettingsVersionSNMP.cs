using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// Ifm9l3ExtMgrVoltageMonitorStatusTable version with the SNMP access.
    /// </summary>
    public class Ifm9l3ExtMgrVoltageMonitorSettingsVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 4 of the voltage monitor table; the row index follows the trailing dot.
            return Ifm9l3ExtMgrVoltageMonitorStatusTable.Oid + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            // The settings version is read as a string.
            return SNMPType.OctetString;
        }
    }
}
