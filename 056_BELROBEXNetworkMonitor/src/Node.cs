using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ElementManager;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// A node in the network monitor's model. Its connection and alarm states follow the measured
    /// state properties its element manager reports; its severity (GetState) follows the alarm
    /// state, and every change is passed on to the groups it belongs to.
    /// </summary>
    public class Node : MonitoredNetworkElement, INode
    {
        private readonly IList<IGroup> owningGroups = new ThreadsafeList<IGroup>();

        /// <summary>
        /// The parent argument is accepted but not stored, as for the card.
        /// </summary>
        public Node(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
        }

        /// <summary>
        /// The element manager that owns the node; set when the monitor learns the node's
        /// assignment.
        /// </summary>
        public IWCFElementManager ElementManager { get; set; }

        public event EventHandler<GroupElementConnectionStateChangedEventArgs> GroupElementConnectionStateChanged;

        public event EventHandler<GroupElementAlarmStateChangedEventArgs> GroupElementAlarmStateChanged;

        public IList<IGroup> OwningGroups
        {
            get { return owningGroups; }
        }

        public Address GetAddress()
        {
            return ElementAddress;
        }

        /// <summary>
        /// The node's controller card: its first card that is a CSM, or null when it has none.
        /// </summary>
        public virtual ICSM GetActiveControllerCard(ref MethodResult result)
        {
            MethodResult childrenResult = MethodResult.OK;
            return GetChildren<Card>(ref childrenResult).OfType<ICSM>().FirstOrDefault();
        }

        /// <summary>
        /// Runs a scenario (one of its controller card's) on this node through its element manager;
        /// the errors are added to result.
        /// </summary>
        public void RunScenario(Scenario scenario, ref MethodResult result)
        {
            MethodResult scenarioResult;
            ElementManager.RunScenario(scenario, null, "", "", new Cookie { IsAdmin = true, IsTrusted = true }, out scenarioResult);
            result.AddErrorCodes(scenarioResult);
        }

        /// <summary>
        /// Whether a ring connection of the network monitor runs through this node (its ring
        /// protection, ERPS, decides how the node's MEPs are made and removed).
        /// </summary>
        public bool HasConfiguredRingConnection()
        {
            return IocContainer.IoContainer.Container.GetInstanceOf<INetworkMonitor>().Connections.Values
                .Any(connection => connection.Topology == NCDefinitions.TopologyTypes.Ring && connection.Nodes.Contains(this));
        }

        /// <summary>
        /// The uptime as the active controller card reports it.
        /// </summary>
        public TimeSpan GetUptime(ref MethodResult result)
        {
            ICSM csm = GetActiveControllerCard(ref result);
            if (csm == null)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.invalidElement, ElementAddress));
                return TimeSpan.Zero;
            }
            return csm.GetUptime(this, ((IAddressedElement)csm).GetElementAddress(), ref result);
        }

        public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
            base.OnPropertyChanged(address, data, selection);
            UpdateAlarmState();
        }

        /// <summary>
        /// The severity that matches the node's alarm state.
        /// </summary>
        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            switch (GetAlarmState())
            {
                case AlarmStateProperty.Values.InService:
                    return AlarmSeverity.None;
                case AlarmStateProperty.Values.OutOfServiceMinor:
                    return AlarmSeverity.Minor;
                case AlarmStateProperty.Values.OutOfServiceMajor:
                    return AlarmSeverity.Major;
                case AlarmStateProperty.Values.OutOfServiceCritical:
                    return AlarmSeverity.Critical;
                default:
                    return AlarmSeverity.Indeterminate;
            }
        }

        protected override void SetConnectionState(ConnectionState.Values connectionState)
        {
            var previous = GetConnectionState();
            base.SetConnectionState(connectionState);
            if (previous != connectionState)
            {
                GroupElementConnectionStateChanged?.Invoke(this, new GroupElementConnectionStateChangedEventArgs(previous, connectionState));
            }
        }

        protected override void SetAlarmState(AlarmStateProperty.Values alarmState)
        {
            var previous = GetAlarmState();
            base.SetAlarmState(alarmState);
            if (previous != alarmState)
            {
                GroupElementAlarmStateChanged?.Invoke(this, new GroupElementAlarmStateChangedEventArgs(previous, alarmState));
            }
        }
    }
}
