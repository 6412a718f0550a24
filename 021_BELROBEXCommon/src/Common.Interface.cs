/*
 * Declares the settings contract read and written by component id and name, and a base class that
 * adds name-only overloads routed through DefaultComponentId plus a per-instance table of default
 * values; concrete stores implement the id-based members. Also declares a route-table helper
 * contract and the model-change notifier contract with its events and raise methods.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;

namespace BELROBEX.Common
{
    namespace AppSettings
    {
        public interface IAppSettings
        {
            int DefaultComponentId { get; set; }

            /// <summary>
            /// Takes no component id; AppSettingsBase keys the default by DefaultComponentId as it
            /// is at the moment of the call.
            /// </summary>
            void SetDefaultSettingValue<T>(string name, T defaultValue);

            Dictionary<string, string> GetSettings(int componentId);

            T GetSetting<T>(string name, T defaultValue);

            T GetSetting<T>(string name);

            T GetSetting<T>(int componentId, string name);

            T GetSetting<T>(int componentId, string name, T defaultValue);

            bool AddOrUpdateSetting<T>(string name, T value, out MethodResult result);

            bool AddOrUpdateSetting<T>(int componentId, string name, T value, out MethodResult result);

            bool RemoveSettings(int componentId, out MethodResult result);

            bool RemoveSetting(string name, out MethodResult result);

            bool RemoveSetting(int componentId, string name, out MethodResult result);
        }

        public abstract class AppSettingsBase : IAppSettings
        {
            /// <summary>
            /// Defaults are held per instance, so a wrapper and the store it wraps keep separate
            /// tables.
            /// </summary>
            private readonly System.Collections.Concurrent.ConcurrentDictionary<Tuple<int, string>, object> cachedDefaultValues = new System.Collections.Concurrent.ConcurrentDictionary<Tuple<int, string>, object>();
            public void SetDefaultSettingValue<T>(string name, T defaultValue)
            {
                Tuple<int, string> key = new Tuple<int, string>(DefaultComponentId, name);
                // A later call for the same key replaces the value: with DefaultComponentId 3,
                // setting "Timeout" to 30 and then 45 leaves (3, "Timeout") mapped to 45.
                cachedDefaultValues.AddOrUpdate(key, defaultValue,
                    (k, oldValue) =>
                    {
                        return defaultValue;
                    });
            }

            public T GetDefaultSettingValue<T>(int componentId, string name)
            {
                Tuple<int, string> key = new Tuple<int, string>(componentId, name);
                object value;
                if (cachedDefaultValues.TryGetValue(key, out value))
                {
                    // Throws InvalidCastException if the stored default has a type other than T; a
                    // missing key gives default(T).
                    return (T)value;
                }

                return default(T);
            }

            /// <summary>
            /// Virtual so a subclass can forward it, as CachedAppSettings does to its wrapped
            /// store.
            /// </summary>
            public virtual int DefaultComponentId { get; set; }

            public T GetSetting<T>(string name, T defaultValue)
            {
                // Each name-only overload reads DefaultComponentId at call time, so changing it
                // redirects later calls without touching stored values.
                return GetSetting(DefaultComponentId, name, defaultValue);
            }

            public T GetSetting<T>(string name)
            {
                return GetSetting<T>(DefaultComponentId, name);
            }

            public bool AddOrUpdateSetting<T>(string name, T value, out MethodResult result)
            {
                return AddOrUpdateSetting<T>(DefaultComponentId, name, value, out result);
            }

            public bool RemoveSetting(string name, out MethodResult result)
            {
                return RemoveSetting(DefaultComponentId, name, out result);
            }

            public abstract Dictionary<string, string> GetSettings(int componentId);

            public abstract T GetSetting<T>(int componentId, string name, T defaultValue);

            public abstract T GetSetting<T>(int componentId, string name);

            public abstract bool AddOrUpdateSetting<T>(int componentId, string name, T value, out MethodResult result);

            public abstract bool RemoveSettings(int componentId, out MethodResult result);

            public abstract bool RemoveSetting(int componentId, string name, out MethodResult result);
        }
    }
}

namespace BELROBEX.Common
{
    public interface IRouteTableHelper : IDisposable
    {
        /// <summary>
        /// cache is true for callers that omit it; DeleteRoute takes no gateway.
        /// </summary>
        void AddRoute(string ipAddress, string netmask, string gateway, bool cache = true);

        void DeleteRoute(string ipAddress, string netmask);
    }

    namespace Model
    {
        public interface IModelNotifier
        {
            event ModelNotifier.ElementAddedDelegate ElementAddedEvent;

            event ModelNotifier.ElementDeletedDelegate ElementDeletedEvent;

            /// <summary>
            /// Shares the delegate type of ElementDeletedEvent, and RaiseElementPostDeleted takes
            /// the same argument as RaiseElementDeleted.
            /// </summary>
            event ModelNotifier.ElementDeletedDelegate ElementPostDeletedEvent;

            event ModelNotifier.ElementNameChangedDelegate ElementNameChangedEvent;

            event ModelNotifier.ElementNumberChangedDelegate ElementNumberChangedEvent;

            /// <summary>
            /// Links have single and batch events, each with its own delegate type and raise
            /// method.
            /// </summary>
            event ModelNotifier.LinkAddedDelegate LinkAddedEvent;

            event ModelNotifier.LinksAddedDelegate LinksAddedEvent;

            event ModelNotifier.LinkDeletedDelegate LinkDeletedEvent;

            event ModelNotifier.LinksDeletedDelegate LinksDeletedEvent;

            void RaiseElementAdded(INetworkElement addedNetworkElement);

            void RaiseElementDeleted(INetworkElement deletedNetworkElement);

            void RaiseElementPostDeleted(INetworkElement deletedNetworkElement);

            void RaiseElementNameChanged(Address address, string newName);

            void RaiseElementNumberChanged(Address address, int newNumber);

            void RaiseLinkAdded(LinkAddress address);

            void RaiseLinksAdded(IEnumerable<LinkAddress> addresses);

            void RaiseLinkDeleted(LinkAddress address);

            void RaiseLinksDeleted(IEnumerable<LinkAddress> addresses);

            void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

            /// <summary>
            /// Returns the concrete ModelNotifier type, not the interface.
            /// </summary>
            ModelNotifier DeepCopy();
        }
    }
}
