namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Error codes common to the network management servers that the GUI model tells apart. No
    /// server of the sources reports a missing cookie with a code of its own, so the code is the
    /// unset one.
    /// </summary>
    public enum NMSCommonErrorCodes : uint
    {
        ERR_COOKIE_NOT_FOUND
    }
}
