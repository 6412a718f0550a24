/*
 * Keeps settings only in a process-local concurrent map keyed by component id and name, storing
 * values as given and casting them back to the requested type on read. Writes and removals need no
 * other store and report OK through result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BELROBEX.Common.AppSettings
{
    public class InMemoryAppSettings : AppSettingsBase
    {
        private readonly ConcurrentDictionary<Tuple<int, string>, object> appSettings = new ConcurrentDictionary<Tuple<int, string>, object>();

        public override Dictionary<string, string> GetSettings(int componentId)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // Enumerating the concurrent map does not throw under concurrent writes, and each
            // value is turned into text with ToString.
            foreach (KeyValuePair<Tuple<int, string>, object> kvp in appSettings)
            {
                if (kvp.Key.Item1 == componentId)
                {
                    settings.Add(kvp.Key.Item2, kvp.Value.ToString());
                }
            }

            return settings;
        }

        public override T GetSetting<T>(int componentId, string name, T defaultValue)
        {
            object value;
            Tuple<int, string> tuple = new Tuple<int, string>(componentId, name);
            if (appSettings.TryGetValue(tuple, out value))
            {
                return (T)value;
            }

            return defaultValue;
        }

        public override T GetSetting<T>(int componentId, string name)
        {
            object value;
            Tuple<int, string> tuple = new Tuple<int, string>(componentId, name);
            if (appSettings.TryGetValue(tuple, out value))
            {
                return (T)value;
            }

            // A missing setting gives default(T), e.g. 0 for int and null for string; defaults
            // recorded with SetDefaultSettingValue are not consulted here.
            return default(T);
        }

        public override bool AddOrUpdateSetting<T>(int componentId, string name, T value, out MethodResult result)
        {
            result = MethodResult.OK;
            Tuple<int, string> tuple = new Tuple<int, string>(componentId, name);
            // Overwrites any earlier value, even one of another type, and always reports OK and
            // true.
            appSettings[tuple] = value;
            return true;
        }

        public override bool RemoveSettings(int componentId, out MethodResult result)
        {
            IList<Tuple<int, string>> keysToRemove = new List<Tuple<int, string>>();
            foreach (Tuple<int, string> key in appSettings.Keys)
            {
                if (key.Item1 == componentId)
                {
                    keysToRemove.Add(key);
                }
            }

            foreach (Tuple<int, string> key in keysToRemove)
            {
                object value;
                appSettings.TryRemove(key, out value);
            }

            result = MethodResult.OK;
            // Returns true even when the component had no settings.
            return true;
        }

        public override bool RemoveSetting(int componentId, string name, out MethodResult result)
        {
            result = MethodResult.OK;
            object value;
            Tuple<int, string> tuple = new Tuple<int, string>(componentId, name);
            // result is OK even when nothing was removed; the return value is false in that case.
            return appSettings.TryRemove(tuple, out value);
        }
    }
}
