/*
 * Runs a two-step NTP configuration wizard whose state lives in the wizard data. NtpWizard picks a
 * fresh step handler per call from the stored step. The retrieve step reads the NTP type and both
 * server-address properties of each valid INtpNode, snapshots them and converts them to a per-card
 * NtpType. The finish step turns the edited types back into properties, logs every changed card,
 * queues extra writes and writes the modified properties. NtpWizardDataHandler keeps properties
 * under "NTP", "NTPServerIp" and "NTPServerIp2", plus a NodeSettings table of NtpNodeDao rows
 * holding each card's type and reset flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

using BELROBEX.SNMP;

namespace BELROBEX.NetworkConfigurator.Ntp
{
    public class NtpNodeDao
    {
        public NtpNodeDao() 
        {
        }

        /// <summary>
        /// The enum is stored as its number, Manual as 0 and NTP as 1, and a new row never carries
        /// the reset flag.
        /// </summary>
        public NtpNodeDao(Address cardAddress, NtpWizardDataHandler.NtpType ntpType)
        {
            CardAddress = cardAddress;
            NtpType = (int)ntpType;
            ResetManualTime = false;
        }

        public Address CardAddress { get; set; }
        public int NtpType { get; set; }
        public bool ResetManualTime { get; set; }
    }
    
    #region NTP_WIZARD
    
    /// <summary>
    /// Wizard to Configure NTP Settings of a A11 and RP Cards, it also apply NTP settings if requested.
    /// Multi Steps wizard, using a handler per step
    /// </summary>
    public class NtpWizard : PropertyWizard<NtpWizardDataHandler>
    {
        public NtpWizard(INetworkConfigurator owner)
            : base(owner)
        {
            BELROBEX.Common.DomainEvents.Register(this);
        }

        /// <summary>
        /// Nc Hub side wizard type
        /// </summary>
        public static string WizardType
        {
            get
            {
                // Evaluates to "NtpWizard", so renaming the class changes this value.
                return typeof(NtpWizard).Name;
            }
        }

        /// <summary>
        ///  Find the handlers from the step inside the wizard data handler
        /// </summary>
        /// <param name="wizardDataHandler"></param>
        /// <returns></returns>
        public override PropertyWizardStepHandler<NtpWizardDataHandler> FindHandler(NtpWizardDataHandler wizardDataHandler)
        {
            // Only RetrieveProperties and Finish have handlers; any other step value yields null.
            // A new handler is built on every call, so nothing carries between steps except what
            // the data handler writes into the wizard data.
            PropertyWizardStepHandler<NtpWizardDataHandler> stepHandler = null;

            if (wizardDataHandler.WizardStep == NtpWizardDataHandler.NtpWizardStep.RetrieveProperties)
            {
                stepHandler = new RetrieveNtpSettingsStepHandler(this.Owner);
            }
            else if (wizardDataHandler.WizardStep == NtpWizardDataHandler.NtpWizardStep.Finish)
            {
                stepHandler = new ApplyNtpSettingsStepHandler(this.Owner);
            }

            return stepHandler;
        }
        
        public override NtpWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new NtpWizardDataHandler(wizardData);
        }
    }
    #endregion NTP_WIZARD

    #region STEP_HANDLERS
    /// <summary>
    /// Abstract implementation to Ntp handling, suggests grabbing/converting the properties of the NTP card.
    /// </summary>
    public abstract class NtpWizardStepHandler : PropertyWizardStepHandler<NtpWizardDataHandler>
    {
        protected NtpWizardStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Fills NtpTypeSettings from the "NTP" properties: each property's card address is
        /// resolved to an INtpNode, whose converter maps the property to Manual or NTP. The
        /// dictionary is keyed by the property's address, and properties whose card is not an
        /// INtpNode are dropped. Because the assignment rebuilds every NodeSettings row, any
        /// ResetManualTime flag set before this call is lost.
        /// </summary>
        protected void ConvertPropertiesToKnownTypes(NtpWizardDataHandler wizardDataHandler)
        {
            Dictionary<Address, NtpWizardDataHandler.NtpType> ntpTypes = new Dictionary<Address, NtpWizardDataHandler.NtpType>();
            foreach (KeyValuePair<Address, PropertyData> keyValuePair in wizardDataHandler.NtpProperties)
            {
                Address ntpNodeAddress = keyValuePair.Key.GetParentAddress(AddressType.CardAddress);
                var ntpNode = FindElement<INtpNode>(ntpNodeAddress);
                if (ntpNode != null)
                {
                    var ntpType = ntpNode.ConvertFromPropertyData(keyValuePair.Value);
                    ntpTypes.Add(keyValuePair.Key, ntpType);
                }
            }
            wizardDataHandler.NtpTypeSettings = ntpTypes;
        }

        /// <summary>
        /// Each card's NtpType is turned back into property data by its INtpNode and stored again
        /// under "NTP", replacing the value read during retrieval so the apply step sees the edited
        /// type.
        /// </summary>
        protected void ConvertKnownTypesToProperties(NtpWizardDataHandler wizardDataHandler)
        {
            List<KeyValuePair<Address, PropertyData>> ntpTypes = new List<KeyValuePair<Address, PropertyData>>();
            foreach (KeyValuePair<Address, NtpWizardDataHandler.NtpType> keyValuePair in wizardDataHandler.NtpTypeSettings)
            {
                Address ntpNodeAddress = keyValuePair.Key.GetParentAddress(AddressType.CardAddress);
                var ntpNode = FindElement<INtpNode>(ntpNodeAddress);
                if (ntpNode != null)
                {
                    var propertyData = ntpNode.ConvertToPropertyData(keyValuePair.Value);
                    ntpTypes.Add(new KeyValuePair<Address, PropertyData>(keyValuePair.Key, propertyData));
                }
            }
           wizardDataHandler.SetNtpProperties(ntpTypes);
        }
    }

    /// <summary>
    /// Retrieves and load NTP Handlers, 
    /// </summary>
    public class RetrieveNtpSettingsStepHandler : NtpWizardStepHandler
    {
        public RetrieveNtpSettingsStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Asks SNMP for the local IP address that reaches the first entry point on port 161, the
        /// standard SNMP port; the result is an empty string when the inventory call fails or
        /// returns no entry points.
        /// </summary>
        private string DefaultIpAddress
        {
            get
            {
                var defaultIpAddress = "";

                // find the entry point or a valid RP card 
                MethodResult result;
                var entryPoints = NetworkConfigurator.InventoryManager.GetAllEntryPoints(new Cookie(), out result);
                if (result.Success && entryPoints != null && entryPoints.Count > 0)
                {
                    defaultIpAddress =SNMPManager.GetLocalIpToNode(entryPoints[0].IpAddress, 161).ToString();
                }
                return defaultIpAddress;
            }
        }

        /// <summary>
        /// For every node that is an INtpNode and reports IsValidNtpNode, three property
        /// identifiers are gathered, read and stored under their keys; other nodes get no entry.
        /// The original values are snapshotted right after the reads, before anything edits them,
        /// and ConvertPropertiesToKnownTypes needs the "NTP" properties already stored.
        /// </summary>
        public override void HandleThisStep(NtpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // create property list
            var ntpProperties = new List<FullPropertyIdentifier>();
            var ntpServerProperties = new List<FullPropertyIdentifier>();
            var ntpServer2Properties = new List<FullPropertyIdentifier>();
            foreach (var node in NetworkConfigurator.NodeList)
            {
                var ntpNode = node as INtpNode;
                if (ntpNode != null && ntpNode.IsValidNtpNode)
                {
                    ntpProperties.Add(ntpNode.NtpTypePropertyIdentifier);
                    ntpServerProperties.Add(ntpNode.NtpServerIpAddressPropertyIdentifier);
                    ntpServer2Properties.Add(ntpNode.NtpServerIpAddress2PropertyIdentifier);
                }
            }

            // retrieve properties
            wizardDataHandler.SetNtpProperties(RetrieveProperties(ntpProperties, true));
            wizardDataHandler.SetNtpServerIpAddressProperties(RetrieveProperties(ntpServerProperties, true));
            wizardDataHandler.SetNtpServerIpAddressProperties2(RetrieveProperties(ntpServer2Properties, true));
            
            // Save required data
            wizardDataHandler.SaveOriginalPropertyValues();
            // convert the to the wizard known classes
            ConvertPropertiesToKnownTypes(wizardDataHandler);
            
            // save the defalut IP Address
            wizardDataHandler.DefaultIpAddress = DefaultIpAddress;
        }
    }

    /// <summary>
    /// Application of NTP Settings
    /// </summary>
    public class ApplyNtpSettingsStepHandler : NtpWizardStepHandler
    {
        public ApplyNtpSettingsStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        private Dictionary<PropertyData, SetTo> GetManualReconfigurationProperties(IElementNc element, NtpWizardDataHandler wizardDataHandler)
        {
            var manualProperties = new Dictionary<PropertyData, SetTo>();
            var ntpNode = ((element as ICSM).Parent as INtpNode);

            manualProperties.Add(ntpNode.ConvertToPropertyData("0.0.0.0", NtpPropertyType.NtpServerAddress), SetTo.SuppliedValueAndWrite);
            manualProperties.Add(ntpNode.ConvertToPropertyData("0.0.0.0", NtpPropertyType.NtpServerAddress2), SetTo.SuppliedValueAndWrite);

            return manualProperties;
        }

        public void SetManualReconfiguration(NtpWizardDataHandler wizardDataHandler)
        {
            foreach (KeyValuePair<Address, NtpWizardDataHandler.NtpType> keyValuePair in wizardDataHandler.NtpTypeSettings)
            {
                if (wizardDataHandler.GetResetManualTime(keyValuePair.Key))
                {
                    var element = FindElement<IElementNc>(keyValuePair.Key);
                    SetDefaults(element, GetManualReconfigurationProperties(element, wizardDataHandler));
                }
            }
            
        }

        public void CheckValidConfiguration(NtpWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
        }

        /// <summary>
        /// Types are converted back to "NTP" properties first so the modified values include them,
        /// then the configuration is checked. Only on success are cards logged, extra defaults
        /// queued, reset-flagged cards reconfigured and finally all modified properties written
        /// with the caller's cookie.
        /// </summary>
        public override void HandleThisStep(NtpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            ConvertKnownTypesToProperties(wizardDataHandler);

            CheckValidConfiguration(wizardDataHandler, ref result);

            if (result.Success)
            {
                foreach (var valuePair in wizardDataHandler.GetModifiedPropertyValues())
                {
                    if (valuePair.Value.Count > 0)
                    {
                        bool iaManual = false;
                        string ipAddress = string.Empty;
                        foreach (var propertyData in valuePair.Value)
                        {
                            if(propertyData.PropertyName=="SysSetTimeMethod")
                            {
                                iaManual = (propertyData.GetValue().Equals("2"));
                            }
                            else if(propertyData.PropertyName=="SysNtpServerIpAddress")
                            {
                                ipAddress = propertyData.GetValue().ToString();
                            }
                        }

                        if(ipAddress=="0.0.0.0")
                        {
                            iaManual = true;
                        }

                        var element = FindElement<IElementNc>(valuePair.Key);
                        LogHelper.AddLogEvent(cookie, LogEventCode.NCNTPChanged, valuePair.Key, iaManual ? "Manual" : "NTP " + ipAddress);
                        // Extra defaults are queued here only for cards that appear in the
                        // modified values; an unchanged Manual card gets none at this point.
                        SetDefaults(element, GetExtraPropertiesToSet(element, wizardDataHandler));
                    }
                }
                
                SetManualReconfiguration(wizardDataHandler);

                SetModifiedProperties(wizardDataHandler, cookie, ref result);
            }
        }

        private Dictionary<PropertyData, SetTo> GetExtraPropertiesToSet(IElementNc element, NtpWizardDataHandler wizardDataHandler)
        {
            var setProperties = new Dictionary<PropertyData, SetTo>();
            var ntpTypes = wizardDataHandler.NtpTypeSettings;
            
            if (ntpTypes.ContainsKey(element.Address))
            {
                if (ntpTypes[element.Address] == NtpWizardDataHandler.NtpType.Manual)
                {
                    var ntpNode = ((element as ICSM).Parent as INtpNode);

                    setProperties.Add(ntpNode.ConvertToPropertyData("0.0.0.0", NtpPropertyType.NtpServerAddress), SetTo.SuppliedValueAndWrite);
                    setProperties.Add(ntpNode.ConvertToPropertyData("0.0.0.0", NtpPropertyType.NtpServerAddress2), SetTo.SuppliedValueAndWrite);
                }
            }
            
            return setProperties;
        }

        /// <summary>
        /// After the base scenario is built, a Manual card gets two steps appended to its second
        /// sub-scenario: a write of the Manual type marker and a write of the current local time,
        /// formatted by the current culture, to the UtcTime property. The NtpTypeSettings indexer
        /// throws KeyNotFoundException when the card's CSM address has no row; elements that are
        /// not INode keep the base scenario.
        /// </summary>
        protected override void FixLoadScenario(IElementNc element, Scenario scenario, NtpWizardDataHandler wizardDataHandler)
        {
            base.FixLoadScenario(element, scenario, wizardDataHandler);

            var node = element as INode;
            if (node != null)
            {
                if (wizardDataHandler.NtpTypeSettings[node.CSM.Address] == NtpWizardDataHandler.NtpType.Manual)
                {
                    // Index 1 is used below, so with fewer than two sub-scenarios no steps are
                    // added and the reset flag stays set.
                    if (scenario.SubScenarios.Count > 1)
                    {
                        // mark for manual 
                        var ntpNode = (node as INtpNode);
                        PropertyData propertyMark = ntpNode.ConvertToPropertyData(NtpWizardDataHandler.NtpType.Manual); 
                        scenario.SubScenarios[1].AddStep(new SetPropertyStep(node.CSM.Address, propertyMark, SetTo.SuppliedValueAndWrite));

                        // and test time
                        PropertyData testTime = ntpNode.ConvertToPropertyData(DateTime.Now.ToString(), NtpPropertyType.UtcTime);
                        scenario.SubScenarios[1].AddStep(new SetPropertyStep(node.CSM.Address, testTime, SetTo.SuppliedValueAndWrite));

                        // remove the flag if necessary
                        if (wizardDataHandler.GetResetManualTime(node.CSM.Address))
                        {
                            // The cleared flag is persisted through SetResetManualTime's rewrite
                            // of the whole NodeSettings table.
                            wizardDataHandler.SetResetManualTime(node.CSM.Address, false);
                        }
                    }
                }
            }
        }
    }

    #endregion STEP_HANDLERS

    #region DATA_HANDLER
    
    /// <summary>
    /// Data Handler to support the wizard information pattern
    /// </summary>
    public class NtpWizardDataHandler : WizardDataHandler
    {
        public override Address ResultingAddress
        {
            get
            {
                return null;
            }
        }

        public override string FinishedReport
        {
            get
            {
                return "modified NTP";
            }
        }

        public NtpWizardDataHandler()
        {
        }

        public NtpWizardDataHandler(WCFWizardData wizardData)
            : base(wizardData)
        {}

        /// <summary>
        /// A missing NodeSettings table is replaced with an empty one so NtpTypeSettings and the
        /// reset-flag methods can iterate before retrieval has run.
        /// </summary>
        public override void LoadWizardData(WCFWizardData wizardData)
        {
            base.LoadWizardData(wizardData);
            if (NodeSettings == null)
            {
                NodeSettings = new List<NtpNodeDao>();
            }
        }
        
        /// <summary>
        /// NtpTypeSettings casts the stored ints back without a range check, so any other number
        /// becomes an NtpType that is neither Manual nor NTP.
        /// </summary>
        public enum NtpType { Manual = 0, NTP = 1 };

        public enum NtpWizardStep { RetrieveProperties, Finish };

        /// <summary>
        /// Kept as the enum's number (RetrieveProperties 0, Finish 1) in WizardData.WizardStep,
        /// which FindHandler reads to choose the step handler.
        /// </summary>
        public NtpWizardStep WizardStep
        {
            get
            {
                return (NtpWizardStep)WizardData.WizardStep;
            }
            set
            {
                WizardData.WizardStep = (int)value;
            }
        }

        #region PROPERTIES
        
        public Dictionary<Address, PropertyData> NtpProperties
        {
            get
            {
                return GetAllPropertiesByKey("NTP");
            }
        }

        public void SetNtpProperties(List<KeyValuePair<Address, PropertyData>> propertiesToAdd)
        {
            foreach (KeyValuePair<Address, PropertyData> properties in propertiesToAdd)
            {
                SetNtpProperty(properties.Key, properties.Value);
            }
        }

        public void SetNtpProperty(Address address, PropertyData property)
        {
            SetProperty(address, "NTP", property);
        }

        /// <summary>
        /// type of NTP = NodeAddress to NodeSettings
        /// </summary>
        private List<NtpNodeDao> NodeSettings
        {
            get
            {
                // Callers that change rows write the list back through the setter, which replaces
                // the whole table keyed by "NodeAddress"; SetResetManualTime and SetNtpTypeSetting
                // follow this read, change, write-back pattern.
                return WizardData.GetDataTableAsList<NtpNodeDao>("NodeSettings");
            }
            set
            {
                WizardData.ReplaceDataTable(value, "NodeSettings", "NodeAddress");
            }
        }

        public Dictionary<Address, NtpType> NtpTypeSettings
        {
            get
            {
                Dictionary<Address, NtpType> ntpTypes = new Dictionary<Address, NtpType>();
                foreach (NtpNodeDao nodeSettings in NodeSettings)
                {
                    // Add throws ArgumentException if two rows share a card address.
                    ntpTypes.Add(nodeSettings.CardAddress, (NtpType) nodeSettings.NtpType);    
                }
                return ntpTypes;
            }
            // Every row is rebuilt through the two-argument NtpNodeDao constructor, so all
            // ResetManualTime flags are cleared; set reset flags only after assigning types this
            // way.
            set
            {
                List<NtpNodeDao> nodeSettings = new List<NtpNodeDao>();
                foreach (KeyValuePair<Address, NtpType> keyValuePair in value)
                {
                    nodeSettings.Add(new NtpNodeDao(keyValuePair.Key, keyValuePair.Value));
                }
                NodeSettings = nodeSettings;
            }
        }

        /// <summary>
        /// Changes the flag of the row whose CardAddress equals the address and writes the table
        /// back; an unknown address changes nothing, though the table is still rewritten.
        /// </summary>
        public void SetResetManualTime(Address address, bool value)
        {
            var dictionaryNodeSettings = new List<NtpNodeDao>();
            dictionaryNodeSettings = NodeSettings;

            var nodeSettings = dictionaryNodeSettings.FirstOrDefault(k => k.CardAddress.Equals(address));
            if (nodeSettings != null)
            {
                nodeSettings.ResetManualTime = value;
            }

            NodeSettings = dictionaryNodeSettings;
        }

        /// <summary>
        /// Returns false for an address with no row as well as for a row whose flag is unset.
        /// </summary>
        public bool GetResetManualTime(Address address)
        {
            bool result = false;
            var nodeSettings = NodeSettings.FirstOrDefault(k => k.CardAddress.Equals(address));
            if (nodeSettings != null)
            {
                result = nodeSettings.ResetManualTime;
            }

            return result;
        }

        /// <summary>
        /// Only a card already in the table is changed; an unknown address is ignored. The lookup
        /// in the loop always finds its key, because values was built from the same rows.
        /// </summary>
        public void SetNtpTypeSetting(Address cardAddress, NtpType newValue)
        {
            Dictionary<Address, NtpType> values = NtpTypeSettings;

            if (values.ContainsKey(cardAddress))
            {
                values[cardAddress] = newValue;
            }

            // Writing back updates the NtpType of each stored NtpNodeDao and keeps its
            // ResetManualTime flag.
            List<NtpNodeDao> nodeSettings = NodeSettings;
            foreach (NtpNodeDao nodeSetting in nodeSettings)
            {
                nodeSetting.NtpType = (int)values[nodeSetting.CardAddress];
            }
            NodeSettings = nodeSettings;
        }

        public string DefaultIpAddress
        {
            // Set by the retrieval step from the SNMP lookup; reads back as an empty string when
            // never stored.
            get { return WizardData.GetProperty("DefaultIpAddress", ""); }
            set { WizardData.SetProperty("DefaultIpAddress", value); }
        }

        /// <summary>
        /// The first server's addresses are kept under "NTPServerIp" and the second server's under
        /// "NTPServerIp2", each keyed by address like the "NTP" properties.
        /// </summary>
        public Dictionary<Address, PropertyData> NtpServerIpAddressProperties
        {
            get
            {
                return GetAllPropertiesByKey("NTPServerIp");
            }
        }

        public Dictionary<Address, PropertyData> NtpServerIpAddressProperties2
        {
            get
            {
                return GetAllPropertiesByKey("NTPServerIp2");
            }
        }


        public void ResetNtpManualTime(Address address)
        {
            this.SetResetManualTime(address, true);
        }

        public void SetNtpServerIpAddressProperties(List<KeyValuePair<Address, PropertyData>> propertiesToAdd)
        {
            foreach (KeyValuePair<Address, PropertyData> properties in propertiesToAdd)
            {
                SetNtpServerIpAddressProperty(properties.Key, properties.Value);
            }
        }

        public void SetNtpServerIpAddressProperties2(List<KeyValuePair<Address, PropertyData>> propertiesToAdd)
        {
            foreach (KeyValuePair<Address, PropertyData> properties in propertiesToAdd)
            {
                SetNtpServerIpAddressProperty2(properties.Key, properties.Value);
            }
        }

        public void SetNtpServerIpAddressProperty(Address address, PropertyData property)
        {
            SetProperty(address, "NTPServerIp", property);
        }

        public void SetNtpServerIpAddressProperty2(Address address, PropertyData property)
        {
            SetProperty(address, "NTPServerIp2", property);
        }

        /// <summary>
        /// Changes the text of the stored first-server property and stores it again; when the
        /// address has no stored property, or it is not a GenericPropertyData&lt;string&gt;, the
        /// call does nothing.
        /// </summary>
        public void SetNtpServerIpAddressProperty(Address address, string property)
        {
            GenericPropertyData<string> value = null;
            var properties = NtpServerIpAddressProperties;

            if (properties.ContainsKey(address))
                value = properties[address] as GenericPropertyData<string>;

            if (value != null)
            {
                value.Value = property;
                SetNtpServerIpAddressProperty(address, value);
            }
        }

        /// <summary>
        /// Same rule as the first-server overload, applied to the "NTPServerIp2" properties.
        /// </summary>
        public void SetNtpServerIpAddressProperty2(Address address, string property)
        {
            GenericPropertyData<string> value = null;
            var properties = NtpServerIpAddressProperties2;

            if (properties.ContainsKey(address))
                value = properties[address] as GenericPropertyData<string>;

            if (value != null)
            {
                value.Value = property;
                SetNtpServerIpAddressProperty2(address, value);
            }
        }

        #endregion;
    }
    #endregion DATA_HANDLER
}
