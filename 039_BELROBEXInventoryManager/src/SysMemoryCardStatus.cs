/*
 * Declares memory card status as an integer read-through property. Its three codes cover present
 * and OK, absent, and present with error.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class SysMemoryCardStatus : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// Values are 1 to 3.
        /// </summary>
        public enum Values
        {
            SysMemoryCardPresentAndOk = 1,
            SysMemoryCardNotPresent = 2,
            SysMemoryCardPresentAndError = 3
        }

        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }
}
