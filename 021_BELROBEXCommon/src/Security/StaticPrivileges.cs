namespace BELROBEX.Common.Security
{
    /// <summary>
    /// The rights a user group can hold; the user database stores a right by its number.
    /// </summary>
    public enum StaticPrivileges
    {
        Database_Administration = 1,
        System_Administration = 2,
        User_Administration = 3,
        License_Administration = 4,
        DCN_Configuration = 5,
        Network_Hardware_Configuration = 6,
        Service_Configuration = 7,
        Custom_View_Configuration = 8,
        Protocols_Configuration = 9,
        View_Network = 10,
        View_OAM = 11,
        View_Event_logging = 12,
        View_Active_alarms = 13,
        ProtocolsMonitor = 14,
        Software_Downloading = 15,
        Advanced_Configuration = 16,
        Inventory_Tool = 17,
        MonitorTools = 18,
    }
}
