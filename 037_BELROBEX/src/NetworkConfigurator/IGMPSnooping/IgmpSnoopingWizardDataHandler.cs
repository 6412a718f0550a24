/*
 * Exposes the state of an IGMP snooping wizard as typed properties over one shared
 * IgmpSnoopingWizardData object, which it reaches through the base class's WizardData. Scalar
 * settings sit in the wizard data's keyed property store with fallback defaults. VLAN-wide
 * settings can also be read and written by an IGMPSnoopingVlanWideProperties value, and cards,
 * ports and available VLANs live in dictionaries keyed by Address. Card and port setters find the
 * entry, change it in place and report a missing list or entry by adding error codes to a
 * caller-supplied MethodResult instead of throwing. Turning routing off on a card also resets that
 * card's report settings and every port whose parent address is that card.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    /// This class handles all the calls for IgmpSnoopingWizTypeData Fields
    /// </summary>
    public class IgmpSnoopingWizardDataHandler : WizardDataHandler, IIgmpSnoopingWizardDataHandler
    {
        #region Constructors

        /// <summary>
        /// Wraps wizard data that already exists, so every property reads back whatever that data
        /// already holds.
        /// </summary>
        public IgmpSnoopingWizardDataHandler(WCFWizardData data)
            : base(data) {}

        /// <summary>
        /// Sets no wizard data itself, yet members that use TheWizardData cast WizardData, so it
        /// must hold an IgmpSnoopingWizardData before they are used.
        /// </summary>
        public IgmpSnoopingWizardDataHandler() {}

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            // The type string is ignored and an IgmpSnoopingWizardData is always produced, which
            // is the type the TheWizardData cast expects.
            return new IgmpSnoopingWizardData();
        }

        /// <summary>
        /// The wizardData type of this handler
        /// </summary>
        protected IgmpSnoopingWizardData TheWizardData
        {
            // A plain cast, so it throws InvalidCastException if WizardData holds any other wizard
            // data type.
            get { return (IgmpSnoopingWizardData)WizardData; }
            set { WizardData = value; }
        }

        #endregion

        #region Name

        /// <summary>
        /// Get/Set the name
        /// </summary>
        public string Name
        {
            // Stored under the key "Protocol Name", and reads as an empty string until something
            // sets it.
            get { return TheWizardData.GetProperty<string>("Protocol Name", ""); }
            set { TheWizardData.SetProperty<string>("Protocol Name", value); }
        }

        #endregion

        #region Steps

        /// <summary>
        /// The current step of this wizard
        /// </summary>
        public IgmpSnoopingWizardStep IgmpSnoopingWizardStep
        {
            // The step is kept as an int in the wizard data and cast back to the enum on read.
            get { return (IgmpSnoopingWizardStep)TheWizardData.WizardStep; }
            set
            {
                TheWizardData.WizardStep = (int)value;

                // Entering the retrieve step turns ModifyMode on. Moving to any other step does
                // not turn it off, so it stays true until ModifyMode is set to false directly.
                if (value == IgmpSnoopingWizardStep.RetreiveIGMPSnooping)
                    ModifyMode = true;
            }
        }

        public bool ModifyMode
        {
            // Reads false until set. It uses the same keyed store that the scalar settings below
            // use.
            get { return WizardData.GetProperty<bool>("ModifyMode", false); }
            set { WizardData.SetProperty("ModifyMode", value); }
        }

        #endregion

        #region VLanSelection

        /// <summary>
        /// The selected VLan on Vlan Selection Page
        /// </summary>
        public Address SelectedVLAN
        {
            // Held as a single involved element under "Selected VLAN" rather than as a keyed
            // property.
            get { return GetSingleInvolvedElement<Address>("Selected VLAN"); }
            set { SetSingleInvolvedElement("Selected VLAN", value); }
        }

        #endregion

        public Dictionary<Address, IGMPSnoopingCardProperty> IGMPSnoopingCards
        {
            // Returns the wizard data's own dictionary, so adding or removing entries through it
            // changes the wizard state directly.
            get { return TheWizardData.IGMPSnoopingCards; }
            set { TheWizardData.IGMPSnoopingCards = value; }
        }

        public Dictionary<Address, IGMPSnoopingCardProperty> IGMPEnabledIGMPSnoopingCards
        {
            get
            {
                // A new dictionary is built on each read, so adding or removing keys here leaves
                // IGMPSnoopingCards unchanged. The values are the same card objects, so changing a
                // card's fields through this dictionary changes the stored card.
                var enabledCards = new Dictionary<Address, IGMPSnoopingCardProperty>();

                // A card list that is not loaded yields an empty dictionary, not null.
                if (IGMPSnoopingCards != null)
                {
                    foreach (var card in IGMPSnoopingCards)
                    {
                        if (card.Value.Enabled)
                            enabledCards.Add(card.Key, card.Value);
                    }
                }
                return enabledCards;
            }
        }

        #region Constructors

        /// <summary>
        /// Hands the wizard type string to the base constructor and does nothing more.
        /// </summary>
        public IgmpSnoopingWizardDataHandler(string wizardType) : base(wizardType)
        {
        }

        #endregion

        #region IGMP Snooping Ports

        /// <summary>
        /// The IGMPSnooping  ports
        /// </summary>
        public Dictionary<Address, IGMPSnoopingPortProperty> IGMPSnoopingPorts
        {
            // The dictionary itself is passed through, and the port setters below change its
            // entries in place.
            get { return TheWizardData.IGMPSnoopingPorts; }
            set
            { TheWizardData.IGMPSnoopingPorts = value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets IGMPSnoopingVLAN Property to show on UI
        /// </summary>
        public List<IGMPSnoopingVlanWideProperty> VlanWidePropertiesToShow
        {
            // The list is passed through unchanged, with no copy on either get or set.
            get { return this.TheWizardData.VlanWidePropertiesToShow; }
            set { this.TheWizardData.VlanWidePropertiesToShow = value; }
        }

        /// <summary>
        /// Gets the VLAN wide  Property for modification
        /// </summary>
        /// <typeparam name="T">Type of the property</typeparam>
        /// <param name="vlanWideProperty">the IGMPSnoopingVlanWideProperties whose data you want</param>
        /// <returns>the requested property</returns>
        public T GetVLANWideProperty<T>(IGMPSnoopingVlanWideProperties vlanWideProperty)
        {
            // Each case reads the typed property, which already applies its default when unset,
            // and converts it with ToType<T>. For example, an unset QueryInterval gives 125 before
            // conversion. An enum value with no case returns default(T).
            switch (vlanWideProperty)
            {
                case IGMPSnoopingVlanWideProperties.PortPurgeInterval:
                    return this.PortPurgeInterval.ToType<T>();
                case IGMPSnoopingVlanWideProperties.ReportSuppressionInterval:
                    return this.ReportSuppressionInterval.ToType<T>();
                case IGMPSnoopingVlanWideProperties.RouterPurgeInterval:
                    return this.RouterPurgeInterval.ToType<T>();
                case IGMPSnoopingVlanWideProperties.GroupQueryInterval:
                    return this.GroupQueryInterval.ToType<T>();
                case IGMPSnoopingVlanWideProperties.RetryCount:
                    return this.RetryCount.ToType<T>();
                case IGMPSnoopingVlanWideProperties.MaxResponseTime:
                    return this.MaxResponseTime.ToType<T>();
                case IGMPSnoopingVlanWideProperties.QueryInterval:
                    return this.QueryInterval.ToType<T>();
                case IGMPSnoopingVlanWideProperties.OperationalVersion:
                    return this.OperationalVersion.ToType<T>();
                case IGMPSnoopingVlanWideProperties.MulticastForwardMode:
                    return this.MulticastForwardMode.ToType<T>();
                default:
                    return default(T);
            }
        }

        /// <summary>
        /// Sets the IGMPSnooping VLAN wideProperty for modification
        /// </summary>
        /// <param name="vlanWideProperty">the IGMPSnoopingVlanWideProperties whose data you want to set</param>
        /// <param name="value">value to set in the vlanwideproperty </param>
        public void SetVLANWideProperty(IGMPSnoopingVlanWideProperties vlanWideProperty, int value)
        {
            // An enum value with no case falls through the switch and changes nothing.
            switch (vlanWideProperty)
            {
                case IGMPSnoopingVlanWideProperties.PortPurgeInterval:
                    this.PortPurgeInterval = value;
                    break;
                case IGMPSnoopingVlanWideProperties.ReportSuppressionInterval:
                    this.ReportSuppressionInterval = value;
                    break;
                case IGMPSnoopingVlanWideProperties.RouterPurgeInterval:
                    this.RouterPurgeInterval = value;
                    break;
                case IGMPSnoopingVlanWideProperties.GroupQueryInterval:
                    this.GroupQueryInterval = value;
                    break;
                case IGMPSnoopingVlanWideProperties.RetryCount:
                    this.RetryCount = value;
                    break;
                case IGMPSnoopingVlanWideProperties.MaxResponseTime:
                    this.MaxResponseTime = value;
                    break;
                case IGMPSnoopingVlanWideProperties.QueryInterval:
                    this.QueryInterval = value;
                    break;
                case IGMPSnoopingVlanWideProperties.OperationalVersion:
                    this.OperationalVersion = value;
                    break;
                case IGMPSnoopingVlanWideProperties.MulticastForwardMode:
                    // An int cast to an enum is not range-checked, so any integer is stored as
                    // given.
                    this.MulticastForwardMode = (IGMPMulticastForwardModeProperty.Values)value;
                    break;
            }
        }

        /// <summary>
        /// Sets the IGMPSnooping VLAN wideProperty for modification
        /// </summary>
        /// <param name="vlanWideProperty">the IGMPSnoopingVlanWideProperties whose data you want to set</param>
        /// <param name="value">value to set in the vlanwideproperty </param>
        public void SetVLANWideProperty(IGMPSnoopingVlanWideProperties vlanWideProperty, string value)
        {
            int val;
            // Text that does not parse is ignored without an error, and the property keeps its
            // value. For example, " 60 " sets 60 because surrounding whitespace is allowed, while
            // "60.5", "" or null change nothing.
            if (int.TryParse(value, out val))
                SetVLANWideProperty(vlanWideProperty, val);
        }

        /// <summary>
        /// IGMPVersion property
        /// </summary>
        public int OperationalVersion
        {
            // Reads 2 when unset. The (int) cast on the setter has no effect because the value is
            // already an int.
            get
            { return this.WizardData.GetProperty<int>("OperationalVersion", 2); }
            set
            { this.WizardData.SetProperty<int>("OperationalVersion", (int)value); }
        }

        /// <summary>
        /// IGMPQueryInterval property
        /// </summary>
        public int QueryInterval
        {
            // Reads 125 when unset.
            get
            { return this.WizardData.GetProperty<int>("QueryInterval", 125); ; }
            set
            { this.WizardData.SetProperty<int>("QueryInterval", (int)value); }
        }

        /// <summary>
        /// IGMPMaxResponseTime property
        /// </summary>
        public int MaxResponseTime
        {
            // Reads 100 when unset.
            get
            { return this.WizardData.GetProperty<int>("MaxResponseTime", 100); }
            set
            { this.WizardData.SetProperty<int>("MaxResponseTime", (int)value); }
        }

        /// <summary>
        /// IGMPRetryCount property
        /// </summary>
        public int RetryCount
        {
            // Reads 2 when unset.
            get
            { return this.WizardData.GetProperty<int>("RetryCount", 2); }
            set
            { this.WizardData.SetProperty<int>("RetryCount", (int)value); }
        }

        /// <summary>
        /// IGMPGroupQueryInterval property
        /// </summary>
        public int GroupQueryInterval
        {
            // Reads 2 when unset.
            get { return this.WizardData.GetProperty<int>("GroupQueryInterval", 2); }
            set { this.WizardData.SetProperty<int>("GroupQueryInterval", (int)value); }
        }

        /// <summary>
        /// IGMPRouterPurgeInterval property
        /// </summary>
        public int RouterPurgeInterval
        {
            // Reads 125 when unset.
            get { return this.WizardData.GetProperty<int>("RouterPurgeInterval", 125); }
            set { this.WizardData.SetProperty<int>("RouterPurgeInterval", (int)value); }
        }

        /// <summary>
        /// IGMPReportSuppressionInterval property
        /// </summary>
        public int ReportSuppressionInterval
        {
            // Reads 5 when unset.
            get { return this.WizardData.GetProperty<int>("ReportSuppressionInterval", 5); }
            set { this.WizardData.SetProperty<int>("ReportSuppressionInterval", (int)value); }
        }

        /// <summary>
        /// IGMPPortPurgeInterval property
        /// </summary>
        public int PortPurgeInterval
        {
            // Reads 260 when unset.
            get { return this.WizardData.GetProperty<int>("PortPurgeInterval", 260); }
            set { this.WizardData.SetProperty<int>("PortPurgeInterval", (int)value); }
        }

        /// <summary>
        /// IGMPMulticastForwardMode property
        /// </summary>
        public IGMPMulticastForwardModeProperty.Values MulticastForwardMode
        {
            get
            {
                // The key is the simple type name, "IGMPMulticastForwardModeProperty", and the
                // value is stored as an int. When nothing is stored, 2 is cast to the enum.
                return (IGMPMulticastForwardModeProperty.Values)this.WizardData.GetProperty<int>(
                    typeof(IGMPMulticastForwardModeProperty).Name, 2);
            }
            set { this.WizardData.SetProperty<int>(typeof(IGMPMulticastForwardModeProperty).Name, (int)value); }
        }

        /// <summary>
        /// To get distinct modes from all the IGMPSnooping enabled cards.
        /// </summary>
        public List<IGMPSnoopingMode> AllCardModes
        {
            get
            {
                // Modes are kept in first-seen order without duplicates. For example, enabled
                // cards with modes A, B, A yield [A, B].
                List<IGMPSnoopingMode> mode = new List<IGMPSnoopingMode>();
                // Only cards whose Enabled flag is true add a mode, so disabled cards never appear
                // in the result.
                var igmpSnoopingEnabledCards = this.IGMPEnabledIGMPSnoopingCards;
                if (igmpSnoopingEnabledCards != null && igmpSnoopingEnabledCards.Count > 0)
                {
                    foreach (var card in igmpSnoopingEnabledCards)
                    {
                        // List.Contains does a linear equality check on each card, which keeps the
                        // result free of duplicates.
                        if (!mode.Contains(card.Value.IGMPSnoopingMode))
                        {
                            mode.Add(card.Value.IGMPSnoopingMode);
                        }
                    }
                }
                return mode;
            }
        }

        #endregion
        /// <summary>
        /// IGMPSnoopingEntry created (if protocol wizard is a success)
        /// </summary>
        public Address CreatedProtocol
        {
            // Reads back what the setter stores, through ResultingAddress, which looks up the same
            // element key.
            get { return ResultingAddress; }
            set
            {
                // Clearing before adding keeps exactly one address under this key, so
                // ResultingAddress's FirstOrDefault always returns the most recently set value.
                TheWizardData.ClearInvolvedElementList("Created IGMPSnooping Protocol");
                TheWizardData.AddInvolvedElement("Created IGMPSnooping Protocol",value);
            }
        }

        #region Change Port properties

        /// <summary>
        /// Get the port with the corresponding address
        /// </summary>
        /// <param name="portAddress">Address of the port</param>
        /// <param name="result">The result of the operation</param>
        /// <returns>The port for the corresponding address</returns>
        private IGMPSnoopingPortProperty GetPort(Address portAddress, ref MethodResult result)
        {
            // A port dictionary that is not loaded adds PortsNotLoaded and returns null, and the
            // lookup is skipped.
            if (IGMPSnoopingPorts == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.PortsNotLoaded));
                return null;
            }

            IGMPSnoopingPortProperty port;
            // An address with no entry adds portNotFound and returns null.
            if (!IGMPSnoopingPorts.TryGetValue(portAddress, out port))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound, new object[0]));
                return null;
            }
            // On success the caller's result is replaced outright with MethodResult.OK, which
            // discards any codes it held before.
            result = MethodResult.OK;
            return port;
        }

        /// <summary>
        /// Sets the BlockMulticast property of a certain port in the wizarddata
        /// </summary>
        /// <param name="portAddress">Address of the port you want to edit</param>
        /// <param name="blockMulticast">New value for BlockMulticast</param>
        /// <param name="result">The result of the operation</param>
        public void SetPortBlockMulticast(Address portAddress, bool blockMulticast, ref MethodResult result)
        {
            // The port is the object stored in IGMPSnoopingPorts, so the assignment below changes
            // wizard state with nothing else to do.
            IGMPSnoopingPortProperty port = GetPort(portAddress, ref result);
            if (port != null)
            {
                port.BlockMulticast = blockMulticast;
                return;
            }
            // Reached only when GetPort returned null, so the result then holds GetPort's own code
            // followed by PortsNotLoaded.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.PortsNotLoaded));
        }

        /// <summary>
        /// Sets the RouterPortLearningDisabled property of a certain port in the wizarddata
        /// </summary>
        /// <param name="portAddress">Address of the port you want to edit</param>
        /// <param name="portLearningDisabled">New value for RouterPortLearningDisabled</param>
        /// <param name="result">The result of the operation</param>
        public void SetPortRouterPortLearningDisabled(Address portAddress, bool portLearningDisabled, ref MethodResult result)
        {
            // Uses the same lookup, change and error path as SetPortBlockMulticast.
            IGMPSnoopingPortProperty port = GetPort(portAddress, ref result);
            if (port != null)
            {
                port.RouterPortLearningDisabled = portLearningDisabled;
                return;
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.PortsNotLoaded));
        }

        /// <summary>
        /// Sets the LeaveMode property of a certain port in the wizarddata
        /// </summary>
        /// <param name="portAddress">Address of the port you want to edit</param>
        /// <param name="leaveMode">New value for LeaveMode</param>
        /// <param name="result">The result of the operation</param>
        public void SetPortLeaveMode(Address portAddress, IGMPSnoopingLeaveMode leaveMode, ref MethodResult result)
        {
            // Uses the same lookup, change and error path as SetPortBlockMulticast.
            IGMPSnoopingPortProperty port = GetPort(portAddress, ref result);
            if (port != null)
            {
                port.IGMPLeaveMode = leaveMode;
                return;
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.PortsNotLoaded));
        }

        /// <summary>
        /// Sets the StaticRouterPort property of a certain port in the wizarddata
        /// </summary>
        /// <param name="portAddress">Address of the port you want to edit</param>
        /// <param name="staticRouterPort">New value for StaticRouterPort</param>
        /// <param name="result">The result of the operation</param>
        public void SetPortStaticRouterPort(Address portAddress, bool staticRouterPort, ref MethodResult result)
        {
            // Uses the same lookup, change and error path as SetPortBlockMulticast.
            IGMPSnoopingPortProperty port = GetPort(portAddress, ref result);
            if (port != null)
            {
                port.StaticRouterPort = staticRouterPort;
                return;
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.PortsNotLoaded));
        }
        #endregion

        #region Card Addition Related Methods

        /// <summary>
        /// This method used to enable/disable routing according to whether card is selected or not
        /// </summary>
        public void SetRoutingEnabled(Address address, bool routingEnabled, ref MethodResult result)
        {
            // Both a card list that is not loaded and an unknown address add an error code and
            // leave every card unchanged.
            if (IGMPSnoopingCards != null)
            {
                if (IGMPSnoopingCards.ContainsKey(address))
                {
                    IGMPSnoopingCards[address].Enabled = routingEnabled;
                    // Only turning routing off resets settings. Turning it back on keeps whatever
                    // the card and its ports held.
                    if (!routingEnabled)
                        SetAllRelatedPropertiesToDefault(address);
                }
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.moduleNotFound, address));
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.igmpSnoopingCardListNotLoaded));
        }


        /// <summary>
        /// Restores the card's report forwarding and report processing levels, then resets each
        /// port whose ParentAddress equals the card's address.
        /// </summary>
        private void SetAllRelatedPropertiesToDefault(Address address)
        {
            // setting protocol level properties to defaults 
            IGMPSnoopingCards[address].IGMPSnoopingReportFwdOnAllPorts = IGMPSnoopingReportFwdOnAllPorts.RouterPorts;
            IGMPSnoopingCards[address].IGMPSnoopingReportProcessConfigLevel = IGMPSnoopingReportProcessConfigLevel.NonRouterPorts;
            // Ports are matched by casting the key's ParentAddress to Address and comparing it
            // with Equals, so ports of other cards are left alone.
            foreach (var port in IGMPSnoopingPorts.Where(p => ((Address)p.Key.ParentAddress).Equals(address)))
            {
                // port-specific properties set to defaults
                port.Value.BlockMulticast = false;
                port.Value.StaticRouterPort = false;
                port.Value.RouterPortLearningDisabled = false;
                port.Value.IGMPLeaveMode = IGMPSnoopingLeaveMode.Normal;
            }
        }

        /// <summary>
        /// sets the IGMPSnoopingEnabled property of card
        /// </summary>
        public void SetIGMPSnoopingEnabled(Address address, bool enabled, ref MethodResult result)
        {
            // Sets the same Enabled flag as SetRoutingEnabled, but does not reset card or port
            // settings when the flag is turned off.
            if (IGMPSnoopingCards != null)
            {
                if (IGMPSnoopingCards.ContainsKey(address))
                {
                    IGMPSnoopingCards[address].Enabled = enabled;
                }
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.moduleNotFound, address));
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.igmpSnoopingCardListNotLoaded));
        }

        public void SetIGMPSnoopingMode(Address address, IGMPSnoopingMode snoopingMode, ref MethodResult result)
        {
            if (IGMPSnoopingCards != null)
            {
                if (IGMPSnoopingCards.ContainsKey(address))
                {
                    IGMPSnoopingCards[address].IGMPSnoopingMode = snoopingMode;
                    // Choosing Disabled also clears Enabled, without the reset that
                    // SetRoutingEnabled does. Choosing any other mode does not set Enabled back to
                    // true.
                    if (snoopingMode == IGMPSnoopingMode.Disabled)
                        IGMPSnoopingCards[address].Enabled = false;
                }
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.moduleNotFound, address));
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.igmpSnoopingCardListNotLoaded));
        }

        /// <summary>
        /// Uses the same null-list and unknown-address error handling as the other card setters,
        /// and changes only the report processing level.
        /// </summary>
        public void SetIGMPSnoopingReportProcessConfigLevel(Address address, IGMPSnoopingReportProcessConfigLevel reportConfigLevel, ref MethodResult result)
        {
            if (IGMPSnoopingCards != null)
            {
                if (IGMPSnoopingCards.ContainsKey(address))
                {
                    IGMPSnoopingCards[address].IGMPSnoopingReportProcessConfigLevel = reportConfigLevel;
                }
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.moduleNotFound, address));
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.igmpSnoopingCardListNotLoaded));
        }

        /// <summary>
        /// Uses the same error handling as the other card setters, and changes only the report
        /// forwarding setting.
        /// </summary>
        public void SetIGMPSnoopingReportFwdOnAllPorts(Address address, IGMPSnoopingReportFwdOnAllPorts reportFwd, ref MethodResult result)
        {
            if (IGMPSnoopingCards != null)
            {
                if (IGMPSnoopingCards.ContainsKey(address))
                {
                    IGMPSnoopingCards[address].IGMPSnoopingReportFwdOnAllPorts = reportFwd;
                }
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.moduleNotFound, address));
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.igmpSnoopingCardListNotLoaded));
        }

        /// <summary>
        /// Uses the same error handling as the other card setters, and changes only the query
        /// forwarding setting.
        /// </summary>
        public void SetIGMPSnoopingQueryFwdOnAllPorts(Address address, IGMPSnoopingQueryFwdOnAllPorts queryFwd, ref MethodResult result)
        {
            if (IGMPSnoopingCards != null)
            {
                if (IGMPSnoopingCards.ContainsKey(address))
                {
                    IGMPSnoopingCards[address].IGMPSnoopingQueryFwdOnAllPorts = queryFwd;
                }
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.moduleNotFound, address));
            }
            else
                result.AddErrorCode(new NCMethodResult(NCErrorCode.igmpSnoopingCardListNotLoaded));
        }
        #endregion

        public Dictionary<Address, AvailableVLan> AvailableVLans
        {
            get { return this.TheWizardData.AvailableVLans; }
            set
            {
                // Each VLAN address is registered as an involved element of the wizard before the
                // dictionary itself is stored.
                foreach (var a in value)
                {
                    this.WizardData.AddInvolvedElement(a.Key);
                }
                this.TheWizardData.AvailableVLans = value;
            }
        }

        public override Address ResultingAddress
        {
            // Reads the address stored by CreatedProtocol, and gives the type's default when no
            // protocol has been recorded.
            get
            { return TheWizardData.GetInvolvedElements<Address>("Created IGMPSnooping Protocol").FirstOrDefault(); }
        }
    }
}
