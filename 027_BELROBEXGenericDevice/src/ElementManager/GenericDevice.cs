/*
 * Models an SNMP-managed network node with its SNMP access settings (address, version, community,
 * user, protocols and passwords) and connects it to trap handling and polling. The constructor
 * registers these settings as properties. When the element-poller feature toggle is on, it also
 * hands the node to the shared element poller, which then takes over from the base polling thread:
 * the poll interval becomes 0, and starting or stopping polling connects or disconnects the node
 * there. Initialize registers trap translations keyed by the node's IP address, and a received
 * trap only requests a delayed re-read of all measured values. The nested configured-value classes
 * refresh the SNMP manager's security parameters when a setting changes; the IP address is cached
 * in memory and written through the property handler, and both passwords live in the user manager.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;
using BELROBEX.SNMP;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.GenericDevice.ElementManager
{
    /// <summary>
    /// Besides Node, it implements the trap, polling, rearranging and queue contracts; the
    /// IPolledElement members (PollCycleInterval, WorkLoadCost, HasWork, Run, LastPolledTimestamp)
    /// are what the element poller works with.
    /// </summary>
    public class GenericDevice : Node, ITrapProperty, IPolledElement, IRearangableElement, IQueueItem
    {
        #region Properties

        /// <summary>
        /// SystemOid Property.
        /// </summary>
        public string SystemOid { get; protected set; }

        /// <summary>
        /// MonitoringTableOid Property.
        /// </summary>
        public string MonitoringTableOid { get; protected set; }

        /// <summary>
        /// TrapReceivePortOverride Property.
        /// </summary>
        public int? TrapReceivePortOverride { get; protected set; }
        #endregion Properties

        /// <inheritdoc/>
        public GenericDevice(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent) : base(elementManager, data, parent)
        {
            // A trap does not update values directly: UpdateSnmpValue asks this helper, built with
            // the configured delay (5000 ms unless the setting overrides it), to call
            // UpdateAllMeasuredValues afterwards.
            UpdateAllMeasuredValuesAfterTrapReceivedCallbackHelper = new CommitCallbacksHelper(TimeSpan.FromMilliseconds(GenericDeviceTrapReceiveDelayBeforeAction), UpdateAllMeasuredValues);
            // The address comes first, then the v2 settings (version, community), then the v3
            // user, protocols and passwords. Version, community and both passwords get custom
            // configured values that refresh the SNMP manager on change; user and protocols use
            // default database storage.
            AddProperty(new IpAddress(this));
            AddProperty(new DatabaseProperty<bool>(this, new SnmpVersion(), new SnmpVersionConfiguredValue(this)));
            AddProperty(new DatabaseProperty<string>(this, new SnmpCommunity(), new SnmpCommunityConfiguredValue(this)));
            AddProperty(new DatabaseProperty<string>(this, new SnmpUser()));
            AddProperty(new DatabaseProperty<int>(this, new SnmpAuthProtocol()));
            AddProperty(new DatabaseProperty<string>(this, new SnmpAuthPassword(), new SnmpAuthPasswordConfiguredValue(this)));
            AddProperty(new DatabaseProperty<int>(this, new SnmpPrivProtocol()));
            AddProperty(new DatabaseProperty<string>(this, new SnmpPrivPassword(), new SnmpPrivPasswordConfiguredValue(this)));

            // Read once per instance, so AddElement here and RemoveElement in Dispose stay paired
            // even if the toggle changes while the node exists.
            _isElementPollerFeatureEnabled = TxcareFeatureToggle.IsFeatureEnabled<FeatureElementPoller>();

            if (_isElementPollerFeatureEnabled)
            {
                EM.ElementPoller.AddElement(this);
            }
        }

        /// <summary>
        /// Also decides, in GetPollInterval, StartPollingThread, StopPollingThread and
        /// ReportRunError, whether the element poller or the base polling thread drives this node.
        /// </summary>
        private readonly bool _isElementPollerFeatureEnabled;

        /// <summary>
        /// Dispose all the resources used by this instance.
        /// </summary>
        /// <param name="disposing">True if called from the Dispose method, otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes a repeated call a no-op, so unregistration and poller
            // removal happen at most once.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Managed cleanup runs only on explicit disposal: the OID translation
                    // registered in EnableTraps is removed before base disposal runs.
                    UnregisterForTraps();
                    if (_isElementPollerFeatureEnabled)
                    {
                        EM.ElementPoller.RemoveElement(this);
                    }
                }

                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        /// <inheritdoc/>
        protected override void Initialize(ref MethodResult result)
        {
            // A node without a name gets no trap registration; the port override below is still
            // honoured.
            if (!string.IsNullOrEmpty(Name))
            {
                EnableTraps(ref result);
            }

            if (TrapReceivePortOverride.HasValue)
            {
                // Starts an extra trap listener on the overridden port; without an override, no
                // listener is started here.
                EM.NotificationServer.StartListening(TrapReceivePortOverride.Value);
            }
        }

        /// <summary>
        /// Enables trap handling on this agent.
        /// </summary>
        /// <param name="result">Result of the operation.</param>
        protected virtual void EnableTraps(ref MethodResult result)
        {
            // Maps the configured IP to the node address, so traps sent from that IP are
            // attributed to this node; IpAddress.SetPropertyData refreshes the mapping when the
            // address changes.
            EM.NotificationServer.RegisterNodeIpTranslation(GetIpAddress(), NodeAddress);
            EM.NotificationServer.RegisterTrapProperties((ITrapOidRegistrationOwner)this);
            // Uses the empty string as key, the same key UnregisterForTraps removes during
            // Dispose.
            RegisterForTraps();
        }

        /// <summary>
        /// Registers for traps.
        /// </summary>
        public void RegisterForTraps()
        {
            TrapOidRegistration.RegisterOidPropertyTranslation(string.Empty, this);
        }

        /// <summary>
        /// Unregisters for traps.
        /// </summary>
        public void UnregisterForTraps()
        {
            TrapOidRegistration.UnregisterOidPropertyTranslation(string.Empty, this);
        }

        /// <inheritdoc/>
        public IAddressedElement Owner
        {
            get
            {
                // Trap routing treats the parent element as the owner, not this node.
                return Parent;
            }
        }

        /// <summary>
        /// Registers a trap by writing the "value" to TXCARE. Due to the inability of mapping a SNMP notification object to a property, trap enabling is done gluing the TXcare IP address as the sending host address of the set-command. This function is here to make the code more readable and less susceptible to writing mistakes.
        /// </summary>
        /// <param name="oid">The OID of the object where TXCARE's IP address is to be written.</param>
        /// <param name="rowIndex">The index of the row where the desired object is found. In the case of a scalar type object, specify <c>null</c> as the index.</param>
        /// <param name="value">The value to be written.</param>
        /// <param name="snmpType">Describes the SNMP type of the object.</param>
        /// <param name="result">The result of the operation.</param>
        protected void PerformTrapRegistration(string oid, int? rowIndex, string value, SNMPType snmpType, ref MethodResult result)
        {
            // Does nothing when result already holds an error. A sequence of registrations
            // therefore stops after the first failure, and that failure stays in result.
            if (result.Success)
            {
                try
                {
                    // The SNMP manager's lock is held across the address lookup and the write, so
                    // other code locking the same manager cannot interleave its SNMP operations
                    // with this one.
                    lock (GetSNMPElement().GetSnmpManager())
                    {
                        // The placeholder value becomes this host's local IP as seen towards the
                        // device on SNMP port 161, so the device is configured to send traps back
                        // to this host.
                        if (value.Equals("{{TXCareIpAddress}}"))
                        {
                            value = SNMPManager.GetLocalIpToNode(GetIpAddress(), 161).ToString();
                        }

                        // A placeholder in the OID, matched case-insensitively, is replaced with
                        // SystemOid, so trap OIDs can be given relative to the device's system
                        // OID.
                        oid = oid.Replace("{{SystemOid}}", SystemOid, StringComparison.OrdinalIgnoreCase);
                        // Table objects get the row index as the last arc, scalars the ".0"
                        // instance: oid "x.y" with rowIndex 3 gives "x.y.3", with null it gives
                        // "x.y.0".
                        string fullOid = rowIndex.HasValue ? $"{oid}.{rowIndex}" : oid + ".0";

                        GetSNMPElement().GetSnmpManager().Write(GetIpAddress(), fullOid, value, snmpType, ref result);
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from the address lookup or the write is recorded as a
                    // connection exception and logged with the OID, row, value and type; it is not
                    // rethrown.
                    result.AddErrorCode(new SNMPMethodResult(SNMPErrorCode.snmpConnectionException));
                    Logging.Write(KnownTracer.GenericDevices, TracingLevel.Error, $"Error performing trap registration for OID '{oid}', row index '{rowIndex}', value '{value}' and SNMP type '{snmpType}'.{Environment.NewLine}{exception}");
                }
            }
        }

        #region INode

        /// <inheritdoc/>
        public override LicenseType GetNodeLicenseType()
        {
            return LicenseType.GenericDevice;
        }

        /// <inheritdoc/>
        public override SNMPSecurityParameters SecurityParameters => new SNMPSecurityParameters
        {
            UseSNMPv2 = GetPropertyValue<SnmpVersion, bool>(),
            SNMPCommunity = GetPropertyValue<SnmpCommunity, string>(),
            SNMPUser = Encryption.GetEncryptedPassword(GetPropertyValue<SnmpUser, string>()),
            SNMPAuthPassword = GetPropertyValue<SnmpAuthPassword, string>(),
            SNMPAuthProt = (AuthenticationProtocol)GetPropertyValue<SnmpAuthProtocol, int>(),
            SNMPPrivPassword = GetPropertyValue<SnmpPrivPassword, string>(),
            SNMPPrivProt = (PrivacyProtocol)GetPropertyValue<SnmpPrivProtocol, int>()
        };

        /// <inheritdoc />
        public override void SetIpAddress(string ipAddress)
        {
            MethodResult result = new MethodResult();
            var data = new GenericPropertyData<string>
            {
                PropertyName = nameof(IpAddress),
                Value = ipAddress
            };
            // The address is the configured value of a database property (stored, not written to
            // the device). Any error in the local result is discarded.
            SetPropertyValue(data, SetTo.SuppliedValue, ref result);
        }

        /// <inheritdoc />
        public override string GetIpAddress()
        {
            MethodResult result = new MethodResult();
            // Reads the configured selection of the IpAddress property; errors in the local result
            // are dropped and not reported to the caller.
            return GetProperty(nameof(IpAddress)).GetPropertyValue<string>(BELROBEX.Common.Selection.Configured, ref result);
        }

        /// <summary>
        /// Called by the gueryhandler, informs Element about SNMP trap
        /// </summary>
        public void UpdateSnmpValue(object value, string index = "")
        {
            // The trap's value and index are not used: any trap leads to one request for a full
            // measured-value update, which the helper carries out after its delay.
            UpdateAllMeasuredValuesAfterTrapReceivedCallbackHelper.RequestCommitCallback(false);
        }

        private ICommitCallbacksHelper UpdateAllMeasuredValuesAfterTrapReceivedCallbackHelper { get; set; }

        /// <summary>
        /// The delay is in milliseconds, 5000 when the setting is absent. It is read when the
        /// constructor builds the commit helper.
        /// </summary>
        private int GenericDeviceTrapReceiveDelayBeforeAction => EM.AppSettings.GetSetting(nameof(GenericDeviceTrapReceiveDelayBeforeAction), 5000);

        private void UpdateAllMeasuredValues()
        {
            // Starts from OK and re-reads all measured values in normal polling mode; the outcome
            // in result is not passed on to anyone.
            MethodResult result = MethodResult.OK;
            UpdateMeasuredValue(PollingMode.Normal, result: ref result);
        }

        #endregion INode

        #region IPolledElement

        /// <inheritdoc/>
        public ISNMP SnmpManager => GetSnmpManager();

        /// <inheritdoc/>
        public override void NotifyCycleIntervalChanged()
        {
            // Clears the cached workload, so WorkLoadCost recomputes it from the new interval on
            // its next read.
            _workLoadCost = null;
        }

        /// <inheritdoc/>
        public TimeSpan PollCycleInterval
        {
            get
            {
                MethodResult result = MethodResult.OK;
                // The configured interval is in milliseconds (30000 gives 30 seconds). When it
                // can't be read, one minute is used instead.
                var cycleInterval = GetProperty<CycleInterval>().GetPropertyValue<int>(Selection.Configured, ref result);
                return result.Success ? TimeSpan.FromMilliseconds(cycleInterval) : TimeSpan.FromMinutes(1);
            }
        }

        /// <inheritdoc/>
        public int WorkLoadCost
        {
            get
            {
                // Computed lazily and cached in _workLoadCost until NotifyCycleIntervalChanged
                // resets it.
                if (!_workLoadCost.HasValue)
                {
                    TimeSpan pollCycleInterval = PollCycleInterval;
                    // Only properties that are IReading count as indicators in the cost.
                    int numberOfIndicators = GetNumberOfProperties((p) => p is IReading);
                    // Cost is polls per hour times indicator count, and the cast truncates before
                    // the multiply. A 60-second interval gives 3600/60 = 60 polls, so 4 indicators
                    // cost 240. A 7-second interval gives 514.28, truncated to 514, so 4
                    // indicators cost 2056.
                    _workLoadCost = (int)(TimeSpan.FromHours(1).TotalSeconds / pollCycleInterval.TotalSeconds) * numberOfIndicators;

                    Logging.Write(KnownTracer.ElementPoller, TracingLevel.Debug, $"ElementPoller: Element({this}): #Properties={numberOfIndicators}, CycleInternal={pollCycleInterval}, Workload={_workLoadCost.Value}.");
                }

                return _workLoadCost.Value;
            }
        }

        /// <inheritdoc/>
        public override int GetPollInterval()
        {
            // The base interval applies only when the element-poller feature is off for this node.
            if (_isElementPollerFeatureEnabled)
            {
                // The Polling thread is not used;
                return 0;
            }
            return base.GetPollInterval();
        }

        /// <inheritdoc/>
        public override void ReportRunError(Exception exception)
        {
            // Under the element poller, a RunStateException stops polling through
            // StopPollingThread, which disconnects the node. Every other exception, and every
            // exception when the feature is off, goes to the base handling.
            if (_isElementPollerFeatureEnabled && exception is RunStateException)
            {
                StopPollingThread();
            }
            else
            {
                base.ReportRunError(exception);
            }
        }

        /// <inheritdoc/>
        public override void StartPollingThread()
        {
            if (_isElementPollerFeatureEnabled)
            {
                // The SNMP manager is reconfigured through SetParameters before the node is handed
                // to the poller as a one-element batch.
                SnmpManager.SetParameters(0, null, null, null);
                EM.ElementPoller.ConnectElements(new[] { this });
            }
            else
            {
                base.StartPollingThread();
            }
        }

        /// <inheritdoc/>
        public override void StopPollingThread()
        {
            if (_isElementPollerFeatureEnabled)
            {
                // The manager may be null, so StopPolling is set only when one exists; the node is
                // disconnected from the poller either way.
                ISNMP snmpManager = SnmpManager;
                if (snmpManager != null)
                {
                    snmpManager.StopPolling = true;
                }
                EM.ElementPoller.DisconnectElements(new[] { this });
            }
            else
            {
                base.StopPollingThread();
            }
        }

        /// <inheritdoc/>
        public bool HasWork
        {
            // Constant true: this node always reports that it has work.
            get { return true; }
        }

        /// <inheritdoc />
        public override void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result)
        {
            // This device type has no port ids, so portId is -1 and the lookup goes to the
            // overload without it.
            portId = -1;
            GetPortTypeAndName(portNumber, isLagPort, out portType, out portName, ref result);
        }

        /// <inheritdoc />
        public virtual void GetPortTypeAndName(int portNumber, bool isLagPort, out string portType, out string portName, ref MethodResult result)
        {
            // By default there is no port knowledge: empty type and name, plus an
            // illegalPortNumber error for the requested port. Derived classes override this
            // overload to describe real ports.
            portType = "";
            portName = "";

            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, portNumber));
        }

        /// <inheritdoc />
        public sealed override Port AddPort(int portId, string type, int portNumber, string portName, ref MethodResult result)
        {
           // Sealed, so derived classes customise the overload without portId; the portId passed
           // in here is dropped.
           return AddPort(type, portNumber, portName, ref result);
        }
        /// <inheritdoc />
        public virtual Port AddPort(string type, int portNumber, string portName, ref MethodResult result)
        {
            // The port number doubles as the port id handed to the base AddPort.
            return base.AddPort(portNumber, type, portNumber, portName, ref result); ;
        }

        #endregion IPolledIItem

        #region Properties

        /// <summary>
        /// IP Address 
        /// Property IP Address initalization
        /// </summary>
        public class IpAddress : DatabaseProperty<string>
        {
            /// <inheritdoc />
            public IpAddress(IElement parent) : base(parent)
            {
                // Replaces the default configured value with the cached variant below and links it
                // back to this property through OwningProperty.
                ConfiguredValue = new IpAddressConfiguredValue(parent) { OwningProperty = this };
            }

            /// <inheritdoc />
            public override bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result, bool forced = false)
            {
                // Only after the base set returns true, and only for string data, is the
                // notification server's translation for this node replaced with the new single
                // address. Traps from the new address then keep reaching this node.
                var res = base.SetPropertyData(data, setTo, ref result, forced);
                if (res)
                {
                    if (data is GenericPropertyData<string> ipData)
                    {
                        ParentElement.EM.NotificationServer.UpdateNodeIpTranslation(ParentElement.NodeAddress, new List<string> { ipData.Value });
                    }
                }
                return res;
            }
        }

        /// <inheritdoc />
        public class IpAddressConfiguredValue : ConfiguredValue<string>
        {
            /// <summary>
            /// In-memory copy of the address, empty until Deserialize or a successful Set fills it.
            /// </summary>
            private string cachedIpAddress = string.Empty;

            /// <inheritdoc />
            public IpAddressConfiguredValue(IElement parent) : base(parent)
            {
            }

            /// <inheritdoc />
            protected override NullableValue<string> Get(IConfigDbAccess database, ref MethodResult result)
            {
                // Serves the cached copy without using the database parameter.
                return new NullableValue<string>(cachedIpAddress, false);
            }

            /// <inheritdoc />
            protected override bool Set(NullableValue<string> nullableValue, IConfigDbAccess database, ref MethodResult result)
            {
                bool ipTranslationChanged = false;

                // Writes through the property handler within the element manager's current
                // transaction. Validity is taken from !ValueNotValid, and the write is keyed by
                // this element's database id and the property's row index.
                PropertyHandler.Write(
                    Property.ParentElement.EM.TransactionId,
                    Property.Name,
                    nullableValue.Value,
                    !nullableValue.ValueNotValid,
                    Property.ParentElement.DatabaseId,
                    Property.GetPropertyIdentifier().RowIndex,
                    ref result);

                // The cache changes only after a successful write. The return value is true only
                // when the address actually differs, so setting the same address twice returns
                // true, then false; a failed write returns false.
                if (result.Success)
                {
                    ipTranslationChanged = cachedIpAddress != nullableValue.Value;
                    cachedIpAddress = nullableValue.Value;
                }

                return ipTranslationChanged;
            }

            /// <inheritdoc />
            public override void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
            {
                // Reads the stored address directly through the property handler; the out value is
                // discarded.
                var stringValue = PropertyHandler.Read(-1, Property.Name, Property.ParentElement.DatabaseId, Property.GetPropertyIdentifier().RowIndex, out _, ref result);
                // Reads are served from the cached copy from now on, also when no address was
                // stored (a node made without one): it then keeps its empty cached address.
                SetInDatabase = true;
                // A failed read leaves the cache unchanged.
                if (result.Success)
                {
                    cachedIpAddress = stringValue;
                }
                // A general database exception during the read is cleared, so deserializing does
                // not fail on it; other errors stay in result.
                if (result.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.generalExceptionInMethod))
                {
                    result.Clear();
                }
            }
        }

        /// <summary>
        /// SNMPversion
        /// Property SNMPversion initalization
        /// 
        /// </summary>
        public class SnmpVersion : IPropertyImplementationCommon<bool>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
            /// <inheritdoc />
            public override bool GetDefaultValue() { return true; }
        }

        /// <summary>
        /// SNMPversionConfiguredValue
        /// </summary>
        public class SnmpVersionConfiguredValue : ConfiguredValue<bool>
        {
            /// <summary>
            /// The owning element is kept so Set can reach its SNMP manager and security
            /// parameters.
            /// </summary>
            private readonly IElement parent;
            /// <inheritdoc />
            public SnmpVersionConfiguredValue(IElement parent) : base(parent)
            {
                this.parent = parent;
            }

            /// <inheritdoc />
            protected override bool Set(NullableValue<bool> nullableValue, IConfigDbAccess database, ref MethodResult result)
            {
                // The base Set stores the value and decides the changed flag. Afterwards, when a
                // manager exists, it receives security parameters freshly built from the node's
                // properties.
                var changed = base.Set(nullableValue, database, ref result);
                (parent as INode).SecurityParameters.UseSNMPv2 = nullableValue.Value;
                if (parent.GetSNMPElement().GetSnmpManager() != null)
                {
                    parent.GetSNMPElement().GetSnmpManager().SetSecurityParameters((parent as INode).SecurityParameters);
                }
                return changed;
            }
        }

        /// <summary>
        /// SNMPcommunity
        /// Property SNMPcommunity initalization
        /// </summary>
        public class SnmpCommunity : IPropertyImplementationCommon<string>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
            /// <inheritdoc />
            public override string GetDefaultValue() { return snmpCommunity; }
            /// <summary>
            /// Default community, returned when no value is stored.
            /// </summary>
            private static readonly string snmpCommunity = "private";
        }

        /// <summary>
        /// SNMPCommunityConfiguredValue
        /// </summary>
        public class SnmpCommunityConfiguredValue : ConfiguredValue<string>
        {
            private readonly IElement parent;
            /// <inheritdoc />
            public SnmpCommunityConfiguredValue(IElement parent) : base(parent)
            {
                this.parent = parent;
            }

            /// <inheritdoc />
            protected override bool Set(NullableValue<string> nullableValue, IConfigDbAccess database, ref MethodResult result)
            {
                // Same pattern as the version: base storage first, then a refresh of the SNMP
                // manager's security parameters when a manager exists.
                var changed = base.Set(nullableValue, database, ref result);
                (parent as INode).SecurityParameters.SNMPCommunity = nullableValue.Value;
                if (parent.GetSNMPElement().GetSnmpManager() != null)
                {
                    parent.GetSNMPElement().GetSnmpManager().SetSecurityParameters((parent as INode).SecurityParameters);
                }
                return changed;
            }
        }

        /// <summary>
        /// SNMPUser
        /// Property SNMPUser initalization
        /// </summary>
        public class SnmpUser : IPropertyImplementationCommon<string>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
            /// <inheritdoc />
            public override string GetDefaultValue() { return snmpUser; }
            /// <summary>
            /// Default user name, returned when no value is stored.
            /// </summary>
            private static readonly string snmpUser = "admin";
        }

        /// <summary>
        /// SNMPUserConfiguredValue
        /// </summary>
        public class SnmpUserConfiguredValue : ConfiguredValue<string>
        {
            private readonly IElement parent;
            /// <inheritdoc />
            public SnmpUserConfiguredValue(IElement parent) : base(parent)
            {
                this.parent = parent;
            }

            /// <inheritdoc />
            protected override bool Set(NullableValue<string> nullableValue, IConfigDbAccess database, ref MethodResult result)
            {
                // Same refresh pattern as version and community, applied to the user.
                var changed = base.Set(nullableValue, database, ref result);
                (parent as INode).SecurityParameters.SNMPUser = nullableValue.Value;
                if (parent.GetSNMPElement().GetSnmpManager() != null)
                {
                    parent.GetSNMPElement().GetSnmpManager().SetSecurityParameters((parent as INode).SecurityParameters);
                }
                return changed;
            }
        }

        /// <summary>
        /// SNMPAuthProtocol
        /// Property SNMPAuthProtocol initalization
        /// </summary>
        public class SnmpAuthProtocol : IPropertyImplementationCommon<int>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
            /// <inheritdoc />
            public override int GetDefaultValue() { return 0; }
            /// <inheritdoc />
            public override Dictionary<int, string> GetEnums() { return EnumToString; }
            /// <summary>
            /// Keys are the stored integers, cast to AuthenticationProtocol in SecurityParameters;
            /// 0, the default, means none. The display texts are translated once, when the static
            /// field is initialised.
            /// </summary>
            private static readonly Dictionary<int, string> EnumToString =
            new Dictionary<int, string> { { 0, GuiTranslation.Translate("None") }, { 1, GuiTranslation.Translate("Md5") }, { 2, GuiTranslation.Translate("Sha") } };
        }

        /// <summary>
        /// SNMPAuthPassword
        /// Property SNMPAuthPassword initalization
        /// </summary>
        public class SnmpAuthPassword : IPropertyImplementationCommon<string>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
        }

        /// <summary>
        /// SNMPAuthPasswordConfiguredValue
        /// </summary>
        public class SnmpAuthPasswordConfiguredValue : ConfiguredValue<string>
        {
            /// <summary>
            /// Holds the owning element, whose id keys the password in the user manager.
            /// </summary>
            private readonly IElement parent;
            /// <summary>
            /// Cached password; an empty string means not loaded, and Get then asks the user
            /// manager.
            /// </summary>
            private string authPassword = string.Empty;
            /// <inheritdoc />
            public SnmpAuthPasswordConfiguredValue(IElement parent) : base(parent)
            {
                this.parent = parent;
            }

            /// <inheritdoc />
            protected override bool Set(NullableValue<string> nullableValue, IConfigDbAccess database, ref MethodResult result)
            {
                // The password goes to the user manager, not the configuration database. It is
                // stored under the element id plus ":Auth" and authorised with the element
                // manager's trusted cookie.
                parent.EM.UserManager.AddOrModifyUser(parent.Id + ":Auth", nullableValue.Value, parent.EM.TrustedCookie, out MethodResult res);
                // The cache and the SNMP manager are updated only when the user manager accepted
                // the value; otherwise its errors are copied into result.
                if (res.Success)
                {
                    authPassword = nullableValue.Value;
                    (parent as INode).SecurityParameters.SNMPAuthPassword = authPassword;
                    if (parent.GetSNMPElement().GetSnmpManager() != null)
                    {
                        parent.GetSNMPElement().GetSnmpManager().SetSecurityParameters((parent as INode).SecurityParameters);
                    }
                }
                else
                {
                    result.AddErrorCodes(res);
                }
                return true;
            }

            /// <inheritdoc />
            protected override NullableValue<string> Get(IConfigDbAccess database, ref MethodResult result)
            {
                NullableValue<string> value = new NullableValue<string>();
                // A non-empty cache answers without a user-manager call, so an empty password
                // causes a lookup on every read.
                if (!string.IsNullOrEmpty(authPassword))
                {
                    value.Value = authPassword;
                    return value;
                }
                // The out parameter replaces the caller's result. A failed lookup therefore
                // reaches the caller through result, is logged, and returns a value that was never
                // set.
                string password = parent.EM.UserManager.GetPassword(parent.Id + ":Auth", parent.EM.TrustedCookie, out result);
                if (result.Success)
                {
                    authPassword = password;
                    value.Value = password;
                    return value;
                }
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "GetAuthPassword(): {0} result={1}.", parent.Name, result);
                return value;
            }

            /// <inheritdoc />
            public override void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
            {
                // Loads the password into the cache during deserialization, and SetInDatabase is
                // set only on success.
                var methodResult = parent.EM.UserManager.GetPassword(parent.Id + ":Auth", parent.EM.TrustedCookie, out MethodResult res);
                result.AddErrorCodes(res);
                if (result.Success)
                {
                    SetInDatabase = true;
                    authPassword = methodResult;
                }
                else if (result.Contains(ErrorCode.ErrorDomain.UserManagementAuthentification, (int)UMAErrorCode.notAuthenticated))
                {
                    // A notAuthenticated error from the user manager is cleared and leaves the
                    // cache empty; other errors remain in result.
                    result.Clear();
                }
            }

        }

        /// <summary>
        /// SNMPPrivProtocol
        /// Property SNMPPrivProtocol initalization
        /// </summary>
        public class SnmpPrivProtocol : IPropertyImplementationCommon<int>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
            /// <inheritdoc />
            public override int GetDefaultValue() { return 0; }
            /// <inheritdoc />
            public override Dictionary<int, string> GetEnums() { return EnumToString; }

            /// <summary>
            /// Keys 0 to 5 are the stored integers, cast to PrivacyProtocol in SecurityParameters;
            /// 0, the default, means none.
            /// </summary>
            private static readonly Dictionary<int, string> EnumToString =
            new Dictionary<int, string>{{0, GuiTranslation.Translate("None")},{1, GuiTranslation.Translate("Des")},
            {2, GuiTranslation.Translate("TripleDes")},{3, GuiTranslation.Translate("Aes128")},{4, GuiTranslation.Translate("Aes192")},
            {5, GuiTranslation.Translate("Aes256")}};
        }

        /// <summary>
        /// SNMPPrivPassword
        /// Property SNMPPrivPassword initalization
        /// </summary>
        public class SnmpPrivPassword : IPropertyImplementationCommon<string>
        {
            /// <inheritdoc />
            public override PropertyType GetPropertyType() { return PropertyType.DatabaseProperty; }
        }

        /// <summary>
        /// SNMPPrivPasswordModified
        /// </summary>
        public class SnmpPrivPasswordConfiguredValue : ConfiguredValue<string>
        {
            private readonly IElement parent;
            /// <summary>
            /// Cached password; empty means Get falls back to the user manager.
            /// </summary>
            private string privPassword = string.Empty;
            /// <inheritdoc />
            public SnmpPrivPasswordConfiguredValue(IElement parent) : base(parent)
            {
                this.parent = parent;
            }

            /// <inheritdoc />
            protected override bool Set(NullableValue<string> nullableValue, IConfigDbAccess database, ref MethodResult result)
            {
                // Same scheme as the auth password, but keyed with ":Priv", so the two passwords
                // of one element stay separate in the user manager.
                parent.EM.UserManager.AddOrModifyUser(parent.Id + ":Priv", nullableValue.Value, parent.EM.TrustedCookie, out MethodResult res);
                if (res.Success)
                {
                    privPassword = nullableValue.Value;
                    (parent as INode).SecurityParameters.SNMPPrivPassword = privPassword;
                    if (parent.GetSNMPElement().GetSnmpManager() != null)
                    {
                        parent.GetSNMPElement().GetSnmpManager().SetSecurityParameters((parent as INode).SecurityParameters);
                    }
                }
                else
                {
                    result.AddErrorCodes(res);
                }
                return true;
            }

            /// <inheritdoc />
            protected override NullableValue<string> Get(IConfigDbAccess database, ref MethodResult result)
            {
                NullableValue<string> value = new NullableValue<string>();
                // A non-empty cache answers directly; an empty one leads to a user-manager lookup
                // each time.
                if (!string.IsNullOrEmpty(privPassword))
                {
                    value.Value = privPassword;
                    return value;
                }
                // The out parameter overwrites the caller's result, so a lookup failure is both
                // logged and returned through it.
                string password = parent.EM.UserManager.GetPassword(parent.Id + ":Priv", parent.EM.TrustedCookie, out result);
                if (result.Success)
                {
                    privPassword = password;
                    value.Value = password;
                    return value;
                }
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "GetPrivPassword(): {0} result={1}.", parent.Name, result);
                return value;
            }

            /// <inheritdoc />
            public override void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
            {
                // Fills the cache during deserialization; SetInDatabase is set only when the
                // lookup succeeds.
                var methodResult = parent.EM.UserManager.GetPassword(parent.Id + ":Priv", parent.EM.TrustedCookie, out MethodResult res);
                result.AddErrorCodes(res);
                if (result.Success)
                {
                    SetInDatabase = true;
                    privPassword = methodResult;
                }
                else if (result.Contains(ErrorCode.ErrorDomain.UserManagementAuthentification, (int)UMAErrorCode.notAuthenticated))
                {
                    // A notAuthenticated error is cleared and leaves the cache empty; other errors
                    // stay in result.
                    result.Clear();
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Backing cache for WorkLoadCost; null means it is recomputed on the next read.
        /// </summary>
        private int? _workLoadCost;

        #region IPolledElement explicit implementation

        /// <summary>
        /// Explicit implementations forward the poller's timestamp and run calls to the members of
        /// the same names, keeping them off this class's public surface.
        /// </summary>
        DateTime IPolledElement.LastPolledTimestamp => LastPolledTimestamp;
        void IPolledElement.Run(bool updateToFaultyState, ref MethodResult result)
        {
            // The run outcome reaches the poller only through result.
            Run(updateToFaultyState, ref result);
        }
        #endregion
    }
}
