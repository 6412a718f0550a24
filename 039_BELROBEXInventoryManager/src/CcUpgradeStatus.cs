/*
 * Declares an integer read-through upgrade status with fifteen numeric states. The display labels
 * are taken from the enum member names themselves, not from translations.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class CcUpgradeStatus : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// The codes run from 1 to 15 without gaps; the label table has one entry per member.
        /// </summary>
        public enum Values
        {
            NoUpgradePlanned = 1,
            UpgradeReady = 2,
            DontNeedUpgrade = 3,
            Upgrading = 4,
            FtpGetFailed = 5,
            UpgradeFailedInvalidLoad = 6,
            UpgradeFailedWriteError = 7,
            WaitForCommit = 8,
            WaitForAccept = 9,
            UpgradingFtpWait = 10,
            Rebooting = 11,
            CommitFailed = 12,
            UpgradeFailedIpFail = 13,
            FtpLoginFailed = 14,
            UpgradeFailedNomem = 15
        };

        /// <summary>
        /// Left null until GetEnums first runs.
        /// </summary>
        private static Dictionary<int, string> enumToString;

        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }

        public override int GetDefaultValue()
        {
            return 1;
        }

        public override Dictionary<int, string> GetEnums()
        {
            // The table is built only once, on the first call.
            if (enumToString == null)
            {
                enumToString = new Dictionary<int, string>();

                // Iterates the enum's values; each one is unboxed to its integer code.
                foreach (int valueInt in Enum.GetValues(typeof(Values)))
                {
                    // Stores the member name as the label, so code 5 shows as "FtpGetFailed".
                    enumToString.Add(valueInt, Enum.GetName(typeof(Values), valueInt));
                }
            }
            return enumToString;
        }
    }
}
