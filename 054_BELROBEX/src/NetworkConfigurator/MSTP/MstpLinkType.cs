namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// MSTP port link type
    /// </summary>
    public enum MstpLinkType
    {
        /// <summary>
        /// LinkTypeValue stores these positions, so PointToPoint is 0; reordering the members
        /// changes the meaning of saved data.
        /// </summary>
        PointToPoint,
        Shared,
        Auto
    }
}
