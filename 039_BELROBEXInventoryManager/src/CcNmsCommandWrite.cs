/*
 * Provides one shared command enum, default value and label lookup for three properties.
 * CcNmsCommand reads it through, CcNmsCommandWrite writes it as cached write-through, and
 * CcCommitDelay reuses it.
 */
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public abstract class NmsCommandBase : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// Numbered from 1, so SwitchToBackup is 7.
        /// </summary>
        public enum Values
        {
            Upgrade = 1,
            DoNotUpgrade,
            ClearErrors,
            Commit,
            Accept,
            ForceUpgrade,
            SwitchToBackup
        };
        /// <summary>
        /// Static in the base class, so every subclass shares this single table.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> enumToString;

        /// <summary>
        /// 1 selects Values.Upgrade.
        /// </summary>
        public override int GetDefaultValue()
        {
            return 1;
        }

        public override System.Collections.Generic.Dictionary<int, string> GetEnums()
        {
            // Built on the first call and reused on every later call through the null-coalescing
            // assignment.
            return enumToString ?? (enumToString = EnumHelper.GetValues<Values>());
        }
    }

    public class CcNmsCommand : NmsCommandBase
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }

    }

    public class CcNmsCommandWrite : NmsCommandBase
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.CachedWriteThrough;
        }
    }
}
