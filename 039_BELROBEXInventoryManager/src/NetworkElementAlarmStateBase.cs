using System.Collections.Generic;
using System.Linq;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// One alarm an inventory manager element can raise: Raise adds it to the alarm server (once,
    /// with the given parameters in its texts), Clear removes it; the element's alarm state is
    /// recomputed after either.
    /// </summary>
    public abstract class NetworkElementAlarmStateBase
    {
        private readonly INetworkElementIM element;
        private readonly AlarmState state = new AlarmState();

        protected NetworkElementAlarmStateBase(INetworkElementIM element)
        {
            this.element = element;
        }

        public AlarmState State
        {
            get { return state; }
        }

        public abstract AlarmCodes Code { get; }

        public virtual AlarmSeverity Severity
        {
            get { return AlarmSeverity.Critical; }
        }

        public virtual AlarmType Type
        {
            get { return AlarmType.Connection; }
        }

        public void Raise(params object[] parameters)
        {
            lock (state)
            {
                if (state.AlarmId.HasValue)
                {
                    return;
                }
                IInventoryManager im = IoContainer.Container.GetInstanceOf<IInventoryManager>();
                var alarmData = new AlarmData(new AlarmCode((int)ModuleId.InventoryManager, (int)Code), Severity, Text("msg"), Text("txt"), Text("hlp"))
                {
                    AlarmType = Type,
                    ElementAddress = element.GetElementAddress(),
                    AlarmId = state.RecentAlarmId ?? 0,
                    ParameterValues = parameters.Select(p => p?.ToString()).ToList()
                };
                MethodResult result;
                ulong alarmId = im.AlarmServer.AddAlarm(alarmData, im.TrustedCookie, out result);
                if (result.Success)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Raised {0} alarm {1} on {2}", Code, alarmId, element.GetElementAddress());
                    state.AlarmId = alarmId;
                    state.RecentAlarmId = alarmId;
                    state.Severity = alarmData.Severity;
                    state.Type = alarmData.AlarmType;
                    element.UpdateAlarmState();
                }
            }
        }

        public void Clear()
        {
            lock (state)
            {
                if (!state.AlarmId.HasValue)
                {
                    return;
                }
                IInventoryManager im = IoContainer.Container.GetInstanceOf<IInventoryManager>();
                MethodResult result;
                im.AlarmServer.ClearAlarms(new List<ulong> { state.AlarmId.Value }, im.TrustedCookie, out result);
                if (result.Success || result.Contains(ErrorCode.ErrorDomain.AlarmServer, (int)AlarmErrorCode.alarmNotFound))
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Cleared {0} alarm {1} on {2}", Code, state.AlarmId, element.GetElementAddress());
                    state.AlarmId = null;
                    state.Severity = AlarmSeverity.None;
                    state.Type = AlarmType.None;
                    element.UpdateAlarmState();
                }
            }
        }

        private string Text(string kind)
        {
            return GuiTranslation.Translate($"Alarm_{(int)ModuleId.InventoryManager}_{(int)Code}_{kind}");
        }
    }

    public class SnmpPasswordAlarmState : NetworkElementAlarmStateBase
    {
        public SnmpPasswordAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.SnmpPasswordAlarm; } }
    }

    public class SnmpUnknownPasswordAlarmState : NetworkElementAlarmStateBase
    {
        public SnmpUnknownPasswordAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.SnmpUnknownPasswordAlarm; } }
    }

    public class SnmpDESUserAlarmState : NetworkElementAlarmStateBase
    {
        public SnmpDESUserAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.SnmpDESUserAlarm; } }
    }

    public class EntryPointSnmpPasswordAlarmState : NetworkElementAlarmStateBase
    {
        public EntryPointSnmpPasswordAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.EntryPointSnmpPasswordAlarm; } }
    }

    public class EntryPointSnmpDefaultPasswordAlarmState : NetworkElementAlarmStateBase
    {
        public EntryPointSnmpDefaultPasswordAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.EntryPointSnmpDefaultPasswordAlarm; } }
        public override AlarmSeverity Severity { get { return AlarmSeverity.Warning; } }
    }

    public class CablingFaultAlarmState : NetworkElementAlarmStateBase
    {
        public CablingFaultAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.CablingFaultAlarm; } }
    }

    public class ConnectionAlarmState : NetworkElementAlarmStateBase
    {
        public ConnectionAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.ConnectionAlarm; } }
    }

    public class NoCommunicationAlarmState : NetworkElementAlarmStateBase
    {
        public NoCommunicationAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.NoCommunicationdAlarm; } }
    }

    public class DuplicateNodeNumberAlarmState : NetworkElementAlarmStateBase
    {
        public DuplicateNodeNumberAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.DuplicateNodeNumber; } }
    }

    public class DuplicateNodeIpAddressAlarmState : NetworkElementAlarmStateBase
    {
        public DuplicateNodeIpAddressAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.DuplicateIpAddress; } }
    }

    public class LinkIpAddressOutOfNodeIpPoolAlarmState : NetworkElementAlarmStateBase
    {
        public LinkIpAddressOutOfNodeIpPoolAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.LinkIpAddressOutOfNodeIpPool; } }
    }

    public class VersionAlarmState : NetworkElementAlarmStateBase
    {
        public VersionAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.VersionAlarm; } }
        public override AlarmSeverity Severity { get { return AlarmSeverity.Warning; } }
    }

    public class DeploymentRangeAlarmState : NetworkElementAlarmStateBase
    {
        public DeploymentRangeAlarmState(INetworkElementIM element) : base(element) { }
        public override AlarmCodes Code { get { return AlarmCodes.DeploymentRange; } }
    }
}
