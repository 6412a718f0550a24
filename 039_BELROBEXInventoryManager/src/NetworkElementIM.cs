using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.InventoryManager.Download;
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

        /// <summary>
        /// Sets a text property; the value type is the property's (string).
        /// </summary>
        public void SetPropertyValue<TProp>(string value, SetTo setTo, ref MethodResult result, bool forced)
        {
            SetPropertyValue<TProp, string>(value, setTo, ref result, forced);
        }

        /// <summary>
        /// The value of the named property in the selection its kind answers (see PropertyIM).
        /// </summary>
        public NullableValue<T> GetPropertyValue<T>(string propertyName)
        {
            var property = GetProperty(propertyName) as PropertyIM<T>;
            return property == null ? new NullableValue<T>(default(T), true) : property.GetValue();
        }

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

        public void InvalidateCachedPropertyValues(bool applyToChildren = false)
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

        #region Firmware download
        // Elements that hold firmware (the controller cards) override these; others have no
        // version properties, keep no download phase and take no log requests.

        public virtual PropertyIM<string> CurrentVersionProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<string> UpgradeVersionProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<string> BackupVersionProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> AcceptTimeProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<string> UpgradeVersionWriteProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> NmsCommandWriteProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> ConfigurationActionWriteProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> CommitDelayProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> CurrentUpgradeStateProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> CsmMemoryCardStatusProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<int> PldStatusThisControllerSlotProperty
        {
            get { return null; }
        }

        public virtual PropertyIM<string> SysVoltageMonitorSettingsVersionProperty
        {
            get { return null; }
        }

        public virtual void GetLogfilesOverFtp(ref MethodResult result)
        {
            result.AddErrorCode(new IMMethodResult(IMErrorCode.elementNotFound));
        }

        public virtual string GetDownloadLogResultStatus(ref MethodResult result)
        {
            result.AddErrorCode(new IMMethodResult(IMErrorCode.elementNotFound));
            return string.Empty;
        }

        /// <summary>
        /// Returns true once the current download phase is done.
        /// </summary>
        public virtual bool UpdateVersionStatusProperties(ref MethodResult result)
        {
            return true;
        }

        public virtual void SetDownloadPhase(DownloadPhase downloadPhase)
        {
        }

        public virtual DownloadPhase GetDownloadPhase()
        {
            return DownloadPhase.Idle;
        }

        /// <summary>
        /// The element's VersionState property, where it has one; NoVersion elsewhere.
        /// </summary>
        public global::BELROBEX.InventoryManager.VersionState.Values VersionState
        {
            get
            {
                var property = GetProperty(typeof(VersionState).Name) as Information<int>;
                return property == null ? global::BELROBEX.InventoryManager.VersionState.Values.NoVersion : (global::BELROBEX.InventoryManager.VersionState.Values)property.Value;
            }
            set
            {
                var property = GetProperty(typeof(VersionState).Name) as Information<int>;
                if (property != null)
                {
                    property.Value = (int)value;
                }
            }
        }
        /// <summary>
        /// Raises or clears the element's version alarm (a version conflict with the others of
        /// its type).
        /// </summary>
        public void SetVersionAlarmState(bool doAlarm)
        {
            if (versionAlarmState == null)
            {
                versionAlarmState = new VersionAlarmState(this);
            }
            if (doAlarm)
            {
                versionAlarmState.Raise(GetElementAddress());
            }
            else
            {
                versionAlarmState.Clear();
            }
        }

        private VersionAlarmState versionAlarmState;
        #endregion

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
