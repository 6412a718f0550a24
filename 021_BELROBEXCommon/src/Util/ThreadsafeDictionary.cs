using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Threadsafe dictionary with string keys. The original implementation lists on singular dictionary object and
    /// is not threadsafe on add or remove operations. This class provides these two and keeps persistent
    /// lists for enumeration.
    /// 
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class ThreadsafeDictionary<TKey, TValue> :
        IDictionary<TKey, TValue>
    {
        #region Fields
        /// <summary>
        /// Every member locks on this inner dictionary, so it is the single lock object for the
        /// instance.
        /// </summary>
        private IDictionary<TKey, TValue> items;
        /// <summary>
        /// This cache is shared by all instances in the process. Each instance stores its snapshot
        /// under its own GUID key, so instances do not share a snapshot.
        /// </summary>
        static ObjectCache cache = MemoryCache.Default;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreadsafeDictionary`2"></see> class.
        /// </summary>
        public ThreadsafeDictionary()
        {
            this.items = new Dictionary<TKey, TValue>();
            // Every constructor sets a fresh GUID. The caching branch in ToDictionary depends on
            // this key not being empty.
            CacheKey = Guid.NewGuid().ToString();
        }

        private string CacheKey
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreadsafeDictionary`2"></see> class.
        /// </summary>
        /// <param name="dictionary">The dictionary to use as base.</param>
        public ThreadsafeDictionary(Dictionary<TKey, TValue> dictionary)
        {
            // The argument is copied, so later changes to it are not seen here.
            this.items = new Dictionary<TKey, TValue>(dictionary);
            CacheKey = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreadsafeDictionary`2"></see> class.
        /// </summary>
        /// <param name="dictionary">The dictionary to use as base.</param>
        /// <param name="comparer">The comparer to use for the keys.</param>
        public ThreadsafeDictionary(Dictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
        {
            // Copies the entries and uses the given comparer for all later lookups.
            this.items = new Dictionary<TKey, TValue>(dictionary, comparer);
            CacheKey = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreadsafeDictionary`2"></see> class.
        /// </summary>
        /// <param name="comparer">The comparer to use for the keys.</param>
        public ThreadsafeDictionary(IEqualityComparer<TKey> comparer)
        {
            this.items = new Dictionary<TKey, TValue>(comparer);
            CacheKey = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreadsafeDictionary`2"></see> class.
        /// </summary>
        /// <param name="capacity">The initial capacity of the dictionary.</param>
        public ThreadsafeDictionary(int capacity)
        {
            this.items = new Dictionary<TKey, TValue>(capacity);
            CacheKey = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreadsafeDictionary`2"></see> class.
        /// </summary>
        /// <param name="capacity">The initial capacity of the dictionary.</param>
        /// <param name="comparer">The comparer to use for the keys.</param>
        public ThreadsafeDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            this.items = new Dictionary<TKey, TValue>(capacity, comparer);
            CacheKey = Guid.NewGuid().ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the number of key/value pairs contained in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <value></value>
        /// <returns>The number of key/value pairs contained in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.</returns>
        public int Count
        {
            get
            {
                lock (items)
                {
                    return items.Count;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the dictionary is read-only.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1"></see> is
        /// read-only; otherwise, false.</returns>
        public bool IsReadOnly
        {
            get
            {
                lock (items)
                {
                    // The inner object is always a Dictionary, so this returns false.
                    return items.IsReadOnly;
                }
            }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.Generic.ICollection`1"></see> containing the keys in the
        /// dictionary. These lists are cached and will be recreated after 'dictionary touch' operations.
        /// </summary>
        /// <value></value>
        /// <returns>An <see cref="T:System.Collections.Generic.ICollection`1"></see> containing
        /// the keys in the object that implements <see cref="T:System.Collections.Generic.IDictionary`2"></see>.
        /// </returns>
        public ICollection<TKey> Keys
        {
            get
            {
                // Keys come from the cached snapshot, not a live view, so writes made after this
                // call are not reflected.
                lock (items)
                {
                    //Creates cached dictionary instance as a side effect.
                    return ToDictionary().Keys;
                }
            }
        }

        /// <summary>
        /// Returns a dictionary instance that can be used for a threadsafe enumeration.
        /// </summary>
        /// <returns></returns>
        public Dictionary<TKey, TValue> ToDictionary()
        {
            lock (items)
            {
                if (String.IsNullOrEmpty(CacheKey))
                {
                    //No caching, return every time a new instance.
                    return ToNewDictionary();
                }
                else
                {
                    // The same snapshot goes to every caller until a write evicts it or it stays
                    // unread for a minute. Callers share it, so they must not modify it.
                    Dictionary<TKey, TValue> dictionary = cache.Get(CacheKey) as Dictionary<TKey, TValue>;
                    if (dictionary == null)
                    {
                        // On a cache miss the copy is built under the lock, so it matches the
                        // contents at a single point in time.
                        dictionary = ToNewDictionary();
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // Each read within a minute keeps the snapshot alive. After a minute
                        // without reads MemoryCache drops it and the next call rebuilds it.
                        policy.SlidingExpiration = TimeSpan.FromMinutes(1);
                        // Add keeps any existing entry. The lock means no other call on this
                        // instance can have stored one since the Get.
                        cache.Add(CacheKey, dictionary, policy);
                    }
                    return dictionary;
                }
            }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.Generic.ICollection`1"></see> containing
        /// the values in the dictionary. See comment on <see cref="T:ThreadsafeDictionary"/>.<see cref="Keys"/>.
        /// </summary>
        /// <value></value>
        /// <returns>An <see cref="T:System.Collections.Generic.ICollection`1"></see> containing
        /// the values in the object that implements <see cref="T:System.Collections.Generic.IDictionary`2"></see>.
        /// </returns>
        public ICollection<TValue> Values
        {
            get
            {
                lock (items)
                {
                    //Creates cached dictionary instance as a side effect.
                    return ToDictionary().Values;
                }
            }
        }
        #endregion

        #region Indexers
        /// <summary>
        /// Gets or sets the <see cref="System.Object" /> with the specified key.
        /// </summary>
        /// <value></value>
        public TValue this[TKey key]
        {
            get
            {
                lock (items)
                {
                    // A missing key throws KeyNotFoundException. Use TryGetValue or GetOrDefault
                    // to avoid that.
                    return this.items[key];
                }
            }
            set
            {
                lock (items)
                {
                    this.items[key] = value;
                    // Every write evicts the snapshot so the next enumeration sees the change.
                    // Snapshots already handed out keep the old contents.
                    RemoveFromCache();
                }
            }
        }
        #endregion

        #region IDictionary Members
        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"></see>.</param>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            lock (items)
            {
                ((ICollection<KeyValuePair<TKey, TValue>>)this.items).Add(item);
                RemoveFromCache();
            }
        }

        /// <summary>
        /// Adds an element with the provided key and value to the <see cref="T:System.Collections.Generic.IDictionary`2"></see>.
        /// </summary>
        /// <param name="key">The object to use as the key of the element to add.</param>
        /// <param name="value">The object to use as the value of the element to add.</param>
        public void Add(TKey key, TValue value)
        {
            lock (items)
            {
                // A duplicate key throws ArgumentException before RemoveFromCache runs, so the
                // snapshot stays valid.
                this.items.Add(key, value);
                RemoveFromCache();
            }
        }

        /// <summary>
        /// Inserts or overwrites and does not throw on an existing key. ContainsKey takes the same
        /// lock again, which a Monitor allows on the owning thread.
        /// </summary>
        public void AddOrUpdate(TKey key, TValue value)
        {
            lock (items)
            {
                if (ContainsKey(key))
                {
                    items[key] = value;
                }
                else
                {
                    items.Add(key, value);
                }
                RemoveFromCache();
            }
        }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        public void Clear()
        {
            lock (this.items)
            {
                this.items.Clear();
                RemoveFromCache();
            }
        }

        /// <summary>
        /// Determines whether the dictionary contains the specified key.
        /// </summary>
        /// <param name="item">The key to locate in the dictionary.</param>
        /// <returns>
        /// true if the dictionary contains an element with the specified key; otherwise, false.
        /// </returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (this.items)
            {
                // Matches on the key and also compares the value with the default equality
                // comparer.
                return this.items.Contains(item);
            }
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.Dictionary`2"></see> contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate.</param>
        /// <returns>
        /// true if the <see cref="T:System.Collections.Generic.Dictionary`2"></see> contains an element with
        /// the specified key; otherwise, false.
        /// </returns>
        public bool ContainsKey(TKey key)
        {
            lock (items)
            {
                return this.items.ContainsKey(key);
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1"></see> to an
        /// <see cref="T:System.Array"></see>, starting at a specified index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"></see> that is the destination
        /// of the elements copied from <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// The <see cref="T:System.Array"></see> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (items)
            {
                this.items.CopyTo(array, arrayIndex);
            }
        }

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be
        /// used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            lock (items)
            {
                // Returns an enumerator over the snapshot, so callers can iterate while other
                // threads write. The lock covers only getting the enumerator.
                return ToDictionary().GetEnumerator();
            }
        }
        #endregion

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (items)
            {
                return ToDictionary().GetEnumerator();
            }
        }
        #endregion

        /// <summary>
        /// Removes the first occurrence of a specific object from the
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <param name="item">The object to remove from the
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>.</param>
        /// <returns>true if <paramref name="item"></paramref>
        /// was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"></see>;
        /// otherwise, false. This method also returns false if
        /// <paramref name="item"></paramref>
        /// is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"></see>.</returns>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (this.items)
            {
                // The snapshot is evicted even if nothing is removed. Both steps happen under one
                // lock, so their order is not visible to other threads.
                RemoveFromCache();
                return this.items.Remove(item);
            }
        }

        /// <summary>
        /// Removes the value with the specified key from the <see cref="T:System.Collections.Generic.IDictionary`2"></see>.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns>
        /// true if the element is successfully removed; otherwise, false. This method also returns
        /// false if <paramref name="key"></paramref> was not found in the original
        /// <see cref="T:System.Collections.Generic.IDictionary`2"></see>.
        /// </returns>
        public bool Remove(TKey key)
        {
            lock (this.items)
            {
                RemoveFromCache();
                return this.items.Remove(key);
            }
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="value">When this method returns, contains the value associated with
        /// the specified key, if the key is found; otherwise, the default value for the type of the
        /// value parameter. This parameter is passed uninitialized.</param>
        /// <returns>true if the object that implements <see cref="T:System.Collections.Generic.IDictionary`2"></see>
        /// contains an element with the specified key; otherwise, false.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (this.items)
            {
                return this.items.TryGetValue(key, out value);
            }
        }
        #endregion

        private Dictionary<TKey, TValue> ToNewDictionary()
        {
            lock (this.items)
            {
                // This is a shallow copy: keys and values are the same objects as in the live
                // dictionary.
                return new Dictionary<TKey, TValue>(items);
            }
        }

        private void RemoveFromCache()
        {
            // Removing a key that is not cached has no effect, so every write can call this.
            cache.Remove(CacheKey);
        }

        /// <summary>
        /// Returns value if key exists, else returns default object.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TValue GetOrDefault(TKey key)
        {
            // A stored default(TValue) cannot be told apart from a missing key.
            TValue value;
            if (TryGetValue(key, out value))
            {
                return value;
            }
            return default(TValue);
        }

        /// <summary>
        /// Adds object if key not already exists. Returns item from list.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="addValue"></param>
        /// <returns></returns>
        public TValue AddIfNotExists(TKey key, TValue addValue)
        {
            // The check and the add run under one lock, so two threads cannot both add a key. The
            // second thread gets the first thread's value.
            lock (items)
            {
                TValue value;
                if (!TryGetValue(key, out value))
                {
                    items.Add(key, addValue);
                    RemoveFromCache();
                    return addValue;
                }
                return value;
            }
        }
    }
}
