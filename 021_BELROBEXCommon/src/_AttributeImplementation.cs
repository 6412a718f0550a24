/*
 * Defines explicitly numbered enums for address subtypes, address kinds, alarm components and
 * alarm severities.
 */
namespace BELROBEX.Common
{
    /// <summary>
    /// Every value is explicit, so inserting a member does not renumber the others; Unknown is 10
    /// and later members go on from 11.
    /// </summary>
    public enum AddressSubtypes
    {
        PORT = 0,
        LAG = 1,
        ELAN = 2,
        SLAN = 3,
        TUNNEL = 4,
        VLAN = 5,
        CHANNEL = 6,
        ETHERNET = 7,
        E1 = 8,
        SHDSL = 9,
        Unknown = 10,
        APPLICATION = 11,
        eFunction_coreSwitch = 12,
        eFunction_coreSwitchMayBeACrossConnect = 13,
        SIM = 14,
    }

    public enum AddressType
    {
        AllNodesAddress = 0,
        NodeAddress = 1,
        PortAddress = 2,
        CardAddress = 3,
        ExternalLanAddress = 4,
        ServiceAddress = 5,
        ProtocolAddress = 6,
        NetworkAddress = 7,
        LinkAddress = 8,
        AllLinksAddress = 9,
        GenericAddress = 10,
        RightAddress = 11,
        OmsAddress = 12,
        RootAddress = 13,
        MeasurementAddress = 14,
        ResultAddress = 15,
        AllGroupsAddress = 16,
        GroupAddress = 17,
        Unknown = 18,
        ReportAddress = 19,
    }

    public enum AlarmComponents
    {
        NSM = 0,
        CC = 1,
        IFC = 2,
        NODE = 3,
        LANLINK = 4,
    }

    /// <summary>
    /// Numbers rise in the listed order, so a check such as severity &gt;= Major selects Major and
    /// Critical.
    /// </summary>
    public enum AlarmSeverity
    {
        None = 0,
        Indeterminate = 1,
        Warning = 2,
        Minor = 3,
        Major = 4,
        Critical = 5,
    }
}
