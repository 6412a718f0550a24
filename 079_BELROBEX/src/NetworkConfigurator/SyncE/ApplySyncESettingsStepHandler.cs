/*
 * Writes the SyncE wizard's edited settings back to the network nodes. HandleThisStep first works
 * out, for each node, whether SyncE is to be written as enabled or disabled. It does this by
 * comparing PortEnabledSettings with OriginalPortEnabledSettings and the modified property list,
 * and it returns early when nothing changed and SyncE stays enabled. It then calls
 * CheckValidConfiguration, which rebuilds the port bitmap properties in the data handler and
 * records errors for bad configurations. Only if the result is still successful are the enable,
 * EEC mode, timing mode and commit values queued per node, the changes logged, and
 * SetModifiedProperties called.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// Wizard step that validates and applies the SyncE settings collected by the retrieve step;
    /// the base class supplies FindElement, SetDefaults, SetModifiedProperties and the
    /// property-loading filter overridden at the end.
    /// </summary>
    public class ApplySyncESettingsStepHandler : SyncEWizardStepHandler
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="nc"> Interface to the NetworkConfigurator that produces this handler. </param>
        public ApplySyncESettingsStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates the configuration before conversion to bitmaps.
        /// 
        /// Checks if selected ports are valid combination of slots and ports.
        /// </summary>
        /// <param name="wizardDataHandler">Data handler of wizard.</param>
        /// <param name="result">The result of this operation.</param>
        public void CheckValidConfiguration(SyncEWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            // The edited enabled state per port address; both bitmap conversions below are built
            // from it, and a port absent from it is treated as not enabled.
            Dictionary<Address, bool> portEnabledSettings = wizardDataHandler.PortEnabledSettings;

            // Recomputes each node's database bitmap from the current port settings and stores it
            // back under the same key; entries whose node cannot be found are left as they were.
            foreach (KeyValuePair<Address, PropertyData> kvp in wizardDataHandler.SynceSsmPbmpDatabase)
            {
                ISyncENode node =
                    FindElement<ISyncENode>(kvp.Key.GetParentAddress(AddressType.NodeAddress));

                if (node != null)
                {
                    PropertyData pbmprop = node.ConvertToDatabaseBitmapProperty(portEnabledSettings);
                    wizardDataHandler.SetSynceSsmPbmpDatabaseProperty(kvp.Key, pbmprop);

                }
            }

            // Same rebuild for the non-database bitmap, followed by a check that every port named
            // in the node's slot/port table is enabled.
            foreach (KeyValuePair<Address, PropertyData> kvp in wizardDataHandler.SynceSsmPbmp)
            {
                ISyncENode node =
                    FindElement<ISyncENode>(kvp.Key.GetParentAddress(AddressType.NodeAddress));

                if (node != null)
                {
                    PropertyData pbmprop = node.ConvertToBitmapProperty(portEnabledSettings);
                    wizardDataHandler.SetSynceSsmPbmpProperty(kvp.Key, pbmprop);

                    foreach (Address address in ConfiguredSlotPortCombinations(node, wizardDataHandler))
                    {
                        // A missing key counts as disabled, and each offending address adds its
                        // own error, so two unenabled table ports give two errors.
                        if (!portEnabledSettings.ContainsKey(address) || !portEnabledSettings[address])
                        {
                            result.AddErrorCode(
                                new NCMethodResult(NCErrorCode.illegalSyncEConfigurationPortWasNotEnabled, new object[] {address}));
                        }
                    }
                }
            }

            #region Odu P2P 2 Wizard Specific (and Eno and Odu)
            // Counts, per node across all of its switch-request entries, how many have value 2.
            // The first one is only recorded; each further one adds an error, so three such
            // entries on one node give two errors.
            List<ISyncENode> nodeWithMoreThanOneMaster = new List<ISyncENode>();
            // Several keys can resolve to the same node, and the list outlives each key, so the
            // limit applies per node and not per table.
            foreach (KeyValuePair<Address, Dictionary<int, int>> kvp in wizardDataHandler.SyncESwitchRequests)
            {
                ISyncENode node =
                    FindElement<ISyncENode>(kvp.Key.GetParentAddress(AddressType.NodeAddress));

                if (node != null)
                {
                    foreach (KeyValuePair<int, int> swRequestValuePair in kvp.Value)
                    {
                        if (swRequestValuePair.Value == 2) // has master toggled on
                        {
                            if (nodeWithMoreThanOneMaster.Contains(node))
                            {
                                result.AddErrorCode(
                                    new NCMethodResult(NCErrorCode.illegalSyncEConfigurationMoreThanOneSyncESwitchRequestForced, new object[] { node.Address.ToString() }));
                            }
                            else
                            {
                                nodeWithMoreThanOneMaster.Add(node);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Piol p2p1 Wizard Specific (and Piol)
            // The list is reset so that the value-3 check counts independently of the value-2
            // check above.
            nodeWithMoreThanOneMaster = new List<ISyncENode>();
            foreach (KeyValuePair<Address, Dictionary<int, int>> kvp in wizardDataHandler.SyncESwitchRequests)
            {
                ISyncENode node =
                    FindElement<ISyncENode>(kvp.Key.GetParentAddress(AddressType.NodeAddress));

                if (node != null)
                {
                    foreach (KeyValuePair<int, int> swRequestValuePair in kvp.Value)
                    {
                        if (swRequestValuePair.Value == 3) // has Independent toggled on
                        {
                            if (nodeWithMoreThanOneMaster.Contains(node))
                            {
                                result.AddErrorCode(
                                    new NCMethodResult(NCErrorCode.illegalSyncEConfigurationMoreThanOneSyncESwitchRequestManual, new object[] { node.Address.ToString() }));
                            }
                            else
                            {
                                nodeWithMoreThanOneMaster.Add(node);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// An enumerable that gives all configured ports on a node based on the configured slots.
        /// </summary>
        /// <param name="node"> The node. </param>
        /// <param name="wizardDataHandler"> The data handler. </param>
        /// <returns></returns>
        private static IEnumerable<Address> ConfiguredSlotPortCombinations(ISyncENode node,
            SyncEWizardDataHandler wizardDataHandler)
        {
            // Builds the port addresses referenced by the node's slot/port table, read from the
            // rows stored under the node's CSM address.
            List<Address> configuredSlotPortCombinations = new List<Address>();

            Address nodeAddress = node.Address;
            Address csmAddress = node.CSM.Address;
            Dictionary<Address, Dictionary<int, int>> slotNumbers = wizardDataHandler.SyncESlotNumbers;
            Dictionary<Address, Dictionary<int, int>> portNumbers = wizardDataHandler.SyncEPortNumbers;

            // If either table has no entry for the CSM, the result is empty and the caller reports
            // nothing for this node.
            if (slotNumbers.ContainsKey(csmAddress) && portNumbers.ContainsKey(csmAddress))
            {
                // Each dictionary must hold every row index below NUM_ROWS_IN_TABLE, because the
                // indexers throw on a missing row.
                for (int i = 0; i < SyncEWizardDataHandler.NUM_ROWS_IN_TABLE; i++)
                {
                    int slotNumber = slotNumbers[csmAddress][i];
                    int portNumber = portNumbers[csmAddress][i];

                    // A zero slot or zero port marks an unused row and is skipped.
                    if (slotNumber != 0 && portNumber != 0)
                    {
                        // Slot numbers are 1-based: for slot 3 and port 2, the card address gets
                        // index 2 and name "IFM-3", and the port address is "P2" on that card.
                        Address cardAddress = Address.CreateAddress(nodeAddress, (slotNumber - 1), "IFM-" + slotNumber,
                            -1, AddressType.CardAddress);
                        configuredSlotPortCombinations.Add(
                            Address.CreatePortAddress(cardAddress, "P" + portNumber));
                    }
                }
            }

            return configuredSlotPortCombinations;
        }

        #endregion

        #region IWizardStepHandler implementation

        /// <summary>
        /// Handles <see cref="ApplySyncESettingsStepHandler"/> step.
        /// </summary>
        /// <param name="wizardDataHandler">Data handler of wizard.</param>
        /// <param name="cookie">Operation instance. Used to relate operations in the log together.</param>
        /// <param name="result">Result of operation.</param>
        public override void HandleThisStep(SyncEWizardDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            // Nodes whose port enabled state or properties changed; later, only these (or every
            // node, when SyncE is being disabled) get writes.
            List<Address> nodeAddresses = new List<Address>();

            //Both the Port Enabled settings and the Node Enabled settings
            Dictionary<Address, bool> writeSyncEEnabled = new Dictionary<Address, bool>();

            //process port enabled bitmaps
            foreach (KeyValuePair<Address, bool> kvp in wizardDataHandler.PortEnabledSettings)
            {
                // A node gets true as soon as any of its ports is enabled, and the first entry for
                // a node is never overwritten.
                if (kvp.Value && !writeSyncEEnabled.ContainsKey(kvp.Key.NodeAddress))
                {
                    writeSyncEEnabled.Add(kvp.Key.NodeAddress, true);
                }
            }

            // Every original key must also exist in PortEnabledSettings, because the indexers
            // below throw otherwise.
            foreach (var kvp in wizardDataHandler.OriginalPortEnabledSettings)
            {
                // A port that was on and is now off marks its node false, unless an enabled port
                // already marked it true. Example: ports A and B were on, and the user turns off
                // B, so the node keeps true from A; if both were turned off, the node gets false.
                if (!wizardDataHandler.PortEnabledSettings[kvp.Key] &&
                    wizardDataHandler.PortEnabledSettings[kvp.Key] != kvp.Value &&
                    !writeSyncEEnabled.ContainsKey(kvp.Key.NodeAddress))
                {
                    writeSyncEEnabled.Add(kvp.Key.NodeAddress, false);
                }

                // A change in either direction makes the node a write target.
                if (wizardDataHandler.OriginalPortEnabledSettings[kvp.Key] !=
                    wizardDataHandler.PortEnabledSettings[kvp.Key])
                {
                    nodeAddresses.AddIfNotInList(kvp.Key.NodeAddress);
                }
            }

            //if modified properties
            foreach (KeyValuePair<Address, List<PropertyData>> kvp in wizardDataHandler.GetModifiedPropertyValues())
            {
                // A node with modified properties but no enabled port is still given an entry, so
                // the EEC mode and timing-mode reset steps below apply to it.
                if (!writeSyncEEnabled.ContainsKey(kvp.Key.NodeAddress))
                {
                    writeSyncEEnabled.Add(kvp.Key.NodeAddress, false);
                }
                nodeAddresses.AddIfNotInList(kvp.Key.NodeAddress);
            }

            // Disabling SyncE overrides the early return, so the disable is written even when no
            // port or property changed.
            bool syncEDisabled = !wizardDataHandler.SynceEnabled;
            if (writeSyncEEnabled.Count == 0 && !syncEDisabled)
            {
                //nothing to be written
                return;
            }

            //Do some validation
            CheckValidConfiguration(wizardDataHandler,ref result);

            // Any validation error leaves the nodes untouched and logs nothing.
            if (result.Success)
            {
                // Only SyncE nodes with a CSM are considered, since all writes target node.CSM.
                foreach (ISyncENode node in
                    NetworkConfigurator.NodeList.OfType<ISyncENode>().Where(n => n.CSM != null))
                {
                    PropertyData timingModeProperty;
                    // When disabling, a node is skipped if its current timing mode is 0 and its
                    // original timing mode is also 0 or unknown. With current 0 and original 1,
                    // the node is still written.
                    if (syncEDisabled
                        && wizardDataHandler.SyncETimingMode.TryGetValue(node.CSM.Address, out timingModeProperty)
                        && timingModeProperty.GetValue().Equals(0)
                        && (!wizardDataHandler.OriginalSyncETimingMode.TryGetValue(node.CSM.Address, out timingModeProperty)
                            || timingModeProperty.GetValue().Equals(0)))
                    {
                        continue;
                    }

                    // When SyncE is being disabled, every node reaching this point is written,
                    // changed or not.
                    if (nodeAddresses.Contains(node.Address) | syncEDisabled)
                    {
                        ISyncENode syncENode = node as ISyncENode;
                        if (syncENode != null && syncENode.IsValidSyncENode)
                        {
                            Dictionary<PropertyData, SetTo> propertyDatas = new Dictionary<PropertyData, SetTo>();

                            // Enable/Disable SyncE
                            FullPropertyIdentifier propertyIdentifier = syncENode.SynceQLEnablePropertyIdentifier;
                            GenericPropertyData<int> propertyData = new GenericPropertyData<int>
                            {
                                PropertyId = propertyIdentifier.Property
                            };
                            // The enable property gets 2 when disabling; otherwise it gets 1 if
                            // the node's entry is true and 2 if it is false.
                            if (syncEDisabled)
                            {
                                propertyData.Value = 2;
                            }
                            else
                            {
                                propertyData.Value = writeSyncEEnabled[node.GetElementAddress()] ? 1 : 2;
                            }
                            propertyDatas.Add(propertyData, SetTo.SuppliedValueAndWrite);

                            // NVS2-11389 Legacy: EecMode may not exist in old firmware, only write changes
                            if (writeSyncEEnabled.ContainsKey(node.GetElementAddress()))
                            {
                                FullPropertyIdentifier driverPropertyIdentifier =
                                    syncENode.SynceEecModePropertyIdentifier;
                                GenericPropertyData<int> driverPropertyData = new GenericPropertyData<int>
                                {
                                    PropertyId = driverPropertyIdentifier.Property
                                };
                                // The same wizard-wide EEC mode index is written to every node
                                // that has an entry.
                                driverPropertyData.SetValue(wizardDataHandler.SynceEecModeIndex);

                                propertyDatas.Add(driverPropertyData, SetTo.SuppliedValueAndWrite);
                            }

                            // If disabling Sync-E, we need to reset SyncE Timing Mode to 0 first
                            // NVS2-11441: do not reset if selected port is unplugged.
                            if (syncEDisabled)
                            {
                                FullPropertyIdentifier syncETimingModePropertyIdentifier =
                                    syncENode.SynceTimingModePropertyIdentifier;
                                GenericPropertyData<int> syncETimingModePropertyData = new GenericPropertyData<int>
                                {
                                    PropertyId = syncETimingModePropertyIdentifier.Property
                                };
                                syncETimingModePropertyData.SetValue(0);
                                propertyDatas.Add(syncETimingModePropertyData, SetTo.SuppliedValueAndWrite);
                            }

                            // Timing mode 0 is also queued for a single node whose entry is false,
                            // even when SyncE stays enabled.
                            if (writeSyncEEnabled.ContainsKey(node.GetElementAddress()) &&
                                !writeSyncEEnabled[node.GetElementAddress()])
                            {
                                FullPropertyIdentifier syncETimingModePropertyIdentifier =
                                    syncENode.SynceTimingModePropertyIdentifier;
                                GenericPropertyData<int> syncETimingModePropertyData = new GenericPropertyData<int>
                                {
                                    PropertyId = syncETimingModePropertyIdentifier.Property
                                };
                                syncETimingModePropertyData.SetValue(0);

                                // Dictionary.Add throws on a key equal to one already present, so
                                // the reset is only added if no equal entry exists, such as one
                                // added by the disable branch above.
                                if (!propertyDatas.ContainsKey(syncETimingModePropertyData))
                                {
                                    propertyDatas.Add(syncETimingModePropertyData, SetTo.SuppliedValueAndWrite);
                                }
                            }


                            // Commit the settings.
                            propertyIdentifier = syncENode.SynceCommitPropertyIdentifier;
                            // The commit value 1 is built last and sent with the other values in
                            // one SetDefaults call on the node's CSM.
                            propertyData = new GenericPropertyData<int>
                            {
                                PropertyId = propertyIdentifier.Property
                            };
                            propertyData.SetValue(1);
                            propertyDatas.Add(propertyData, SetTo.SuppliedValueAndWrite);
                            SetDefaults(syncENode.CSM, propertyDatas);

                        }

                    }
                }

                // One change event is logged per element that has at least one modified property,
                // before those properties are written.
                foreach (KeyValuePair<Address, List<PropertyData>> kvp in
                    wizardDataHandler.GetModifiedPropertyValues())
                {
                    if (kvp.Value.Count > 0)
                    {
                        LogHelper.AddLogEvent(cookie, LogEventCode.NCSyncEWizardChange, kvp.Key, result);
                    }

                }
                // Writes the modified wizard properties, including the bitmaps stored by
                // CheckValidConfiguration, and reports into the same result.
                SetModifiedProperties(wizardDataHandler, cookie, ref result);
            }
        }

        /// <summary>
        /// Loads what the base class would load, except the database bitmap property of a SyncE
        /// node, which is never loaded through this step.
        /// </summary>
        protected override bool ShouldLoadProperty(INode node, PropertyData propertyData)
        {
            bool shouldLoadProperty = base.ShouldLoadProperty(node, propertyData);
            ISyncENode syncENode = node as ISyncENode;

            //See JIRA ticket 5801 for the reasons why this Should not be loaded
            if (syncENode != null &&
                propertyData.PropertyName.Equals(syncENode.SyncESsmPbmpDatabasePropertyIdentifier.PropertyName))
            {
                shouldLoadProperty = false;
            }
            return shouldLoadProperty;
        }

        #endregion
    }
}
