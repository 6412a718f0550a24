using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// How a card's firmware version compares with the others of its type (the download version
    /// validation sets it); the values are in the order the client's VersionState shows them.
    /// </summary>
    public class VersionState : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            NoVersion,
            Validating,
            Info,
            Compatible,
            Incompatible,
            ErrorWhileValidating
        }

        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }
}
