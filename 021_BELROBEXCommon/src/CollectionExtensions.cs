using System.Collections.Generic;
using System.Linq;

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
        /// Adds each item the list does not hold yet.
        /// </summary>
        public static void AddRangeIfNotInList<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                list.AddIfNotInList(item);
            }
        }

        /// <summary>
        /// Removes the element that is this very object (not just an equal one); true when found.
        /// </summary>
        public static bool RemoveReference<T>(this IList<T> list, T item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The values that occur more than once, each given once.
        /// </summary>
        public static List<T> GetDuplicates<T>(this IEnumerable<T> items)
        {
            return items.GroupBy(i => i).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
        }

        /// <summary>
        /// Whether both hold the same elements as often, in any order (two nulls are the same).
        /// </summary>
        public static bool HaveSameContent<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }
            var counts = new Dictionary<T, int>();
            int nulls = 0;
            foreach (T item in first)
            {
                if (item == null) { nulls++; continue; }
                counts[item] = counts.GetOrDefault(item) + 1;
            }
            foreach (T item in second)
            {
                if (item == null) { nulls--; continue; }
                int count;
                if (!counts.TryGetValue(item, out count) || count == 0)
                {
                    return false;
                }
                counts[item] = count - 1;
            }
            return nulls == 0 && counts.Values.All(c => c == 0);
        }

        /// <summary>
        /// Whether both hold the same keys with equal values (two nulls are the same).
        /// </summary>
        public static bool HaveSameContent<TKey, TValue>(this IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }
            TValue value;
            return first.Count == second.Count && first.All(pair => second.TryGetValue(pair.Key, out value) && Equals(pair.Value, value));
        }

        /// <summary>
        /// Adds the pair when the key is missing; returns the value the dictionary holds for the
        /// key (the one already there, or the one just added).
        /// </summary>
        public static TValue AddIfNotExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            TValue existing;
            if (dictionary.TryGetValue(key, out existing))
            {
                return existing;
            }
            dictionary.Add(key, value);
            return value;
        }

        /// <summary>
        /// The list held for the key, or a new empty list (not stored) when the key is missing.
        /// </summary>
        public static List<TValue> GetDictList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            List<TValue> list;
            return dictionary.TryGetValue(key, out list) ? list : new List<TValue>();
        }

        /// <summary>
        /// Adds the value to the key's list (made when missing) unless the list already holds it.
        /// </summary>
        public static void AddToDictListIfNotExists<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            dictionary.AddIfNotExists(key, new List<TValue>()).AddIfNotInList(value);
        }

        /// <summary>
        /// Empties the key's list; a missing key is left missing.
        /// </summary>
        public static void ClearDictList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            List<TValue> list;
            if (dictionary.TryGetValue(key, out list))
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Adds the amount to the key's count, which starts at 0.
        /// </summary>
        public static void AddToCounter<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int amount)
        {
            int count;
            dictionary.TryGetValue(key, out count);
            dictionary[key] = count + amount;
        }

        /// <summary>
        /// The first item with the greatest key, or the type's default for an empty sequence
        /// (as DevExpress.Mvvm.Native's MaxBy, which the network configurator's protocols call).
        /// </summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, System.Func<T, TKey> getKey)
        {
            return source.OrderByDescending(getKey).FirstOrDefault();
        }

        /// <summary>
        /// The values of the items grouped under their keys, each list in the items' order.
        /// </summary>
        public static Dictionary<TKey, List<TValue>> ToListDictionary<TItem, TKey, TValue>(this IEnumerable<TItem> items, System.Func<TItem, TKey> getKey, System.Func<TItem, TValue> getValue)
        {
            return items.GroupBy(getKey).ToDictionary(g => g.Key, g => g.Select(getValue).ToList());
        }

        /// <summary>
        /// A new dictionary with the keys of both, a key's list holding the first's values then the second's.
        /// </summary>
        public static Dictionary<TKey, List<TValue>> Merge<TKey, TValue>(this Dictionary<TKey, List<TValue>> first, Dictionary<TKey, List<TValue>> second)
        {
            var merged = first.ToDictionary(pair => pair.Key, pair => new List<TValue>(pair.Value));
            foreach (var pair in second)
            {
                List<TValue> values;
                if (!merged.TryGetValue(pair.Key, out values))
                {
                    merged.Add(pair.Key, values = new List<TValue>());
                }
                values.AddRange(pair.Value);
            }
            return merged;
        }

        /// <summary>
        /// The keys of the pairs.
        /// </summary>
        public static IEnumerable<TKey> Keys<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            return pairs.Select(pair => pair.Key);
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
