/*
 * Serves configuration tables, and dictionaries built from them, out of the process-wide
 * MemoryCache, and falls back to live Devart LINQ queries when caching is off. GetTableFromCache
 * loads a whole table into a List under a key made from the table type. FromCacheDictionary keeps
 * built dictionaries for one minute, and the FromDoubleCachedDictionary helpers chain the two. A
 * key in the forced list is cached even when caching is disabled, is skipped by ForceClearCache,
 * and leaves through XtranChangeMonitor signals instead of sliding expiry. StartContext and
 * EndContext bracket a per-thread scope that shares one data context and prefixes keys with the
 * thread id.
 */
using Devart.Data.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Caching;
using System.Threading;

namespace Quavanex.Linq
{
    public static class CacheManager
    {
        /// <summary>
        /// MemoryCache.Default is shared by the whole process, and the same object is the lock for
        /// all cache access here. Monitor locks are reentrant, so CacheEnabled's setter can call
        /// ForceClearCache while already holding it.
        /// </summary>
        private static ObjectCache cache = MemoryCache.Default;
        private static bool cacheEnabled;
        /// <summary>
        /// Holds typeof(Table&lt;T&gt;).FullName strings added by AddTableToForceCaching.
        /// </summary>
        private static List<string> tableForceCachingList = new List<string>();
        /// <summary>
        /// Maps a managed thread id to the data context of that thread's started context.
        /// StartContext inserts null and GetDataContext fills the slot on first use.
        /// </summary>
        private static ThreadsafeDictionary<int, ConfigDatabaseDataContext> contextCache = new ThreadsafeDictionary<int, ConfigDatabaseDataContext>(); 

        static CacheManager()
        {
            // This runs the setter, so type initialization also removes every entry already in
            // MemoryCache.Default, because the forced list is still empty.
            CacheEnabled = false;
        }

        #region  Create Dictionary

        public static Dictionary<TKey, TElement> FromCacheDictionary<TSource, TKey, TElement>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector)
        {
            // The source itself serves as the key part: a query contributes its expression
            // fingerprint, and any other sequence contributes only its ToString.
            return FromCacheDictionary(new Lazy<IEnumerable<TSource>>(() => source), keySelector, elementSelector, source);
        }

        public static Dictionary<TKey, TElement> FromCacheDictionary<TSource, TKey, TElement>(this Lazy<IEnumerable<TSource>> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector, object sourceKey)
        {
            if (!CacheEnabled)
                return source.Value.ToDictionary(keySelector, elementSelector);

            // The key names what the source stands for and the selectors' methods, so two calls
            // share an entry only when they build the same dictionary. Inside a started context the
            // thread id keeps threads apart; otherwise 0 shares it across threads.
            var cacheKey = string.Format("{0}|{1}|{2}|{3}", Contextaware ? ThreadId : 0, CacheKeyPart(sourceKey), CacheKeyPart(keySelector), CacheKeyPart(elementSelector));

            // Loading runs inside the lock, so concurrent callers for the same key wait for one
            // build instead of loading twice. A hit hands every caller the same Dictionary
            // instance, so changes to it are seen until it expires.
            lock (cache)
            {
                var d = cache.Get(cacheKey) as Dictionary<TKey, TElement>;

                if (d == null)
                {
                    d = source.Value.ToDictionary(keySelector, elementSelector);
                    // Expiry is absolute, one minute from now, unlike the ten-minute sliding
                    // expiry used for tables.
                    cache.Add(cacheKey, d, DateTimeOffset.Now.AddMinutes(1));
                }

                return d;
            }
        }

        /// <summary>
        /// A query by its expression with its captured values filled in, a delegate by its method.
        /// </summary>
        private static string CacheKeyPart(object part)
        {
            var query = part as IQueryable;
            var method = (part as Delegate)?.Method;
            // A delegate is keyed by declaring type and method signature only, so the values a
            // lambda captures do not change the key.
            return query != null ? query.GetCacheKey() : method != null ? method.DeclaringType + "." + method : "" + part;
        }

