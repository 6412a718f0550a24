/*
 * Adapts a NetworkElement into a monitored element that keeps connection state and alarm state as
 * two cached integer properties. Getters and setters find them by the type name of ConnectionState
 * or AlarmStateProperty. OnPropertyChanged feeds incoming values into those properties. Severity
 * is held separately and notifies the handler from the IoC container only on change. A helper
 * folds child severities into an initial value.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkMonitor
{
    public class MonitoredNetworkElement : NetworkElement, IMonitoredElement
    {
        /// <summary>
        /// Registers the two properties that the accessors below look up by type name, so each
        /// state is stored as an int in a CachedValue.
        /// </summary>
        public MonitoredNetworkElement(NetworkElementData networkElementData)
            : base(networkElementData) 
        {
            AddProperty(new Information<int>(this, new ConnectionState(), new CachedValue<int>()));
            AddProperty(new Information<int>(this, new AlarmStateProperty(), new CachedValue<int>()));
        }

        /// <summary>
        /// Computed by GetElementAddress on every read rather than stored.
        /// </summary>
        public Address ElementAddress
        {
            get { return GetElementAddress(); }
        }

        /// <summary>
        /// Unlike the abstract base, the id is writable here and maps directly to DatabaseId.
        /// </summary>
        public int DbId 
        {
            get 
            { 
                return this.DatabaseId; 
            }
            set 
            { 
                this.DatabaseId = value;
            }
        }

        #region IMonitoredElement

        public INMStateNotificationHandler StateNotificationHandler
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<INMStateNotificationHandler>();
            }
        }

        AlarmSeverity severity = AlarmSeverity.None;
        public AlarmSeverity Severity
        {
            get { return severity; }
            // Same rule as the base class: assigning an equal severity sends no notification.
            set
            {
                if (value != severity)
                {
                    severity = value;
                    StateNotificationHandler.AlarmSeverityChanged(ElementAddress, severity);
                }                
            }
        }

        public ConnectionState.Values GetConnectionState()
        {
            // Falls back to NotMonitored when no property has that name or it is not an
            // Information<int>.
            var state = this.GetProperty(typeof(ConnectionState).Name) as Information<int>;
            return state == null ? ConnectionState.Values.NotMonitored : (ConnectionState.Values)state.Value;
        }

        protected virtual void SetConnectionState(ConnectionState.Values connectionState)
        {
            // If the property is absent, the call does nothing and the state is not stored.
            var state = this.GetProperty(typeof(ConnectionState).Name) as Information<int>;
            if (state != null)
            {
                state.Value = (int)connectionState;
            }
        }

        public AlarmStateProperty.Values GetAlarmState()
        {
            var state = this.GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;
            // Falls back to Unknown under the same conditions as the connection-state getter.
            return state == null ? AlarmStateProperty.Values.Unknown : (AlarmStateProperty.Values)state.Value;
        }

        protected virtual void SetAlarmState(AlarmStateProperty.Values alarmState)
        {
            var state = this.GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;
            if (state != null)
            {
                state.Value = (int)alarmState;
            }
        }
        
        public void UpdateAlarmState()
        {
            Severity = GetLocalAlarmSeverity();
        }

        public virtual AlarmSeverity GetLocalAlarmSeverity()
        {
            return AlarmSeverity.None;
        }

        public virtual void UpdateLocalAlarmSeverity()
        {

        }

        #endregion

        #region IPropertyContainer
        public virtual void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
            // Matches the property name case-insensitively, so "connectionstate" also routes here;
            // names other than the two state types are ignored.
            if (data.PropertyId.PropertyName.Equals(typeof(ConnectionState).Name, StringComparison.OrdinalIgnoreCase))
            {
                SetConnectionState((ConnectionState.Values)data.GetValue());
            }
            else if (data.PropertyId.PropertyName.Equals(typeof(AlarmStateProperty).Name, StringComparison.OrdinalIgnoreCase))
            {
                SetAlarmState((AlarmStateProperty.Values)data.GetValue());
            }
        }
        #endregion

        /// <summary>
        /// Unlike the base helper, the initial severity takes part in the scan. Passing Critical
        /// makes the loop break after the first element, and an empty sequence returns the initial
        /// value unchanged.
        /// </summary>
        protected AlarmSeverity FindHighestSeverity(IEnumerable<IMonitoredElement> values, AlarmSeverity initalSeverity)
        {
            foreach (IMonitoredElement element in values)
            {
                if (element.Severity > initalSeverity)
                {
                    initalSeverity = element.Severity;
                }
                if (initalSeverity == AlarmSeverity.Critical)
                {
                    break;
                }
            }

            return initalSeverity;
        }

    }
}
