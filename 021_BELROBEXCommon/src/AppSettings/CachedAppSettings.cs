/*
 * Wraps another IAppSettings and keeps each typed value read or written through it in a concurrent
 * map keyed by component id and name, so repeated reads skip the wrapped store. Reads fill the map
 * on a miss, successful writes update it, and removals evict before forwarding. DefaultComponentId
 * is forwarded, so the inherited name-only overloads use the wrapped store's component id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BELROBEX.Common.AppSettings
{
    public class CachedAppSettings : AppSettingsBase
    {
        /// <summary>
        /// Tuple compares its items by value, so a newly built (3, "Timeout") key finds an entry
        /// stored under another instance; names compare case-sensitively.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<int, string>, object> cachedAppSettings = new ConcurrentDictionary<Tuple<int, string>, object>();
        private readonly IAppSettings internalAppSettings;

        public CachedAppSettings(IAppSettings internalAppSettings)
        {
            this.internalAppSettings = internalAppSettings;
        }

        public override int DefaultComponentId
        {
            get
            {
                return internalAppSettings.DefaultComponentId;
            }
            set
            {
                internalAppSettings.DefaultComponentId = value;
            }
        }

        /// <summary>
        /// Reads every setting of the component from the wrapped store and drops their cached
        /// entries, so later reads reload them. It never reads from the cache, so each call costs a full read.
        /// </summary>
        public override Dictionary<string, string> GetSettings(int componentId)
        {
            Dictionary<string, string> newValues = internalAppSettings.GetSettings(componentId);
            // Only names in the store's answer are evicted; a cached name the store no longer
            // returns stays cached.
            foreach (KeyValuePair<string, string> kvp in newValues)
            {
                // Cached entries are dropped so the next typed read reloads them from the store.
                object oldValue;
                cachedAppSettings.TryRemove(new Tuple<int, string>(componentId, kvp.Key), out oldValue);
            }

            return newValues;
        }

        public override T GetSetting<T>(int componentId, string name, T defaultValue)
        {
            Tuple<int, string> key = new Tuple<int, string>(componentId, name);
            // On a miss the factory loads from the wrapped store; concurrent misses may run it
            // more than once, but only one result is kept and returned.
            object cachedValue = cachedAppSettings.GetOrAdd(key,
                k =>
                {
                    return internalAppSettings.GetSetting(componentId, name, defaultValue);
                });
            // Runs on every call, hit or miss, and records the default in the wrapped store's own
            // table under that store's DefaultComponentId, not under componentId.
            internalAppSettings.SetDefaultSettingValue(name, defaultValue);

            // Throws InvalidCastException if the entry was cached under another type, e.g. stored
            // as int and read as long.
            return (T)cachedValue;
        }

        public override T GetSetting<T>(int componentId, string name)
        {
            Tuple<int, string> key = new Tuple<int, string>(componentId, name);
            // The fallback comes from this instance's own default table, or is default(T) when
            // nothing is recorded there.
            T defaultValue = GetDefaultSettingValue<T>(componentId, name);
            return (T)cachedAppSettings.GetOrAdd(key,
                k =>
                {
                    return internalAppSettings.GetSetting(componentId, name, defaultValue);
                });
        }

        public override bool AddOrUpdateSetting<T>(int componentId, string name, T value, out MethodResult result)
        {
            Tuple<int, string> key = new Tuple<int, string>(componentId, name);
            if (internalAppSettings.AddOrUpdateSetting(componentId, name, value, out result))
            {
                cachedAppSettings[key] = value;
                return true;
            }

            return false;
        }

        public override bool RemoveSettings(int componentId, out MethodResult result)
        {
            IList<Tuple<int, string>> keysToRemove = new List<Tuple<int, string>>();
            // Matching keys are gathered first and removed afterwards; the cache is cleared even
            // when the store's removal then fails.
            foreach (Tuple<int, string> key in cachedAppSettings.Keys)
            {
                if (key.Item1 == componentId)
                {
                    keysToRemove.Add(key);
                }
            }

            foreach (Tuple<int, string> key in keysToRemove)
            {
                object value;
                cachedAppSettings.TryRemove(key, out value);
            }

            return internalAppSettings.RemoveSettings(componentId, out result);
        }

        public override bool RemoveSetting(int componentId, string name, out MethodResult result)
        {
            object value;
            Tuple<int, string> key = new Tuple<int, string>(componentId, name);
            cachedAppSettings.TryRemove(key, out value);

            return internalAppSettings.RemoveSetting(componentId, name, out result);
        }
    }
}