        #endregion

        private static int ThreadId => Thread.CurrentThread.ManagedThreadId;

        public static IQueryable<T> GetTableFromCache<T>(int contextId, DataLoadOptions options, ref MethodResult result) where T : class
        {
            // Example: for a table type Foo in a started context on thread 12, the key becomes
            // "12|" plus the full name of Table<Foo>, so each thread caches its own copy.
            string key = typeof(Table<T>).FullName;

            if (Contextaware)
                key = ThreadId + "|" + key;

            // With caching off and the key not forced, a live query on a data context is returned
            // instead of an in-memory list. A failed result or a missing context gives null.
            if (!CacheEnabled && !tableForceCachingList.Contains(key))
            {
                var context = GetDataContext<T>(contextId, options, ref result);

                if (result.Success && context != null)
                    return from x in context.GetTable<T>() select x;

                return null;
            }

            List<T> list;

            // Only the lookup is locked here. FromCache repeats it under the lock, so two racing
            // misses still store a single list.
            lock (cache)
            {
                list = cache.Get(key) as List<T>;
            }

            // A hit is an in-memory list, so further LINQ on the returned value runs in memory,
            // not in SQL.
            if (list != null)
                return list.AsQueryable();

            var dataContext = GetDataContext<T>(contextId, options, ref result);

            if (result.Success && dataContext != null)
                return (from i in dataContext.GetTable<T>() select i).FromCache(key).AsQueryable();

            return null;
        }

        /// <summary>
        /// True only on a thread between StartContext and EndContext. It decides both the key
        /// prefix and whether entries get change monitors.
        /// </summary>
        public static bool Contextaware => contextCache.ContainsKey(ThreadId);

        private static ConfigDatabaseDataContext GetDataContext<T>(int contextId, DataLoadOptions options, ref MethodResult result) where T : class
        {
            ConfigDatabaseDataContext context;

            if (contextCache.ContainsKey(ThreadId) && contextCache[ThreadId] != null)
            {
                context = contextCache[ThreadId];
            }
            else
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                context = (ConfigDatabaseDataContext) dbAccess.GetDatabaseContext(contextId, ref result, options);

                // Only a started context with an empty slot keeps the new context. Outside a
                // context, every call creates a fresh one that is not stored here.
                if (contextCache.ContainsKey(ThreadId) && contextCache[ThreadId] == null)
                    contextCache[ThreadId] = context;
            }

