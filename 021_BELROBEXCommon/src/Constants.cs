namespace BELROBEX.Common
{
    /// <summary>
    /// Values with a fixed meaning for the components.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// No database entity (and no transaction): a row or context not yet given an id.
        /// </summary>
        public const int ENTITY_ID_UNDEF = -1;
    }
}
