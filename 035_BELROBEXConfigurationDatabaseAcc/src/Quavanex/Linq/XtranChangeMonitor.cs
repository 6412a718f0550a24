/*
 * Keeps a locked static list of live change monitors that CacheManager attaches to cached tables,
 * and fires or forgets them by key. Each monitor's id is a fresh GUID, a bar, then the cache key.
 * Signal matches monitors by the table-name suffix, and ItemRemovedFromCache matches by the whole
 * key. Firing a monitor makes MemoryCache remove the entry that depends on it.
 */
using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;


namespace Quavanex.Linq
{
    internal class XtranChangeMonitor : ChangeMonitor
    {
        private static List<XtranChangeMonitor> changeMonitors = new List<XtranChangeMonitor>();
        private string changeMonitorTypeName;

        public static XtranChangeMonitor NewMonitor(string key)
        {
            lock (changeMonitors)
            {
                // The GUID prefix makes every id unique, even when several entries share one key.
                key = Guid.NewGuid() + "|" + key;
                var t = new XtranChangeMonitor(key);
                changeMonitors.Add(t);
                return t;
            }
        }

        public static void Signal<T>() where T : class
        {
            lock (changeMonitors)
            {
                foreach (var item in changeMonitors.Where(x => x.UniqueId.EndsWith("|" + typeof (Table<T>).FullName)).ToList())
                {
                    // OnChanged(null) notifies the cache so the dependent entry is removed. ToList
                    // snapshots the matches, so removing from the list inside the loop is allowed.
                    item.OnChanged(null);
                    changeMonitors.Remove(item);
                }
            }
        }

        private XtranChangeMonitor(string key)
        {
            changeMonitorTypeName = key;
            // ChangeMonitor requires a derived constructor to call InitializationComplete before
            // the monitor is used.
            InitializationComplete();
        }

        protected override void Dispose(bool disposing) { }

        public override string UniqueId => changeMonitorTypeName;

        public static void ItemRemovedFromCache(string key)
        {
            lock (changeMonitors)
            {
                // Called from the cache's removal callback, so entries that expire or are removed
                // leave no monitor record here.
                foreach (var item in changeMonitors.Where(c => c.UniqueId.EndsWith("|" + key)).ToList())
                {
                    changeMonitors.Remove(item);
                }
            }
        }

        public static void ContextEnded(int threadId)
        {
            lock (changeMonitors)
            {
                foreach (var item in changeMonitors.Where(c => c.UniqueId.StartsWith(threadId + "|")).ToList())
                {
                    changeMonitors.Remove(item);
                }
            }
        }


        public static void SignalAll()
        {
            lock (changeMonitors)
            {
                // Fires every monitor, which removes all monitored entries, and leaves the list
                // empty.
                foreach (var item in changeMonitors.ToList())
                {
                    item.OnChanged(null);
                    changeMonitors.Remove(item);
                }
            }
        }

    }
}
