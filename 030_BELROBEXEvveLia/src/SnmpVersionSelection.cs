namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The SNMP version chosen for a DCN entry point, as the index of the selection
    /// (SelectedSnmpProtocol): SNMPv2 with a community, SNMPv3 with a user and its passwords.
    /// </summary>
    public enum SnmpVersionSelection
    {
        Snmpv2,
        Snmpv3
    }
}
