using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Base of every element the inventory manager models (entry points, nodes, cards, link end
    /// points). SNMP access, trap registration and trap notification go to the parent element
    /// unless an element overrides them; the alarm state is the highest of the element's own
    /// alarm states and its children's.
    /// </summary>
    public abstract class NetworkElementIM : NetworkElement, INetworkElementIM
    {
        private AlarmStateProperty.Values alarmSeverity = AlarmStateProperty.Values.Unknown;

        protected NetworkElementIM()
        {
        }

        protected NetworkElementIM(string name, int number, AddressType addressType, string type, int id)
            : base(name, number, addressType, type, id, -1)
        {
        }

        public IMNotificationHandlerStateChanges NotificationHandlerStateChanges { get; set; }

        public virtual ISNMP SnmpManager
        {
            get { return (Parent as ISNMPElement)?.SnmpManager; }
        }

        public virtual string IpAddress
        {
            get { return (Parent as ISNMPElement)?.IpAddress; }
        }

        public virtual SNMPSecurityParameters SecurityParameters
        {
            get { return (Parent as ISNMPElement)?.SecurityParameters; }
        }

        public virtual NodeConnectionState.Values ConnectionState
        {
            get { return (Parent as NetworkElementIM)?.ConnectionState ?? NodeConnectionState.Values.Unknown; }
            set { }
        }

        /// <summary>
        /// Reads every property from the element, then updates the children; the first error of
        /// each is kept in result.
        /// </summary>
        public virtual void Update(CancellationToken token, ref MethodResult result)
        {
            foreach (IPropertyIM property in Properties.OfType<IPropertyIM>().ToList())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                MethodResult propertyResult = new MethodResult();
                property.Update(ref propertyResult);
                if (!propertyResult.Success)
                {
                    result.AddErrorCodes(propertyResult);
                }
            }
            foreach (INetworkElementIM child in ChildrenIM)
            {
                child.Update(token, ref result);
            }
        }

        public virtual void NotifyTrapReceived(INetworkElementIM reporter, INetworkElementIM source)
        {
            (Parent as ISNMPElement)?.NotifyTrapReceived(reporter, source);
        }

        public virtual ITrapOidRegistrationElement GetTrapOidRegistrationElement()
        {
            return (Parent as ITrapOidRegistrationElement)?.GetTrapOidRegistrationElement();
        }

        public void ChangeSubscriptionIM(NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            if (profile == NotificationProfile.StateChanges || profile == NotificationProfile.AllChanges)
            {
                NotificationHandlerStateChanges?.ChangeSubscription(profile, type);
            }
            foreach (IPropertyIM property in Properties.OfType<IPropertyIM>())
            {
                property.ChangeSubscription(profile, type);
            }
            if (applyToChildren)
            {
                foreach (INetworkElementIM child in ChildrenIM)
                {
                    child.ChangeSubscriptionIM(profile, true, type, ref result);
                }
            }
        }

        public void ChangeSubscriptionIM(List<PropertyIdentifier> properties, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            foreach (PropertyIdentifier identifier in properties)
            {
                MethodResult propertyResult = new MethodResult();
                PropertyIdentifier id = identifier;
                (GetProperty(id, ref propertyResult) as IPropertyIM)?.ChangeSubscription(profile, type);
            }
            if (applyToChildren)
            {
                foreach (INetworkElementIM child in ChildrenIM)
                {
                    child.ChangeSubscriptionIM(properties, profile, true, type, ref result);
                }
            }
        }

        /// <summary>
        /// The element's own alarm states, ranked by the elements that hold some.
        /// </summary>
        public virtual AlarmSeverity GetLocalAlarmSeverity()
        {
            return AlarmSeverity.None;
        }

        /// <summary>
        /// The highest of the element's own alarm states and the children's states; the parent is recomputed afterwards, so a change ripples up to the entry point.
        /// </summary>
        public virtual void UpdateAlarmState()
        {
            AlarmSeverity maxSeverity = GetLocalAlarmSeverity();
            AlarmStateProperty.Values current = AlarmStateProperty.Values.InService;
            switch (maxSeverity)
            {
                case AlarmSeverity.Minor:
                    current = AlarmStateProperty.Values.OutOfServiceMinor;
                    break;
                case AlarmSeverity.Major:
                    current = AlarmStateProperty.Values.OutOfServiceMajor;
                    break;
                case AlarmSeverity.Critical:
                    current = AlarmStateProperty.Values.OutOfServiceCritical;
                    break;
            }
            foreach (INetworkElementIM child in ChildrenIM)
            {
                if (child.GetAlarmSeverity() > current)
                {
                    current = child.GetAlarmSeverity();
                }
            }
            SetAlarmSeverity(current);
            (Parent as INetworkElementIM)?.UpdateAlarmState();
        }

        public AlarmStateProperty.Values GetAlarmSeverity()
        {
            return alarmSeverity;
        }

        /// <summary>
        /// Keeps the state and tells the state change subscribers when it changed.
        /// </summary>
        protected void SetAlarmSeverity(AlarmStateProperty.Values value)
        {
            if (alarmSeverity == value)
            {
                return;
            }
            alarmSeverity = value;
            NotificationHandlerStateChanges?.StateChange(GetElementAddress(), new GenericPropertyData<int>
            {
                PropertyId = new PropertyIdentifier(typeof(AlarmStateProperty).Name),
                Value = (int)value
            });
        }

        public void InvalidateCachedPropertyValues(bool applyToChildren)
        {
            foreach (IPropertyIM property in Properties.OfType<IPropertyIM>())
            {
                property.InvalidateCachedPropertyValue();
            }
            if (applyToChildren)
            {
                foreach (INetworkElementIM child in ChildrenIM)
                {
                    child.InvalidateCachedPropertyValues(true);
                }
            }
        }

        /// <summary>
        /// Children that are inventory manager elements; none when they cannot be read.
        /// </summary>
        protected IEnumerable<INetworkElementIM> ChildrenIM
        {
            get
            {
                MethodResult result = new MethodResult();
                var children = GetChildren(ref result);
                return result.Success ? children.Select(c => c.Value).OfType<INetworkElementIM>().ToList() : new List<INetworkElementIM>();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (IPropertyIM property in Properties.OfType<IPropertyIM>().ToList())
                {
                    property.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
