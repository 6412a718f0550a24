namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Identifies the module to the domain model.
    /// </summary>
    public enum ModuleId
    {
        /// <summary>
        /// Value fixed by the domain model to identify this module; changing it breaks the mapping
        /// of stored and routed elements.
        /// </summary>
        NetworkMonitor = 11
    }

    /// <summary>
    /// Tells how a property value is stored. Values are persisted by position, so reordering
    /// members changes how existing rows are read.
    /// </summary>
    public enum PropertySerializationType
    {
        IntProp,
        BoolProp,
        StringProp,
        IntListProp,
        BoolListProp,
        StringListProp
    }
}
