/*
 * Declares the detected extension card type as an integer indication property with three coded
 * values.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    public class Ifm9l3ExtMgrDetectedCardType : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Indication;
        }

        /// <summary>
        /// Unlike the other enums here, this one starts at 0, for an undefined type.
        /// </summary>
        public enum Values
        {
            xtranExtCardTypeUNDEFINED = 0,
            xtranExtCardTypeEMPTY = 1,
            xtranExtCardType9L3EAL = 2
        };
    }
}
