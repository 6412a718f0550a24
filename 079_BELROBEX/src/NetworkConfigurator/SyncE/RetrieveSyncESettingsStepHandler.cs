/*
 * Reads the SyncE settings of every valid SyncE node into the wizard's data handler.
 * HandleThisStep collects the identifiers for each node's timing mode, EEC mode, two bitmap
 * properties and nine row-based table properties. It retrieves them all in one RetrieveProperties
 * call and routes each result to the matching data-handler setter by property name.
 * ParsePortBitmaps then works out which ports are enabled from the slot/port table and the
 * database bitmap, after which the original values are saved. A last pass sets SynceEecModeIndex
 * and SynceEnabled from the nodes that have at least one enabled port.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// Wizard step that loads current SyncE settings from the nodes and fills the data handler that
    /// ApplySyncESettingsStepHandler later compares and writes.
    /// </summary>
    public class RetrieveSyncESettingsStepHandler : SyncEWizardStepHandler
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="nc"> Interface to the NetworkConfigurator that produces this handler. </param>
        public RetrieveSyncESettingsStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the (node address,port address) bools for the database by parsing 
        /// out the 'table' properties (bitmap properties).
        ///
        /// For each node:
        /// 1) search port numbers
        /// 2) search SsmPbmDatabase
        /// </summary>
        /// <param name="wizardDataHandler"></param>
        private void ParsePortBitmaps(SyncEWizardDataHandler wizardDataHandler)
        {
            // Builds the enabled-port map from the retrieved tables. It is the union of the ports
            // named in the slot/port table and the ports set in the database bitmap, and every
            // other SyncE port is false.
            Dictionary<Address, bool> portEnabledSettings = new Dictionary<Address, bool>();

            //add all node/port addresses
            foreach (KeyValuePair<Address, Dictionary<int, int>> kvpSyncePorts in
                wizardDataHandler.SyncEPortNumbers)
            {
                ISyncENode node =
                    FindElement<ISyncENode>(kvpSyncePorts.Key.GetParentAddress(AddressType.NodeAddress));

                // Every SyncE port of the node starts as false, so ports that appear in neither
                // source stay present in the map with a false value.
                foreach (ISyncEPort port in node.PortList.OfType<ISyncEPort>())
                {
                    portEnabledSettings.Add(port.Address, false);
                }

                // Value greater than 0 will not correspond to NODE,CARDA,0,0 value in table since remote board TX goes to first remote board group
                IEnumerable<KeyValuePair<int, int>> fillerKvps = kvpSyncePorts.Value.Where(kvp => kvp.Value != 0);

                // Each non-zero port number row is paired with the slot number in the same row of
                // the same key; that slot entry must exist, or the indexer throws.
                foreach (KeyValuePair<int, int> kvp in fillerKvps)
                {
                    // Slot numbers are stored 1-based while card child ids start at 0. For
                    // example, slot 2 becomes card index 1, and port number 3 is then looked up as
                    // child 3 of that card.
                    int cardSlotIndex = wizardDataHandler.SyncESlotNumbers[kvpSyncePorts.Key][kvp.Key] - 1;
                    // A local result keeps lookup failures from reaching the step's result; if the
                    // card or port is not found, the row is simply ignored.
                    MethodResult result = MethodResult.OK;
                    ISyncEPort syncePort =
                        node?.GetChildById<ICard>(cardSlotIndex, ref result)?.GetChildById<ISyncEPort>(kvp.Value,
                            ref result);
                    if (syncePort != null)
                    {
                        portEnabledSettings[syncePort.Address] = true;
                    }
                }
            }

            // The database bitmap can only add enabled ports; it never clears one that the table
            // set.
            foreach (KeyValuePair<Address, PropertyData> kvpPbmp in wizardDataHandler.SynceSsmPbmpDatabase)
            {
                var node =
                    FindElement<ISyncENode>(kvpPbmp.Key.GetParentAddress(AddressType.NodeAddress));

                if (node != null)
                {
                    // Only the ports the bitmap marks true are kept.
                    var activePortsDb =
                        node.ConvertFromBitmapProperty(kvpPbmp.Value).Where(kvp => kvp.Value);

                    foreach (KeyValuePair<Address, bool> kvp in activePortsDb)
                    {
                        portEnabledSettings[kvp.Key] = true;
                    }
                }
            }
            // Both the edited and the original settings get this map, so the apply step sees no
            // port change until the user edits one.
            wizardDataHandler.PortEnabledSettings = portEnabledSettings;
            wizardDataHandler.OriginalPortEnabledSettings = portEnabledSettings;
        }



        #endregion

        #region IWizardStepHandler Implementation

        /// <summary>
        /// Handles <see cref="RetrieveSyncESettingsStepHandler"/> step.
        /// </summary>
        /// <param name="wizardDataHandler">Data handler of wizard.</param>
        /// <param name="cookie">Operation instance. Used to relate operations in the log together.</param>
        /// <param name="result">Result of operation.</param>
        public override void HandleThisStep(SyncEWizardDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            // Both hold the identifiers of the last valid node in the loop and are matched by
            // property name only. They stay null if no node is valid.
            FullPropertyIdentifier driverSelectToggle = null;
            FullPropertyIdentifier synctTimingModeProperty = null;
            // The two bitmap maps are keyed by the slot-number identifier's element address, not
            // by their own, so a bitmap result must come back under that same address. Each valid
            // node must give a distinct address, because Dictionary.Add throws on a duplicate key.
            Dictionary<Address, FullPropertyIdentifier> syncESsmPbmpEnabledPropertyIdentifier =
                new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncESsmPbmpDatabasePropertyIdentifier =
                new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncESlotNumberPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncEPortNumberPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncEClockPriorityPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncEProvisionedQLPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncELockoutPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncESsmEnabledPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncEUsesPduPropertyPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncESwitchRequestPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();
            Dictionary<Address, FullPropertyIdentifier> syncEClearWTRPropertyIdentifier = new Dictionary<Address, FullPropertyIdentifier>();

            List<FullPropertyIdentifier> retrieveIdentifiers = new List<FullPropertyIdentifier>();

            foreach (INode node in NetworkConfigurator.NodeList)
            {
                ISyncENode syncENode = node as ISyncENode;
                if (syncENode != null && syncENode.IsValidSyncENode)
                {
                    synctTimingModeProperty = syncENode.SynceTimingModePropertyIdentifier;
                    driverSelectToggle = syncENode.SynceEecModePropertyIdentifier;
                    syncESsmPbmpEnabledPropertyIdentifier.Add(syncENode.SyncESlotNumberPropertyIdentifier.ElementAddress,
                        syncENode.SyncESsmPbmpPropertyIdentifier);
                    syncESsmPbmpDatabasePropertyIdentifier.Add(syncENode.SyncESlotNumberPropertyIdentifier.ElementAddress,
                        syncENode.SyncESsmPbmpDatabasePropertyIdentifier);
                    syncESlotNumberPropertyIdentifier.Add(syncENode.SyncESlotNumberPropertyIdentifier.ElementAddress,
                        syncENode.SyncESlotNumberPropertyIdentifier);
                    syncEPortNumberPropertyIdentifier.Add(syncENode.SyncEPortNumberPropertyIdentifier.ElementAddress,
                        syncENode.SyncEPortNumberPropertyIdentifier);
                    syncEClockPriorityPropertyIdentifier.Add(syncENode.SyncEClockPriorityPropertyIdentifier.
                        ElementAddress, syncENode.SyncEClockPriorityPropertyIdentifier);
                    syncEProvisionedQLPropertyIdentifier.Add(syncENode.SyncEProvisionedQLPropertyIdentifier.ElementAddress, syncENode.SyncEProvisionedQLPropertyIdentifier);
                    syncELockoutPropertyIdentifier.Add(syncENode.SyncELockoutPropertyIdentifier.ElementAddress, syncENode.SyncELockoutPropertyIdentifier);
                    syncESsmEnabledPropertyIdentifier.Add(syncENode.SyncESsmEnabledPropertyIdentifier.ElementAddress, syncENode.SyncESsmEnabledPropertyIdentifier);
                    syncEUsesPduPropertyPropertyIdentifier.Add(syncENode.SyncEUsesPduPropertyIdentifier.ElementAddress, syncENode.SyncEUsesPduPropertyIdentifier);
                    syncESwitchRequestPropertyIdentifier.Add(syncENode.SyncESwitchRequestPropertyIdentifier.ElementAddress, syncENode.SyncESwitchRequestPropertyIdentifier);
                    syncEClearWTRPropertyIdentifier.Add(syncENode.SyncEClearWTRPropertyIdentifier.ElementAddress, syncENode.SyncEClearWTRPropertyIdentifier);

                    // The four single properties are added with RowIndex at "0". The nine
                    // row-based identifiers are then added once for each RowIndex from 0 to 3,
                    // giving 4 + 36 identifiers per node.
                    syncENode.RowIndex = "0";
                    retrieveIdentifiers.Add(syncENode.SynceTimingModePropertyIdentifier);
                    retrieveIdentifiers.Add(syncENode.SynceEecModePropertyIdentifier);
                    retrieveIdentifiers.Add(syncENode.SyncESsmPbmpPropertyIdentifier);
                    retrieveIdentifiers.Add(syncENode.SyncESsmPbmpDatabasePropertyIdentifier);
                    for (int j = 0; j < 4; j++)
                    {
                        syncENode.RowIndex = j.ToString();
                        retrieveIdentifiers.Add(syncENode.SyncESlotNumberPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncEPortNumberPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncEClockPriorityPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncEProvisionedQLPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncELockoutPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncESsmEnabledPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncEUsesPduPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncESwitchRequestPropertyIdentifier);
                        retrieveIdentifiers.Add(syncENode.SyncEClearWTRPropertyIdentifier);
                    }
                        
                }
            }

            // All identifiers from all nodes are fetched in a single call, and results come back
            // as address/property pairs.
            List<KeyValuePair<Address, PropertyData>> retrievedProperties = RetrieveProperties(retrieveIdentifiers, true);

            #region Fill wizardDataHandler

            // A null or empty result leaves the data handler unchanged, including
            // PortEnabledSettings and the original values.
            if (retrievedProperties != null && retrievedProperties.Count != 0)
            {
                // Each result is tested against every property name and is not stopped at the
                // first match. Every result address must be a key in each per-address map, because
                // those indexers throw otherwise.
                foreach (KeyValuePair<Address, PropertyData> kvp in retrievedProperties)
                {
                    if (kvp.Value.PropertyId.PropertyName.Equals(driverSelectToggle.Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncEEecModeProperty(kvp.Key, kvp.Value);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncESsmPbmpEnabledPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSynceSsmPbmpProperty(kvp.Key, kvp.Value);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncESsmPbmpDatabasePropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSynceSsmPbmpDatabaseProperty(kvp.Key, kvp.Value);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(synctTimingModeProperty.Property.PropertyName))
                    {
                        // Timing mode is stored both as the current and the original value, so the
                        // apply step can tell a node that was already at 0 from one being reset.
                        wizardDataHandler.SetSyncETimingModeProperty(kvp.Key, kvp.Value);
                        wizardDataHandler.SetOriginalSyncETimingModeProperty(kvp.Key, kvp.Value);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncESlotNumberPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncESlotNumberProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncEPortNumberPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncEPortNumberProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncEClockPriorityPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncEClockPriorityProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncEProvisionedQLPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncEProvisionedQLProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncELockoutPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncELockoutProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncESsmEnabledPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncESsmEnabledProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncEUsesPduPropertyPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncEUsesPduPropertyProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncESwitchRequestPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncESwitchRequestProperty(kvp);
                    }
                    if (kvp.Value.PropertyId.PropertyName.Equals(
                        syncEClearWTRPropertyIdentifier[kvp.Key].Property.PropertyName))
                    {
                        wizardDataHandler.SetSyncEClearWTRProperty(kvp);
                    }
                }
                // Runs after the routing loop because it reads the slot numbers, port numbers and
                // database bitmap that the loop just stored.
                ParsePortBitmaps(wizardDataHandler);
                // The original values are saved after port parsing, so they reflect the settings
                // as first loaded.
                wizardDataHandler.SaveOriginalPropertyValues();

                //fill driver select toggle and Sync-E status
                foreach (KeyValuePair<Address, PropertyData> kvp in retrievedProperties)
                {
                    // Only nodes with at least one enabled port affect the wizard-wide values, and
                    // a later node overwrites an earlier one. An EEC mode of 0 is shown as index
                    // 1, and any other value is used as it is.
                    if (kvp.Value.PropertyId.PropertyName.Equals(driverSelectToggle.Property.PropertyName))
                    {
                        foreach (KeyValuePair<Address, bool> kvpEnabled in wizardDataHandler.PortEnabledSettings)
                        {
                            if (kvpEnabled.Key.NodeAddress.Equals(kvp.Key.NodeAddress) && kvpEnabled.Value)
                            {
                                GenericPropertyData<int> propertyData = kvp.Value as GenericPropertyData<int>;
                                if (propertyData.Value == 0)
                                {
                                    wizardDataHandler.SynceEecModeIndex = 1;
                                }
                                else
                                {
                                    wizardDataHandler.SynceEecModeIndex = propertyData.Value;
                                }
                            }
                        }
                    }
                    // SynceEnabled becomes true only when such a node reports timing mode 1. Any
                    // other value, including 0, sets it false, and the last matching node decides.
                    if (kvp.Value.PropertyId.PropertyName.Equals(synctTimingModeProperty.Property.PropertyName))
                    {
                        foreach (KeyValuePair<Address, bool> kvpEnabled in wizardDataHandler.PortEnabledSettings)
                        {
                            if (kvpEnabled.Key.NodeAddress.Equals(kvp.Key.NodeAddress) && kvpEnabled.Value)
                            {
                                GenericPropertyData<int> propertyData = kvp.Value as GenericPropertyData<int>;
                                if (propertyData.Value == 1)
                                {
                                    wizardDataHandler.SynceEnabled = true;
                                }
                                else
                                {
                                    wizardDataHandler.SynceEnabled = false;
                                }
                            }
                        }
                    }
                }

            }
            #endregion
        }

        #endregion
    }
}
