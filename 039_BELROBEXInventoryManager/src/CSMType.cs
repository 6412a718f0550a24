/*
 * Declares the CSM type as a string property reported as PropertyType.Indication.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CSMType : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Indication;
        }
    }
}
