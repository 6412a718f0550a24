namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// The maintenance domain levels of Ethernet OAM (IEEE 802.1ag): 0 to 7.
    /// </summary>
    public enum MaintenanceDomainLevel
    {
        Level0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7
    }
}
