/*
 * Declares hardware presence as an integer indication property. Its two codes map to translated
 * labels in one static table.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    public class Ifm9l3ExtMgrHardwarePresent : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Indication;
        }

        public enum Values
        {
            present = 1,
            notPresent = 2
        };

        /// <summary>
        /// Built during static initialization, so the labels are translated once, on the type's
        /// first use: 1 maps to "Present" and 2 to "NotPresent".
        /// </summary>
        private static Dictionary<int, string> enumToString = new Dictionary<int, string>
            {
                {(int)Values.present, GuiTranslation.Translate("Present", ModuleType.InventoryManager)},
                {(int)Values.notPresent, GuiTranslation.Translate("NotPresent", ModuleType.InventoryManager)}
            };

        public override Dictionary<int, string> GetEnums()
        {
            return enumToString;
        }
    }
}
