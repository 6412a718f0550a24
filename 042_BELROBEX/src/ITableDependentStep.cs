namespace BELROBEX
{
    /// <summary>
    /// A step that depends on a table names that table.
    /// </summary>
    public interface ITableDependentStep
    {
        /// <summary>
        /// Get the name of the table the step depends on.
        /// </summary>
        /// <returns>Name of table.</returns>
        string TableName { get; }
    }
}