            return context;
        }

        public static IQueryable<T> GetTableFromCache<T>(int contextId, ref MethodResult result) where T : class => GetTableFromCache<T>(contextId, null,
                                                                                                                                          ref result);

        private static IQueryable<T> GetTableFromCache<T>(int contextId, DataLoadOptions options) where T : class
        {
            var result = MethodResult.OK;
            return GetTableFromCache<T>(contextId, options, ref result);
        }

        public static List<T> GetTableFromCache<T>(int contextId, DataLoadOptions options, Func<T, bool> where, ref MethodResult result) where T : class
        {
            var table = GetTableFromCache<T>(-1, options, ref result);

            // where is a Func, not an Expression, so Where binds to Enumerable.Where. On a live
            // query the whole table is read and then filtered in memory.
            if (result.Success && table != null)
                return table.Where(where).ToList();

            return null;
        }

        /// <summary>
        ///     Tar en lambdakollektion och ger upphov till en ny lambdakollektion som har två nivå-grupperingar.
        ///     Ger god prestanda och cachar två gånger.
        ///     Se tableForceCachingList
        /// </summary>
        /// <typeparam name="T">Typeneet i lambdacollectionen</typeparam>
        /// <typeparam name="TKey">Typeneet för första grouping</typeparam>
        /// <param name="contextId"></param>
        /// <param name="options"></param>
        /// <param name="key"></param>
        /// <param name="grouping">Lambdauttrycket för den andra grupperingen</param>
        /// <param name="result"></param>
        /// <returns>Ny lambdakollektion med den dubbla grupperingen</returns>
        public static List<T> FromDoubleCachedDictionary<T, TKey>(int contextId, DataLoadOptions options, TKey key, Func<T, TKey> grouping,
                                                                  ref BELROBEX.Common.MethodResult result) where T : class
        {
            // Groups the table by grouping and caches a key-to-list dictionary for a minute under
            // a key built from grouping's method, then returns the list for key or a new empty
            // list. The Lazy skips loading the table on a dictionary hit. contextId and options do
            // not enter the dictionary key, so calls that differ only in them share an entry.
            return new Lazy<IEnumerable<IGrouping<TKey, T>>>(() => GetTableFromCache<T>(contextId, options)
                .GroupBy(grouping)) // Ger upphov till en ny lambdakollektion med TKey som keys (grouping-tabell)
                .FromCacheDictionary(g => g.Key, g => g.ToList(), grouping)
                .GetOrDefault(key, new List<T>()); // Tar fram listan med resultattabellen (fullt genomgående listan)
        }

        /// <summary>
        ///     Tar en lambdakollektion och ger upphov till ett nytt object som har två nivå-grupperingar. Ger god prestanda och
        ///     cachar två gånger.
        ///     Se tableForceCachingList
        /// </summary>
        /// <typeparam name="T">Typeneet i lambdacollectionen</typeparam>
        /// <typeparam name="TKey">Typeneet för första grouping</typeparam>
        /// <param name="contextId"></param>
        /// <param name="options"></param>
        /// <param name="key"></param>
        /// <param name="grouping">Lambdauttrycket för den andra grupperingen</param>
        /// <param name="result"></param>
        /// <returns>Objectet som man vill åt</returns>
        public static T FromDoubleCachedDictionarySingle<T, TKey>(int contextId, DataLoadOptions options, TKey key, 
                    Func<T, TKey> grouping, ref BELROBEX.Common.MethodResult result) where T : class
        {
            // SingleOrDefault gives null when no row has the key and throws
            // InvalidOperationException when more than one does.
            return FromDoubleCachedDictionary(contextId, options, key, grouping, ref result).SingleOrDefault();
        }

        #region Iqueryable utils

        private static IEnumerable<T> FromCache<T>(this IQueryable<T> query, string key = "") where T : class
        {
            var slidingExpiration = TimeSpan.FromMinutes(10);
            CacheItemPriority priority = CacheItemPriority.Default;

            if (tableForceCachingList.Contains(key))
                priority = CacheItemPriority.NotRemovable;

            return query.FromCache(priority, slidingExpiration, key);
        }

        private static IEnumerable<T> FromCache<T>(this IQueryable<T> query, CacheItemPriority priority, TimeSpan slidingExpiration, string key = "") where T : class
        {
            // An empty key falls back to the query's expression fingerprint.
            if (key == "")
                key = query.GetCacheKey();

            List<T> data;

            lock (cache)
            {
                data = cache.Get(key) as List<T>;

                if (data == null)
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.Priority = priority;

                    // Forced or context-scoped entries stay until their monitor is signalled or
                    // the cache removes them. All others expire after slidingExpiration without
                    // access.
                    if (tableForceCachingList.Contains(key) || Contextaware)
                        policy.ChangeMonitors.Add(XtranChangeMonitor.NewMonitor(key));
                    else
                        policy.SlidingExpiration = slidingExpiration;

                    // Every entry stored here ends up NotRemovable, so memory pressure does not
                    // evict it, whatever priority was passed in.
                    policy.Priority = CacheItemPriority.NotRemovable;
                    // When the entry leaves for any reason, the callback drops
                    // XtranChangeMonitor's records for this key.
                    policy.RemovedCallback = CacheItemRemoved;
                    // The query runs here, inside the lock. AsParallel without AsOrdered means the
                    // list's order need not match the query's.
                    data = query.AsParallel().ToList();
                    cache.Add(key, data, policy);
                }
            }
            return data;
        }

        private static void CacheItemRemoved(CacheEntryRemovedArguments arguments)
        {
            XtranChangeMonitor.ItemRemovedFromCache(arguments.CacheItem.Key);

        }

        public static string GetCacheKey(this IQueryable query)
        {
            // Evaluator.PartialEval is given CanBeEvaluatedLocally to choose which subtrees it may
            // evaluate. LocalCollectionExpander then prints constant collections element by
            // element, so queries that differ in list contents get different text. That text is
            // hashed to a fixed 32-character key.
            return LocalCollectionExpander.Rewrite(Evaluator.PartialEval(query.Expression, CanBeEvaluatedLocally)).ToString().ToMd5Fingerprint();
        }

        private static Func<Expression, bool> CanBeEvaluatedLocally
        {
            get
            {
                // Lambda parameters and query sources stay as expressions, and every other node
                // may be evaluated on the client.
                return expression =>
                {
                    if (expression.NodeType == ExpressionType.Parameter)
                        return false;

                    if (typeof(IQueryable).IsAssignableFrom(expression.Type))
                        return false;

                    return true;
                };
            }
        }

        #endregion

        public static string ConnectionString { get; set; }

        public static void DisableCache()
        {
            // This goes through the setter, which also clears all non-forced entries.
            CacheEnabled = false;
            ServersStarting = false;
        }

        public static bool ServersStarting { get; private set; }

        public static void EnableCache(bool serversStarting = true)
        {
            CacheEnabled = true;
            ServersStarting = serversStarting;
        }

        public static bool CacheEnabled
        {
            get
            {
                lock (cache)
                    return cacheEnabled;
            }
            private set
            {
                lock (cache)
                {
                    cacheEnabled = value;
                    // Turning caching off empties the cache except for keys in the forced list.
                    // Turning it on clears nothing.
                    if (!cacheEnabled)
                        ForceClearCache();
                }
            }
        }

        private static void ForceClearCache()
        {
            lock (cache)
            {
                // The entries are copied to a list before any are removed.
                foreach (var item in cache.Select(x => x).ToList())
                {
                    if (!tableForceCachingList.Contains(item.Key))
                        cache.Remove(item.Key);
                }

            }
        }

        public static void StartContext()
        {
            lock (contextCache)
            {
                // A second StartContext on the same thread keeps the existing slot and any context
                // already stored in it.
                if (!contextCache.ContainsKey(ThreadId))
                    contextCache.Add(ThreadId, null);
            }
        }

        public static void EndContext()
        {
            lock (contextCache)
            {
                if (contextCache.ContainsKey(ThreadId))
                {
                    contextCache.Remove(ThreadId);
                    // Drops this thread's monitor records. The data context is only removed from
                    // the map, not disposed here.
                    XtranChangeMonitor.ContextEnded(ThreadId);
                }
            }
        }

        /// <summary>
        ///     Ser till att en tabell alltid cachas
        /// </summary>
        /// <typeparam name="T"> T kan t ex vara NetAddress, EquipmentPool, etc (databastabeller)</typeparam>
        public static void AddTableToForceCaching<T>() where T : class
        {
            tableForceCachingList.AddIfNotInList(typeof(Table<T>).FullName);
        }

        /// <summary>
        ///     För att tabellen ska töömmas i cachet vid insert, delete och update
        /// </summary>
        /// <typeparam name="T"> T kan t ex vara NetAddress, EquipmentPool, etc (databastabeller)</typeparam>
        /// <returns></returns>
        public static void ClearCacheForExceptionTable<T>() where T : class
        {
            // Removes cached Table<T> entries that carry a change monitor. Entries cached with
            // sliding expiry have no monitor and stay.
            XtranChangeMonitor.Signal<T>();
        }

        /// <summary>
        ///     För att tabellerna ska töömmas i cachet vid insert, delete och update
        /// </summary>
        public static void ClearCacheForExceptionTables()
        {
            lock (tableForceCachingList)
            {
                XtranChangeMonitor.SignalAll();
                // With the list emptied, the ForceClearCache below removes every remaining entry.
                tableForceCachingList.Clear();
            }

            lock (cache)
            {
                if (cache.Count() > 0)
                    ForceClearCache();
            }
        }
    }
}
