using System.Collections.Generic;

namespace BELROBEX.Common
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the item unless the list already holds an equal one; true when it was added.
        /// </summary>
        public static bool AddIfNotInList<T>(this IList<T> list, T item)
        {
            if (list.Contains(item))
            {
                return false;
            }
            list.Add(item);
            return true;
        }

        /// <summary>
        /// The value of the key, or the type's default when the key is missing.
        /// </summary>
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>
        /// The value of the key, or the given default when the key is missing.
        /// </summary>
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Adds every pair; a key already present gets the new value.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (KeyValuePair<TKey, TValue> pair in pairs)
            {
                dictionary[pair.Key] = pair.Value;
            }
        }
    }
}
