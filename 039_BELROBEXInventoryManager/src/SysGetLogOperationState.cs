/*
 * Declares the log-retrieval operation state as a cached write-through integer property. Its two
 * codes, 1 for Running and 2 for Stopped, have translated labels.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    public class SysGetLogOperationState : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            Running=1,
            Stopped
        };

        /// <summary>
        /// Translated once, at static initialization, and then returned as the same instance by
        /// GetEnums.
        /// </summary>
        private static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string> { { (int)Values.Running, GuiTranslation.Translate("Running", ModuleType.InventoryManager) }, { (int)Values.Stopped, GuiTranslation.Translate("Stopped", ModuleType.InventoryManager) } };

        public override PropertyType GetPropertyType()
        {
            return PropertyType.CachedWriteThrough;
        }

        public override Dictionary<int, string> GetEnums()
        {
            return EnumToString;
        }
    }
}
