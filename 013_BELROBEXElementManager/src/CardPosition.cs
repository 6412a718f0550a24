/*
 * Marks the card position property as an Information property.
 */
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class CardPosition : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }
}
