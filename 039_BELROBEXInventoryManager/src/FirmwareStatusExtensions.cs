using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// The firmware facts of controllers (CSMs) and interface cards that the upgrade checks
    /// compare: versions (text read from the element, as System.Version), upgrade state and kind.
    /// </summary>
    public static class FirmwareStatusExtensions
    {
        public static bool IsCsm(this NetworkElementIM element)
        {
            return element is CSMMeasuredModel;
        }

        public static bool IsCardOfType(this NetworkElementIM element, int cardType)
        {
            MethodResult result = new MethodResult();
            return element is CardMeasuredModel card && card.GetMeasuredCardType(ref result) == cardType && result.Success;
        }

        public static Version GetBackupFirmwareVersion(this NetworkElementIM element, ref MethodResult result)
        {
            return ReadVersion(element.BackupVersionProperty, ref result);
        }

        /// <summary>
        /// No critical version is configured for any card: Version 0.0 is below every version.
        /// </summary>
        public static IfmFirmwareStatusInfo ToIfmFirmwareStatusInfo(this NetworkElementIM element, ref MethodResult result)
        {
            return new IfmFirmwareStatusInfo(
                element.GetElementAddress(),
                element.IsCsm() ? IfmFirmwareStatusInfo.ElementType.csm : IfmFirmwareStatusInfo.ElementType.ifm,
                ToUpgradeState(element.CurrentUpgradeStateProperty, ref result),
                ReadVersion(element.CurrentVersionProperty, ref result),
                ReadVersion(element.UpgradeVersionProperty, ref result),
                new Version(0, 0));
        }

        public static Dictionary<Address, IfmFirmwareStatusInfo> GetFirmwareStatusInfo(this IEnumerable<NetworkElementIM> elements, ref MethodResult result)
        {
            var infos = new Dictionary<Address, IfmFirmwareStatusInfo>();
            foreach (NetworkElementIM element in elements)
            {
                infos[element.GetElementAddress()] = element.ToIfmFirmwareStatusInfo(ref result);
            }
            return infos;
        }

        private static IfmFirmwareStatusInfo.UpgradeState ToUpgradeState(PropertyIM<int> property, ref MethodResult result)
        {
            if (property == null)
            {
                return IfmFirmwareStatusInfo.UpgradeState.NoUpgradePlanned;
            }
            NullableValue<int> value = property.GetValue(Selection.Measured);
            if (value.ValueNotValid)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
            }
            switch ((CcUpgradeStatus.Values)value.Value)
            {
                case CcUpgradeStatus.Values.NoUpgradePlanned:
                    return IfmFirmwareStatusInfo.UpgradeState.NoUpgradePlanned;
                case CcUpgradeStatus.Values.WaitForCommit:
                    return IfmFirmwareStatusInfo.UpgradeState.WaitForCommit;
                case CcUpgradeStatus.Values.WaitForAccept:
                    return IfmFirmwareStatusInfo.UpgradeState.WaitForAccept;
                default:
                    return IfmFirmwareStatusInfo.UpgradeState.AnyOtherState;
            }
        }

        /// <summary>
        /// A version text that does not parse gives 0.0 and a propertyValueNotValid error.
        /// </summary>
        private static Version ReadVersion(PropertyIM<string> property, ref MethodResult result)
        {
            NullableValue<string> value = property?.GetValue(Selection.Measured);
            Version version;
            if (value == null || value.ValueNotValid || !Version.TryParse(value.Value, out version))
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                return new Version(0, 0);
            }
            return version;
        }
    }
}
