/*
 * Extension helpers over sequences, lists and dictionaries: turning items into text, comparing
 * lists by position or as sets, finding items by reference identity, and copying dictionaries
 * whose values are lists or dictionaries. Each method walks its input and returns a new result
 * without changing the input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common.Extensions;
using System.Text;

namespace BELROBEX.Common
{
    public static class ICollectionExtension
    {
        /// <summary>
        /// The items' texts, in enumeration order.
        /// </summary>
        public static List<string> ToStringList<T>(this IEnumerable<T> collection)
        {
            return collection.Select(item => item.ToString()).ToList();
        }

        public static string ToCommaSeparatedString(this IEnumerable collection)
        {
            return collection.ToSeparatedString(", ");
        }

        /// <summary>
        /// Items are joined in enumeration order, and a null item is written as "&lt;null&gt;", so
        /// [1, null, 2] with ", " gives "1, &lt;null&gt;, 2". A separator is added only once the
        /// builder already holds text, so an item whose text is empty does not trigger one: ["",
        /// "x"] gives "x".
        /// </summary>
        public static string ToSeparatedString(this IEnumerable collection, string seperator)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in collection)
            {
                if (sb.Length > 0)
                    sb.Append(seperator);
                if (item == null)
                    sb.Append("<null>");
                else
                    sb.Append(item.ToString());
            }
            return sb.ToString();
        }


        /// <summary>
        /// The lists are equal only when they have the same count and each pair at the same index
        /// is equal by the first list's item Equals, so [1, 2] and [2, 1] differ.
        /// </summary>
        public static bool IsEqualCollection<T>(this List<T> collection, List<T> other)
        {
            bool result = false;

            if (collection.Count == other.Count)
            {
                int count = collection.Count;
                result = true;
                for (int i = 0; i < count; i++)
                {
                    if (!collection[i].Equals(other[i]))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// If a comparared is not provided, a compare by reference is made: instead of an object compare, a reference compare is used
        /// </summary>
        public static bool IsEqualSet<T>(this IEnumerable<T> set1, IEnumerable<T> set2, IEqualityComparer<T> eq = null) where T : class
        {
            // Without a comparer, two items count as the same only when they are the same object,
            // even if Equals would call them equal.
            if (eq == null)
                eq = ReferenceEqualityComparer<T>.Default;
            HashSet<T> hs = new HashSet<T>(set1, eq);
            // SetEquals ignores order and duplicates, so [a, a, b] and [b, a] are equal sets.
            return hs.SetEquals(set2);
        }

        public static bool IsEqualSet<T>(this IEnumerable<T> set1, IEnumerable<T> set2) where T : struct
        {
             HashSet<T> hs = new HashSet<T>(set1);
            return hs.SetEquals(set2);
        }

        public static bool ContainsReference<T>(this IEnumerable<T> collection, T objectToFind)
        {
            bool result = false;

            foreach (T item in collection)
            {
                // Casting both sides to object makes == a reference comparison, so any overloaded
                // operator or Equals is ignored. A null objectToFind matches the first null item.
                if ((object)item == (object)objectToFind)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public static int IndexOfReference<T>(this IEnumerable<T> collection, T objectToFind)
        {
            // The result is the zero-based position of the first matching item, or -1 when nothing
            // matches or the collection is empty.
            int result = -1, i = 0;

            foreach (T item in collection)
            {
                if ((object)item == (object)objectToFind)
                {
                    result = i;
                    break;
                }
                i++;
            }
            return result;
        }


        public static Dictionary<TKey, List<TValue>> CopyDictionaryOfList<TKey, TValue>(this Dictionary<TKey, List<TValue>> source)
        {
            Dictionary<TKey, List<TValue>> newDictionary = new Dictionary<TKey, List<TValue>>();
            foreach (KeyValuePair<TKey, List<TValue>> item in source)
            {
                // Each key gets its own new list, so adding to or removing from the copy leaves
                // the source list intact, while the item objects themselves are shared.
                newDictionary.Add(item.Key, new List<TValue>(item.Value));
            }

            return newDictionary;
        }

        public static Dictionary<TKey, Dictionary<TKey2, TValue>> CopyDictionaryOfDictionary<TKey, TKey2, TValue>(this Dictionary<TKey, Dictionary<TKey2, TValue>> source)
        {
            Dictionary<TKey, Dictionary<TKey2, TValue>> newDictionary = new Dictionary<TKey, Dictionary<TKey2, TValue>>();
            foreach (KeyValuePair<TKey, Dictionary<TKey2, TValue>> item in source)
            {
                newDictionary.Add(item.Key, new Dictionary<TKey2, TValue>(item.Value));
            }

            return newDictionary;
        }

    }
}
