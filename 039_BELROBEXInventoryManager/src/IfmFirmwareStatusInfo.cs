/*
 * Carries one element's firmware status for upgrade checks. This covers its address, whether it is
 * a csm or ifm element, its upgrade state, and its current, upgrade and critical versions. Address
 * and element type are fixed at construction, while the state and the three versions can be
 * changed afterwards. ToString joins all six values into one line used in debug traces.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    public class IfmFirmwareStatusInfo
    {
        public IfmFirmwareStatusInfo(Address address, ElementType elementType, UpgradeState upgradeState, Version version, Version upgradeVersion, Version criticalVersion)
        {
            ElementAddress = address;
            TheUpgradeState = upgradeState;
            ElementIFMType = elementType;
            CurrentVersion = version;
            UpgradeVersion = upgradeVersion;
            CriticalVersion = criticalVersion;
        }

        public override string ToString()
        {
            return string.Format("Address : {0}, Upgradtestate: {1}, IFMType: {2}, CurrentVersion: {3}, UpgadeVersion: {4}, CriticalVersion: {5}",
                ElementAddress, TheUpgradeState, ElementIFMType, CurrentVersion, UpgradeVersion, CriticalVersion);
        }

        /// <summary>
        /// UpgradeScenarioValidator sends csm to its CSM check; every other value takes the IFM
        /// check.
        /// </summary>
        public enum ElementType
        {
            csm = 0,
            ifm = 1
        }

        /// <summary>
        /// The validator treats AnyOtherState and WaitForAccept as states that block an upgrade.
        /// WaitForCommit matters only together with the commit list.
        /// </summary>
        public enum UpgradeState
        {
            NoUpgradePlanned = 0,
            AnyOtherState = 1,
            WaitForCommit = 2,
            WaitForAccept = 3
        }
        public Address ElementAddress { get; }

        public UpgradeState TheUpgradeState { get; set; }

        public ElementType ElementIFMType { get; }

        public Version CurrentVersion { get; set; }

        public Version UpgradeVersion { get; set; }
        public Version CriticalVersion { get; set; }
        
    }

}
