/*
 * Declares an integer read-through property with a fixed set of configuration actions and a
 * default. Each action has a translated label.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.InventoryManager
{
    public class CcConfigurationAction : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// Built once, when the class is first used, so the labels come from the translation active
        /// at that moment.
        /// </summary>
        private static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>() {
                {(int) Values.Keepconfig, GuiTranslation.Translate("Keepconfig", ModuleType.InventoryManager)},
                {(int) Values.Clearconfig, GuiTranslation.Translate("Clearconfig", ModuleType.InventoryManager)},
                {(int) Values.Resetconfig, GuiTranslation.Translate("Resetconfig", ModuleType.InventoryManager)},
            };
        /// <summary>
        /// Numbering starts at 1, so the values are Keepconfig 1, Clearconfig 2 and Resetconfig 3.
        /// </summary>
        public enum Values
        {
            Keepconfig = 1,
            Clearconfig,
            Resetconfig
        }

        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }

        /// <summary>
        /// 1 selects Values.Keepconfig.
        /// </summary>
        public override int GetDefaultValue()
        {
            return 1;
        }
    }
}
