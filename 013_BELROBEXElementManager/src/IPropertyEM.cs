/*
 * Declares a property as the element manager handles it. It is tied to a parent element, a table,
 * groups and an SNMP element. It loads in phases, saves, updates its measured value for a polling
 * mode, checks for alarms, validates new values and notifies dependent properties. Eleven of its
 * methods take a MethodResult by reference.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager
{
    public interface IPropertyEM : IProperty, IDisposable, ITrapProperty
    {
        IElement ParentElement { get; }
        PropertyTable Table { get; }
        List<IPropertyGroup> Groups { get; }
        ISNMPElement SNMPElement { get; }

        /// <summary>
        /// LoadPhase includes AddToScenario and Check, which by that enum's own comments do not
        /// write, so a Load call does not always write.
        /// </summary>
        void Load(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result);
        void Save(ref MethodResult result);
        void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result);
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
        AlarmData GetAlarmData();
        void CheckForAlarms(ref MethodResult result);
        AlarmState GetAlarmState();
        /// <summary>
        /// Deserialize takes a flag that says whether to set the value in the database, while
        /// Unserialize takes a transaction id instead.
        /// </summary>
        void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result);
        void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result);
        /// <summary>
        /// A value can be validated either as a typed PropertyData or as a raw string, and each
        /// form names a SetTo target.
        /// </summary>
        void PerformValidation(PropertyData newValue, SetTo setTo, ref MethodResult result);
        void PerformValidation(string newValue, SetTo setTo, ref MethodResult result);
        void NotifyDependentProperties(Selection selection, PropertyData data);
        void NotifyDependentProperties(Selection selection, PropertyData data, SetTo setTo);
        void NotifyConfigurationOnlyDependentProperties(Selection selection);
        void RegisterForTraps();
        void UnregisterForTraps();
        void CheckUserRights(PropertyAction action, Cookie cookie, ref MethodResult result);
        bool ShouldSetSaveSnmpAgentRequired { get; }
        void InvalidateMeasuredValue(bool valid);
        List<string> GetAlarmParameters();
        bool IsExcludedFromNetworkPolling { get; set; }
        bool IsCommandProperty();

        bool HasMismatchingValues(ref MethodResult result);

        bool NeedsToLoad(ref MethodResult result);
        PropertyType PropertyType { get; }

        bool CanBeLoadedByInitiator(IElement element);
    }
}
