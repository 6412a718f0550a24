/*
 * Marks the card type property as an Information property.
 */
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public class CardType : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }
}
