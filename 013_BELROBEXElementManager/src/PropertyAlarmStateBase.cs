/*
 * Base for alarms tied to a single property of an element; subclasses supply only the type and log
 * name. Raise takes alarm data from the property and fills in gaps: Minor severity when none is
 * given and the parent's address when none is set. It then adds the type, a parameter list and the
 * most recent alarm id, and adds the alarm on the server. Clear removes the current alarm. Both
 * keep an AlarmState and call the parent element's UpdateAlarmState after a successful change.
 * Unlike the node version, these methods take no lock. Raise is virtual and is skipped while the
 * parent element is disposing.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public abstract class PropertyAlarmStateBase
    {
        private readonly IPropertyEM property;

        public abstract AlarmType Type { get; }

        public abstract string AlarmTypeName { get; }

        public AlarmState State { get { return state; } }

        private readonly AlarmState state = new AlarmState();

        protected PropertyAlarmStateBase(IPropertyEM property)
        {
            this.property = property;
        }

        public virtual void Raise()
        {
            // Nothing is raised while an alarm is already live or while the parent element is
            // being disposed.
            if (!state.AlarmId.HasValue && !property.ParentElement.IsDisposing)
            {
                MethodResult result;

                var alarmData = property.GetAlarmData();

                // A severity of None from the property is raised as Minor.
                if (alarmData.Severity == AlarmSeverity.None)
                {
                    alarmData.Severity = AlarmSeverity.Minor;
                }
                alarmData.AlarmType = Type;

                // An address supplied by the property wins; only a missing one is filled with the
                // parent element's address.
                if(alarmData.ElementAddress == null)
                {
                    alarmData.ElementAddress = ((IAddressedElement)property.ParentElement).GetElementAddress();
                }
                alarmData.ParameterValues = GetParameters();
                // Sends the id of the last alarm raised here, or 0 if there was none.
                alarmData.AlarmId = state.RecentAlarmId.HasValue ? (ulong)state.RecentAlarmId : 0;

                var alarmId = property.ParentElement.EM.AlarmServer.AddAlarm(alarmData, property.ParentElement.EM.TrustedCookie, out result);

                // On failure the state stays unchanged, so a later Raise tries again.
                if (result.Success)
                {
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Information,
                        "Raised {0} alarm {1} on {2}, property {3}", AlarmTypeName, alarmId,
                        ((IAddressedElement)property.ParentElement).GetElementAddress(), ((IProperty)property).Name);
                    state.AlarmId = alarmId;
                    state.RecentAlarmId = alarmId;
                    state.Severity = alarmData.Severity;
                    state.Type = alarmData.AlarmType;
                    // The alarm state of the parent element needs to be updated.
                    property.ParentElement.UpdateAlarmState();                    
                }
            }
        }

        /// <summary>
        /// The parameters are, in order: the property name, its row index, the measured value as a
        /// string and the configured value as a string, followed by any extra parameters from the
        /// property. Errors from the two value reads are collected in a local result and go nowhere
        /// else.
        /// </summary>
        private List<string> GetParameters()
        {
            MethodResult result = new MethodResult();
            List<string> parameters = new List<string>()
                        {
                            ((IProperty)property).Name,
                            ((IProperty)property).GetPropertyIdentifier().RowIndex,
                            ((IProperty)property).GetPropertyValueAsString(Selection.Measured, ref result),
                            ((IProperty)property).GetPropertyValueAsString(Selection.Configured, ref result)
                        };
            if (property.GetAlarmParameters() != null)
            {
                parameters.AddRange(property.GetAlarmParameters());
            }
            return parameters;
        }

        public void Clear()
        {
            if (state.AlarmId.HasValue)
            {
                MethodResult result;

                var alarmIds = new List<ulong>() { (ulong)state.AlarmId };
                property.ParentElement.EM.AlarmServer.ClearAlarms(alarmIds, property.ParentElement.EM.TrustedCookie, out result);

                // alarmNotFound counts as cleared, so the local state still resets when the server
                // no longer holds the alarm.
                if (result.Success || result.Contains(ErrorCode.ErrorDomain.AlarmServer, (int)AlarmErrorCode.alarmNotFound))
                {
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Information,
                        "Cleared {0} alarm {1} on {2}, property {3}", AlarmTypeName, state.AlarmId,
                        ((IAddressedElement)property.ParentElement).GetElementAddress(), ((IProperty)property).Name);
                    state.AlarmId = null;
                    state.Severity = AlarmSeverity.None;
                    state.Type = AlarmType.None;
                    
                    // The alarm state of the parent element needs to be updated.
                    property.ParentElement.UpdateAlarmState();
                }
            }
        }

        public void Trigger(bool raise)
        {
            if (raise)
            {
                Raise();
            }
            else
            {
                Clear();
            }
        }

    }
}
