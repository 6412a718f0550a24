using System;
using System.Collections.Generic;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A network element reached over SNMP at its IP address: the base of the element manager's
    /// node types. It keeps its connection, line and recovery states as information properties and
    /// its cycle interval as a database property, raises the connection alarm while it is
    /// unreachable, and once connected measures its properties, tables and children every cycle
    /// interval on its own polling thread (or when the element poller runs it). Ports are created
    /// from the port types and names the derived node gives for their numbers. A plain node has
    /// no slots, cards, CLI, DDMib timestamp or agent commands (clear, reboot, restore,
    /// switchover): those calls are logged or answered with an error.
    /// </summary>
    public class Node : Element, INode, ISNMPElement
    {
        #region Fields

        private readonly Information<int> connectionState;
        private readonly Information<int> lineState;
        private readonly Information<int> recoveryState;
        private readonly ConnectionAlarmState connectionAlarmState;
        private readonly RollbackRequiredAlarmState rollbackRequiredAlarmState;
        private readonly object connectLock = new object();
        private readonly object pollingLock = new object();
        private readonly AutoResetEvent pollingWakeUp = new AutoResetEvent(false);
        private ISNMP snmpManager;
        private Thread pollingThread;
        private volatile bool pollingStopped = true;
        private string ipAddress = string.Empty;
        private bool rollbackRequired;
        private bool saveSnmpAgentRequired;
        private readonly SNMPSecurityParameters securityParameters = new SNMPSecurityParameters();

        #endregion

        public Node(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, parent, data)
        {
            // The states start at their first values: Offline, Unknown and idle.
            connectionState = new Information<int>(this, new ConnectionState(), new StatePropertyValue<int>());
            lineState = new Information<int>(this, new LineState(), new StatePropertyValue<int>());
            recoveryState = new Information<int>(this, new RecoveryState(), new StatePropertyValue<int>());
            AddProperty(connectionState);
            AddProperty(lineState);
            AddProperty(recoveryState);
            AddProperty(new DatabaseProperty<int>(this, new CycleInterval(this)));

            connectionAlarmState = new ConnectionAlarmState(this);
            rollbackRequiredAlarmState = new RollbackRequiredAlarmState(this);
            SaveSnmpAgentRequiredAlarmState = new SaveSnmpAgentRequiredAlarmState(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed && disposing)
            {
                StopPollingThread();
                lock (connectLock)
                {
                    snmpManager?.Dispose();
                    snmpManager = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Connection

        public TrapOidRegistration TrapOidRegistration { get; } = new TrapOidRegistration();

        public ISlotContainer SlotContainer { get; set; }

        public SaveSnmpAgentRequiredAlarmState SaveSnmpAgentRequiredAlarmState { get; }

        public virtual SNMPSecurityParameters SecurityParameters
        {
            get { return securityParameters; }
        }

        public override ISNMPElement GetSNMPElement()
        {
            return this;
        }

        public override string GetIpAddress()
        {
            return ipAddress;
        }

        public virtual void SetIpAddress(string ipAddress)
        {
            this.ipAddress = ipAddress ?? string.Empty;
        }

        public ISNMP GetSnmpManager()
        {
            return snmpManager;
        }

        /// <summary>
        /// Makes the node Online: it gets its SNMP manager, is measured from now on (Measuring until
        /// the first poll) and is initialized (traps); with startPolling its polling starts.
        /// </summary>
        public virtual void Connect(bool startPolling)
        {
            MethodResult result = MethodResult.OK;
            lock (connectLock)
            {
                if (snmpManager == null)
                {
                    snmpManager = new SNMPManager(EM.SnmpSocketTimeout, EM.NumberOfSendRetries, 0, EM.SnmpSendInterval, SecurityParameters);
                }
                SetLineState(LineState.Values.Online);
                SetConnectionState(ConnectionState.Values.Measuring);
                Initialize(ref result);
            }

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Connect({0}): {1} at {2}, result = {3}", GetElementAddress(), Name, GetIpAddress(), result);
            if (startPolling)
            {
                StartPollingThread();
            }
        }

        /// <summary>
        /// Called when the node connects; derived nodes register their traps here.
        /// </summary>
        protected virtual void Initialize(ref MethodResult result)
        {
        }

        public virtual void Disconnect()
        {
            StopPollingThread();
            lock (connectLock)
            {
                SetLineState(LineState.Values.Offline);
                SetConnectionState(ConnectionState.Values.Offline);
                DisconnectDedicatedSnmpManagers();
                snmpManager?.Dispose();
                snmpManager = null;
            }
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Disconnect({0})", GetElementAddress());
        }

        public virtual void Reconnect()
        {
            Disconnect();
            Connect(true);
        }

        public virtual void ConnectDedicatedSnmpManagers()
        {
        }

        public virtual void DisconnectDedicatedSnmpManagers()
        {
        }

        #endregion

        #region States

        public ConnectionState.Values GetConnectionState()
        {
            return (ConnectionState.Values)connectionState.Value;
        }

        /// <summary>
        /// An unreachable node raises the connection alarm; any other state clears it.
        /// </summary>
        public void SetConnectionState(ConnectionState.Values state)
        {
            connectionState.Value = (int)state;
            connectionAlarmState.Trigger(state == ConnectionState.Values.Unreachable);
            UpdateAlarmState();
        }

        public LineState.Values GetLineState()
        {
            return (LineState.Values)lineState.Value;
        }

        public void SetLineState(LineState.Values state)
        {
            lineState.Value = (int)state;
        }

        public RecoveryState.Values GetRecoveryState()
        {
            return (RecoveryState.Values)recoveryState.Value;
        }

        public void SetRecoveryState(RecoveryState.Values state)
        {
            recoveryState.Value = (int)state;
        }

        public bool GetRollbackRequired()
        {
            return rollbackRequired;
        }

        public void SetRollbackRequired(bool rollbackRequired)
        {
            this.rollbackRequired = rollbackRequired;
            rollbackRequiredAlarmState.Trigger(rollbackRequired);
        }

        public bool SuppressSaveSnmpAgentRequired { get; set; }

        public bool GetSaveSnmpAgentRequired()
        {
            return saveSnmpAgentRequired;
        }

        public void SetSaveSnmpAgentRequired(bool saveSnmpAgentRequired)
        {
            if (saveSnmpAgentRequired && SuppressSaveSnmpAgentRequired)
            {
                return;
            }
            this.saveSnmpAgentRequired = saveSnmpAgentRequired;
            SaveSnmpAgentRequiredAlarmState.Trigger(saveSnmpAgentRequired);
        }

        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            AlarmSeverity severity = connectionAlarmState.State.Severity;
            foreach (AlarmState state in new[] { rollbackRequiredAlarmState.State, SaveSnmpAgentRequiredAlarmState.State })
            {
                if (state.Severity > severity)
                {
                    severity = state.Severity;
                }
            }
            return severity;
        }

        #endregion

        #region Polling

        public DateTime LastPolledTimestamp { get; protected set; }

        /// <summary>
        /// The node's cycle interval until one is configured: the element manager's.
        /// </summary>
        public virtual int CycleIntervalDefaultValue
        {
            get { return EM.CycleInterval; }
        }

        public int GetCycleInterval(ConnectionState.Values connectionState)
        {
            MethodResult result = MethodResult.OK;
            int cycleInterval = GetProperty<CycleInterval>().GetPropertyValue<int>(Selection.Configured, ref result);
            return result.Success && cycleInterval > 0 ? cycleInterval : CycleIntervalDefaultValue;
        }

        public virtual int GetPollInterval()
        {
            return GetCycleInterval(GetConnectionState());
        }

        /// <summary>
        /// Wakes the polling thread, so that the new interval counts from now.
        /// </summary>
        public virtual void NotifyCycleIntervalChanged()
        {
            pollingWakeUp.Set();
        }

        public void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
            UpdateMeasuredValue(pollingMode, this, ref result);
        }

        /// <summary>
        /// One poll: measures the node. A successful poll makes it Reachable; a failed one, with
        /// updateToFaultyState, Unreachable with its measured values invalidated. A node that is no
        /// longer Online cannot be polled (RunStateException).
        /// </summary>
        public void Run(bool updateToFaultyState, ref MethodResult result)
        {
            if (GetLineState() != LineState.Values.Online)
            {
                throw new RunStateException(string.Format("Node {0} is not online.", GetElementAddress()));
            }

            UpdateMeasuredValue(PollingMode.Normal, this, ref result);
            LastPolledTimestamp = DateTime.Now;
            if (result.Success)
            {
                SetConnectionState(ConnectionState.Values.Reachable);
            }
            else if (updateToFaultyState)
            {
                SetConnectionState(ConnectionState.Values.Unreachable);
                Invalidate(this);
            }
        }

        public virtual void ReportRunError(Exception exception)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "Polling {0} failed: {1}", GetElementAddress(), exception);
            if (exception is RunStateException)
            {
                StopPollingThread();
            }
        }

        public virtual void StartPollingThread()
        {
            lock (pollingLock)
            {
                if (pollingThread != null)
                {
                    return;
                }
                pollingStopped = false;
                pollingThread = new Thread(PollingLoop) { IsBackground = true, Name = "Polling " + Name };
                pollingThread.Start();
            }
        }

        public virtual void StopPollingThread()
        {
            lock (pollingLock)
            {
                pollingStopped = true;
                pollingThread = null;
                pollingWakeUp.Set();
            }
        }

        /// <summary>
        /// Polls every poll interval until stopped; a poll interval of 0 keeps the thread idle.
        /// </summary>
        private void PollingLoop()
        {
            while (!pollingStopped)
            {
                int pollInterval = GetPollInterval();
                if (pollInterval > 0)
                {
                    MethodResult result = MethodResult.OK;
                    try
                    {
                        Run(true, ref result);
                    }
                    catch (Exception exception)
                    {
                        ReportRunError(exception);
                    }
                }
                pollingWakeUp.WaitOne(pollInterval > 0 ? pollInterval : Timeout.Infinite);
            }
        }

        #endregion

        #region Ports and cards

        public virtual void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result)
        {
            portId = -1;
            portType = string.Empty;
            portName = string.Empty;
            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, portNumber));
        }

        /// <summary>
        /// Creates the port element of the given type and stores it; port number 0 is refused.
        /// </summary>
        public virtual Port AddPort(int portId, string type, int portNumber, string portName, ref MethodResult result)
        {
            if (portNumber == 0)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, type));
                return null;
            }

            var data = new NetworkElementData(Address.CreateAddress(null, portNumber, portName, portNumber, AddressType.PortAddress), type);
            var port = CreateElement(EM, data, this, ref result) as Port;
            if (result.Success && port != null)
            {
                port.Serialize(EM.Database, EM.TransactionId, ref result);
            }
            return port;
        }

        public void RemovePort(Address address, ref MethodResult result)
        {
            Port port = GetElement<Port>(address, ref result);
            if (result.Success && port != null)
            {
                port.Unserialize(EM.Database, -1, ref result);
                if (result.Success)
                {
                    RemoveFromChildren(port, ref result);
                }
            }
        }

        public virtual Port AddLagPort(int portId, string type, int portNumber, string portName, int databaseId, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalPortNumber, portNumber));
            return null;
        }

        /// <summary>
        /// The port leaves the node for a LAG, which took over its database row (AddLagPort).
        /// </summary>
        public void RemoveLagPort(Address address, ref MethodResult result)
        {
            Port port = GetElement<Port>(address, ref result);
            if (result.Success && port != null)
            {
                RemoveFromChildren(port, ref result);
            }
        }

        public virtual int GetFreeVirtualPortNumber(ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.cardMaxVirtualPorts));
            return 0;
        }

        public virtual Card CreateCard(string slotName, string type, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidElement, slotName));
            return null;
        }

        public virtual void DeleteCard(Address address, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidElement, address));
        }

        #endregion

        #region Licences

        public virtual LicenseType GetNodeLicenseType()
        {
            return LicenseType.None;
        }

        public string GetNodeLicenseTypeFriendlyName()
        {
            return GetNodeLicenseType().ToString();
        }

        public virtual LicenseType GetPoELicenseType()
        {
            return LicenseType.None;
        }

        /// <summary>
        /// Takes the node's licence from the licence manager.
        /// </summary>
        public bool CheckAndUseNodeLicense(out MethodResult resultPerNode)
        {
            return EM.LicenseManager.CheckAndUseLicense(GetNodeLicenseType(), GetElementAddress(), EM.TrustedCookie, out resultPerNode);
        }

        #endregion

        #region Agent

        /// <summary>
        /// Writes the configured values of the node's properties to the node.
        /// </summary>
        public virtual void SaveConfiguration(ref MethodResult result)
        {
            Save(ref result);
        }

        /// <summary>
        /// A plain node keeps what it is set to, so saving its agent only clears the flag.
        /// </summary>
        public virtual void SaveSNMPAgent(ref MethodResult result)
        {
            SetSaveSnmpAgentRequired(false);
        }

        public virtual string GetTimestampPropertyName()
        {
            return string.Empty;
        }

        public virtual string GetDDMibTimestamp(ref MethodResult result)
        {
            return string.Empty;
        }

        public virtual void ClearSNMPAgent(bool includeDcn)
        {
            LogNotSupported("ClearSNMPAgent");
        }

        public virtual void RebootSNMPAgent()
        {
            LogNotSupported("RebootSNMPAgent");
        }

        public virtual void RebootSNMPAgentWithParam(List<RebootType> rebootType)
        {
            LogNotSupported("RebootSNMPAgentWithParam");
        }

        public virtual void RestoreSNMPAgent()
        {
            LogNotSupported("RestoreSNMPAgent");
        }

        public virtual void SwitchoverSNMPAgent(bool performActualSwitchover, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.cannotSwitchOverNotRedundantNode, GetElementAddress()));
        }

        public virtual List<string> GetCliOutput(string command, bool openMelremex, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidInterface, command));
            return new List<string>();
        }

        private void LogNotSupported(string operation)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "{0}({1}): not supported by {2}", operation, GetElementAddress(), GetType().Name);
        }

        #endregion
    }
}
