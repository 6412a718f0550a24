/*
 * Declares an integer read-through status property whose five numeric codes map to translated
 * display labels. GetEnums hands out one static table shared by every instance.
 */
using BELROBEX.Common;
using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    public class CcCurrentStatus : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }

        /// <summary>
        /// The codes run from 1 to 5; a value outside this range has no entry in the label table.
        /// </summary>
        public enum Values
        {
            upToDate = 1,
            notUpToDate = 2,
            notUpToDateSwitchoverFailed = 3,
            noLoad = 4, 
            incompatible = 5 
        };

        /// <summary>
        /// Filled during static initialization, so each label is translated once, when the type is
        /// first touched, and later language changes are not reflected.
        /// </summary>
        private static Dictionary<int, string> enumToString = new Dictionary<int, string>
        {
            {(int)Values.upToDate, GuiTranslation.Translate("upToDate", ModuleType.InventoryManager)},
            {(int)Values.notUpToDate, GuiTranslation.Translate("NotUpToDate", ModuleType.InventoryManager)},
            {(int)Values.notUpToDateSwitchoverFailed, GuiTranslation.Translate("notUpToDateSwitchoverFailed", ModuleType.InventoryManager)},
            {(int)Values.noLoad, GuiTranslation.Translate("noLoad", ModuleType.InventoryManager)},
            {(int)Values.incompatible, GuiTranslation.Translate("incompatible", ModuleType.InventoryManager)}
        };

        /// <summary>
        /// Returns the shared dictionary itself, so callers that modify it change the labels for
        /// every instance.
        /// </summary>
        public override Dictionary<int, string> GetEnums()
        {
            return enumToString;
        }
    }
}
