/*
 * Declares a database-backed string property whose default is an empty string.
 */
namespace BELROBEX.InventoryManager
{
    using Common;

    public class RedundantIpAddress : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        /// <summary>
        /// An empty value makes the redundant gateway setter skip its route update.
        /// </summary>
        public override string GetDefaultValue()
        {
            return string.Empty;
        }
    }
}
