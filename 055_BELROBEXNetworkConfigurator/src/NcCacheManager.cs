/*
 * Keeps per-element values in the process-wide MemoryCache.Default under keys of the form
 * "<id>_<name>", each with an absolute expiry of CacheExpirationTime from when it was added.
 * Value-type methods return a nullable that is null on a miss. Reference-type methods return null
 * on a miss. The element overloads for values key by Guid when the element has one and by Address
 * otherwise, while the item overloads always use element.Guid.
 */
using System;
using System.Runtime.Caching;
using BELROBEX.Common.AppSettings;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkConfigurator
{
    public class NcCacheManager : ICacheManager
    {
        /// <summary>
        /// Set once in the constructor from the CacheTimeoutSeconds setting. For example, 30 makes
        /// each entry expire 30 s after it is added, however often it is read.
        /// </summary>
        private TimeSpan CacheExpirationTime { get; set; }

        /// <summary>
        /// MemoryCache.Default is shared by the whole process, so other users of it share this key
        /// space.
        /// </summary>
        private readonly ObjectCache cache = MemoryCache.Default;

        public NcCacheManager()
        {
            CacheExpirationTime = TimeSpan.FromSeconds(NetworkConfigurator.NC.AppSettings.GetSetting<int>("CacheTimeoutSeconds"));
        }

        /// <summary>
        /// Resolves through the container, where the class is registered as a singleton.
        /// </summary>
        public static ICacheManager CacheManager => IoContainer.Container.GetInstanceOf<ICacheManager>();


        /// <summary>
        /// ObjectCache.Add keeps an existing entry under the same key, so adding again before
        /// expiry leaves the old value in place. The key is, for example, "&lt;guid&gt;_Speed".
        /// </summary>
        public void AddCachedValue<T>(Guid elementGuid, string cachedItemName, T cachedItem) where T : struct
        {
            string cacheKey = string.Format("{0}_{1}", elementGuid, cachedItemName);
            cache.Add(cacheKey, cachedItem, DateTimeOffset.Now.Add(CacheExpirationTime));
        }

        public void ClearCachedValue(Guid elementGuid, string cachedItemName)
        {
            string cacheKey = string.Format("{0}_{1}", elementGuid, cachedItemName);
            cache.Remove(cacheKey);
        }

        public T? GetCachedValue<T>(Guid elementGuid, string cachedItemName) where T : struct
        {
            string cacheKey = string.Format("{0}_{1}", elementGuid, cachedItemName);
            // A missing key casts to a null T?, and a stored boxed T unboxes to a T?. A value of
            // another type under the key makes the cast throw InvalidCastException.
            return (T?)cache.Get(cacheKey);
        }

        public void AddCachedValue<T>(IElementNc element, string cachedItemName, T cachedItem) where T : struct
        {
            // A guid-less element is keyed by its address string, so Get and Clear must use the
            // same element to produce the same key.
            string itemHasGuid = (element.HasGuid ? element.Guid.ToString() : element.Address.ToString());
            string cacheKey = string.Format("{0}_{1}", itemHasGuid, cachedItemName);
            cache.Add(cacheKey, cachedItem, DateTimeOffset.Now.Add(CacheExpirationTime));
        }

        public void ClearCachedValue(IElementNc element, string cachedItemName)
        {
            string itemHasGuid = (element.HasGuid ? element.Guid.ToString() : element.Address.ToString());
            string cacheKey = string.Format("{0}_{1}", itemHasGuid, cachedItemName);
            cache.Remove(cacheKey);
        }

        public T? GetCachedValue<T>(IElementNc element, string cachedItemName) where T : struct
        {
            string itemHasGuid = (element.HasGuid ? element.Guid.ToString() : element.Address.ToString());

            string cacheKey = string.Format("{0}_{1}", itemHasGuid, cachedItemName);
            return (T?)cache.Get(cacheKey);
        }

        public void AddCachedItem<T>(Guid elementGuid, string cachedItemName, T cachedItem) where T : class
        {
            // Null items are not stored, so a later GetCachedItem returns null exactly as on a
            // miss.
            if (cachedItem != null)
            {
                string cacheKey = string.Format("{0}_{1}", elementGuid, cachedItemName);
                cache.Add(cacheKey, cachedItem, DateTimeOffset.Now.Add(CacheExpirationTime));
            }
        }

        public void AddCachedItem<T>(IElementNc element, string cachedItemName, T cachedItem) where T : class
        {
            // Uses element.Guid without checking HasGuid, unlike the value overloads, so a
            // guid-less element gets different keys for items and for values.
            AddCachedItem(element.Guid, cachedItemName, cachedItem);
        }

        public void ClearCachedItem(Guid elementGuid, string cachedItemName) 
        {
            string cacheKey = string.Format("{0}_{1}", elementGuid, cachedItemName);
            cache.Remove(cacheKey);
        }

        public void ClearCachedItem(IElementNc element, string cachedItemName)
        {
            ClearCachedItem(element.Guid, cachedItemName);
        }

        public T GetCachedItem<T>(Guid elementGuid, string cachedItemName) where T : class
        {
            string cacheKey = string.Format("{0}_{1}", elementGuid, cachedItemName);
            // The "as T" cast yields null both when the key is absent and when the stored object
            // is not a T.
            return cache.Get(cacheKey) as T;
        }

        public T GetCachedItem<T>(IElementNc element, string cachedItemName) where T : class
        {
            return GetCachedItem<T>(element.Guid, cachedItemName);
        }
    }
}
