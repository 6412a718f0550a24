/*
 * Gives each monitored element its alarm severity and its identity, which comes from the Address
 * passed to the constructor. Severity lives in a private field. Its setter notifies the state
 * notification handler, fetched from the IoC container on each access, but only when the value
 * actually changes. UpdateAlarmState copies the overridable GetLocalAlarmSeverity result into
 * Severity. The property-container members throw NotSupportedException. Two protected helpers let
 * derived classes take the highest severity of their child elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// This is the base class for monitored elements
    /// </summary>
    [DebuggerDisplay("{this.ElementAddress}")]
    public abstract class MonitoredElement : IMonitoredElement
    {
        /// <summary>
        /// Name and DbId both read through this address, so a null address makes them throw
        /// NullReferenceException.
        /// </summary>
        protected MonitoredElement(Address address)
        {
            ElementAddress = address;
            // No wizard data is cached until a derived class assigns one.
            CachedWizardData = null;
        }

        public void Dispose()
        {
        }

        public Address ElementAddress { get; protected set; }

        /// <summary>
        /// In practice read-only: the getter returns the address id and the setter throws
        /// NotSupportedException.
        /// </summary>
        public int DbId
        {
            get
            {
                return ElementAddress.Id;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string Name
        {
            get
            {
                return ElementAddress.Name;
            }
            set
            {
                // Writes onto the address object itself, since Address must be a class for this
                // assignment to compile, so other holders of the same address see the new name.
                ElementAddress.Name = value;
            }
        }

        protected WCFWizardData CachedWizardData { get; set; }

        /// <summary>
        /// Resolved from the IoC container on every access rather than cached, so whichever
        /// instance the container returns at that moment is used.
        /// </summary>
        protected INetworkMonitor NetworkMonitor
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<INetworkMonitor>();
            }
        }

        public INMStateNotificationHandler StateNotificationHandler 
        { 
            get 
            {
                return IoContainer.Container.GetInstanceOf<INMStateNotificationHandler>();
            }
        }

        #region IAlarmStateProvider
        /// <summary>
        /// Starts at None and is changed only by the Severity setter.
        /// </summary>
        AlarmSeverity severity = AlarmSeverity.None;
        public AlarmSeverity Severity
        {
            get { return severity; }
            // The handler is notified only on a real change: setting None while None sends
            // nothing, while None then Critical sends one notification carrying Critical.
            set
            {
                if (value != severity)
                {
                    severity = value;
                    StateNotificationHandler.AlarmSeverityChanged(ElementAddress, severity);
                }
            }
        }

        /// <summary>
        /// Routes the value through Severity rather than the field, so the change-notification rule
        /// applies.
        /// </summary>
        public void UpdateAlarmState()
        {
            Severity = GetLocalAlarmSeverity();
        }

        public virtual AlarmSeverity GetLocalAlarmSeverity()
        {
            return AlarmSeverity.None;
        }

        /// <summary>
        /// Hook for derived classes to recompute their local severity; MonitoredSubElement calls it
        /// on its owner after each raise or clear, and the base does nothing.
        /// </summary>
        public virtual void UpdateLocalAlarmSeverity()
        {
        }
        #endregion

        #region IPropertyContainer
        public virtual void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
        }

        /// <summary>
        /// From here on, each property-container member throws NotSupportedException, so callers
        /// must not use this base as a property container.
        /// </summary>
        public ConnectionState.Values GetConnectionState()
        {
            throw new NotSupportedException();
        }

        public AlarmStateProperty.Values GetAlarmState()
        {
            throw new NotSupportedException();
        }

        public List<BELROBEX.Common.IProperty> Properties
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public void AddProperty(BELROBEX.Common.IProperty property)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Unsupported Methods

        public BELROBEX.Common.IProperty GetProperty(string propertyName)
        {
            throw new NotSupportedException();
        }

        public BELROBEX.Common.IProperty GetProperty(string propertyName, ref MethodResult result)
        {
            throw new NotSupportedException();
        }

        public BELROBEX.Common.IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result)
        {
            throw new NotSupportedException();
        }

        public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection)
        {
            throw new NotSupportedException();
        }

        public bool SetPropertyValue(PropertyData data, SetTo setTo, ref BELROBEX.Common.MethodResult result)
        {
            throw new NotSupportedException();
        }

        public List<string> GetPropertyNames()
        {
            throw new NotSupportedException();
        }

        public void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Takes the larger of initialSeverity and the highest child severity; because the children
        /// are scanned without the initial value, initial Critical with an empty list still returns
        /// Critical.
        /// </summary>
        protected AlarmSeverity FindHighestSeverity(IEnumerable<IMonitoredElement> elements, AlarmSeverity initialSeverity)
        {
            AlarmSeverity temp = FindHighestSeverityOfChilds(elements);
            if (temp > initialSeverity)
            {
                initialSeverity = temp;
            }
            return initialSeverity;
        }

        /// <summary>
        /// Returns None for an empty sequence and compares by the enum's numeric order. The scan
        /// stops at the first Critical child, so later children are not read.
        /// </summary>
        protected AlarmSeverity FindHighestSeverityOfChilds(IEnumerable<IMonitoredElement> elements)
        {
            AlarmSeverity result = AlarmSeverity.None;
            foreach (IMonitoredElement element in elements)
            {
                if (element.Severity > result)
                {
                    result = element.Severity;
                }
                if (result == AlarmSeverity.Critical)
                {
                    break;
                }
            }
            return result;
        }
    }
}
