/*
 * Marks the card slot property as an Information property.
 */
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class CardSlot : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }
}
