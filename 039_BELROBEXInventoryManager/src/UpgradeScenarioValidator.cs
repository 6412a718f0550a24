/*
 * Decides whether a firmware upgrade of one element may go ahead, given the states of related
 * elements. IsValidUpgrade sends csm elements to the CSM check, which reads the card map, and all
 * others to the IFM check, which reads the CSM map. Each check first accepts every version move
 * that does not cross the element's critical version in the direction it guards. It then scans the
 * other map for entries whose versions, upgrade state or absence from the commit list conflict. On
 * a conflict it adds one NCErrorCode to result and returns false.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class UpgradeScenarioValidator
    {
        public bool IsValidUpgrade(IEnumerable<Address> networkElementsThatWillBeCommited, IfmFirmwareStatusInfo elementFirmwareStatusInfo,
            Dictionary<Address, IfmFirmwareStatusInfo> csmElementUpgradeInfo, Dictionary<Address, IfmFirmwareStatusInfo> cardElementUpgradeInfo, ref MethodResult result)
        {
            // Accepted upgrades add nothing to result; it only gains an error code on rejection.
            // The CSM check never reads csmElementUpgradeInfo and the IFM check never reads
            // cardElementUpgradeInfo.
            return elementFirmwareStatusInfo.ElementIFMType == IfmFirmwareStatusInfo.ElementType.csm ? IsValidUpgradeForCsm(networkElementsThatWillBeCommited, elementFirmwareStatusInfo,
                cardElementUpgradeInfo, result) : IsValidUpgradeForIfm(networkElementsThatWillBeCommited, elementFirmwareStatusInfo, csmElementUpgradeInfo, result);
        }

        private bool IsValidUpgradeForIfm(IEnumerable<Address> networkElementsThatWillBeCommited, IfmFirmwareStatusInfo elementFirmwareStatusInfo, Dictionary<Address, IfmFirmwareStatusInfo> csmElementUpgradeInfo, MethodResult result)
        {
            // Versions are compared with System.Version operators against this element's own
            // CriticalVersion.
            var newVersion = elementFirmwareStatusInfo.UpgradeVersion;
            var previousVersion = elementFirmwareStatusInfo.CurrentVersion;

            if (newVersion < elementFirmwareStatusInfo.CriticalVersion)
            {
                return true;
            }

            if (newVersion >= elementFirmwareStatusInfo.CriticalVersion && previousVersion >= elementFirmwareStatusInfo.CriticalVersion)
            {
                return true;
            }

            // With all three versions set, this condition fails only when the IFM moves from below
            // critical to at or above it. E.g. current 1.0, upgrade 2.0, critical 1.5; only that
            // case reaches the CSM scans.
            if (!(newVersion >= elementFirmwareStatusInfo.CriticalVersion
                && previousVersion < elementFirmwareStatusInfo.CriticalVersion))
            {
                return true;
            }

            // Each flag tests every CSM entry against that entry's own critical version. An empty
            // map leaves all four false, so the upgrade is accepted.
            var problemWithIfm = csmElementUpgradeInfo.Any(c => c.Value.CurrentVersion < c.Value.CriticalVersion && c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.NoUpgradePlanned);

            // Any CSM in AnyOtherState or WaitForAccept blocks, whatever its versions.
            var problemWithCard = csmElementUpgradeInfo.Any(c => c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.AnyOtherState ||
                                                                 c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForAccept);

            // A CSM still below its critical version must be in the commit list. E.g. a CSM at 1.0
            // with critical 1.5 that is not committed sets this flag.
            var problemWithCarrierBoard = csmElementUpgradeInfo.Any(c => c.Value.CurrentVersion < c.Value.CriticalVersion && !networkElementsThatWillBeCommited.Contains(c.Value.ElementAddress));


            // A CSM being committed whose pending upgrade stays below critical also blocks.
            var unsafeCarrierBoardFound = csmElementUpgradeInfo.Any(c => c.Value.UpgradeVersion < c.Value.CriticalVersion && 
                c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForCommit && 
                networkElementsThatWillBeCommited.Contains(c.Value.ElementAddress));

            // The upgrade-state problem is checked before the version problems, so when both apply
            // only FirmWareUpgradeStatusNotValid is added.
            if (problemWithCard)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.FirmWareUpgradeStatusNotValid));
                return false;
            }

            if (problemWithIfm || unsafeCarrierBoardFound || problemWithCarrierBoard)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IFMCardHasWrongVersionToPerformCSMUpgrade));
                return false;
            }

            return true;
        }

        private bool IsValidUpgradeForCsm(IEnumerable<Address> networkElementsThatWillBeCommited, IfmFirmwareStatusInfo elementFirmwareStatusInfo, 
            Dictionary<Address, IfmFirmwareStatusInfo> cardElementUpgradeInfo, MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm info: {1}", elementFirmwareStatusInfo.ElementAddress, elementFirmwareStatusInfo.ToString());
            var newVersion = elementFirmwareStatusInfo.UpgradeVersion;
            var previousVersion = elementFirmwareStatusInfo.CurrentVersion;

            // When both versions are below critical, the move never crosses the critical version
            // and is accepted.
            if (newVersion < elementFirmwareStatusInfo.CriticalVersion && elementFirmwareStatusInfo.CurrentVersion < elementFirmwareStatusInfo.CriticalVersion) // newversion and previous version < critical version
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm  update allowed, new version and previous version < critical version", elementFirmwareStatusInfo.ElementAddress);
                return true;
            }

            // Only a downgrade from at or above critical to below it passes this check. E.g.
            // current 2.0, upgrade 1.0, critical 1.5.
            if (!(newVersion < elementFirmwareStatusInfo.CriticalVersion
                && previousVersion >= elementFirmwareStatusInfo.CriticalVersion))
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm  update allowed, no critical downgrade", elementFirmwareStatusInfo.ElementAddress);
                return true;
            }

            // With set versions, newVersion is already below critical here, so only an empty card
            // map lets the upgrade through.
            if (newVersion >= elementFirmwareStatusInfo.CriticalVersion || !cardElementUpgradeInfo.Any())
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm  update allowed, new version >= critical version and no changes to IFMs", elementFirmwareStatusInfo.ElementAddress);
                return true;
            }

          
            // Both conditions are already known true at this point, so these two blocks only add
            // debug traces.
            if (newVersion < elementFirmwareStatusInfo.CriticalVersion)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm  new version < critical version", elementFirmwareStatusInfo.ElementAddress);
            }

            if (cardElementUpgradeInfo.Any()) // changes to IFMs
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm changes to IFMs", elementFirmwareStatusInfo.ElementAddress);
            }

            // Unlike the IFM check, these flags look at cards at or above their own critical
            // version, plus committed cards whose pending upgrade reaches it.
            var problemWithCardUnstable = cardElementUpgradeInfo.Any(c => c.Value.CurrentVersion >= c.Value.CriticalVersion &&
                                                                     (c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.AnyOtherState ||
                                                                      c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForAccept));

            // A card at or above critical with no upgrade planned blocks the downgrade.
            var problemWithCardNoUpgradePlanned = cardElementUpgradeInfo.Any(c => c.Value.CurrentVersion >= c.Value.CriticalVersion && 
                                                                     c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.NoUpgradePlanned);

            // Every card at or above critical must be in the commit list.
            var unsafeCards = cardElementUpgradeInfo.Any(c => c.Value.CurrentVersion >= c.Value.CriticalVersion && !networkElementsThatWillBeCommited.Contains(c.Value.ElementAddress));

            // E.g. a card with upgrade 2.1, critical 1.5, in WaitForCommit and committed sets this
            // flag.
            var unsafeCarrierBoardFound = cardElementUpgradeInfo.Any(c => c.Value.UpgradeVersion >= c.Value.CriticalVersion 
                                                                          && c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForCommit 
                                                                          && networkElementsThatWillBeCommited.Contains(c.Value.ElementAddress));
            // The Where filters repeat the Any predicates so that each offending card is logged on
            // its own line.
            if(problemWithCardNoUpgradePlanned)
            {
                foreach (var card in cardElementUpgradeInfo.Where(c => c.Value.CurrentVersion >= c.Value.CriticalVersion &&
                                                                          c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.NoUpgradePlanned))
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm problem with cards that have currentversion >= critical and are stable. info: {1}", elementFirmwareStatusInfo.ElementAddress, card.Value.ToString());
                }
            }

            if(unsafeCards)
            {
                foreach (var card in cardElementUpgradeInfo.Where(c => c.Value.CurrentVersion >= c.Value.CriticalVersion && !networkElementsThatWillBeCommited.Contains(c.Value.ElementAddress)))
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm problem with cards that have currentversion >= critical and will not be updated. info: {1}", elementFirmwareStatusInfo.ElementAddress, card.Value.ToString());
                }
            }

            if (unsafeCarrierBoardFound)
            {
                foreach (var card in cardElementUpgradeInfo.Where(c => c.Value.UpgradeVersion >= c.Value.CriticalVersion 
                                                                              && c.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForCommit 
                                                                              && networkElementsThatWillBeCommited.Contains(c.Value.ElementAddress)))
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "FirmwareUpdate element {0} IsValidUpgradeForCsm problem with cards that have upgradeversion >= critical and will be updated. info: {1}", elementFirmwareStatusInfo.ElementAddress, card.Value.ToString());
                }
            }

            // Version problems are reported before upgrade-state problems here, the reverse of the
            // IFM check. A card that is both unstable and uncommitted therefore yields
            // IFMCardHasWrongVersionToPerformCSMUpgrade.
            if ((problemWithCardNoUpgradePlanned || unsafeCarrierBoardFound || unsafeCards))
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "FirmwareUpdate element {0} IsValidUpgradeForCsm problem with cards detected", elementFirmwareStatusInfo.ElementAddress);
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IFMCardHasWrongVersionToPerformCSMUpgrade));
                return false;
            }

            if (problemWithCardUnstable)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.FirmWareUpgradeStatusNotValid));
                return false;
            }

            // Reached when cards exist but none matches a flag. E.g. one card at 1.0 with critical
            // 1.5, in WaitForCommit, upgrading to 1.2.
            return true;
        }
    }
}
