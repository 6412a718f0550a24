using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common.Util;
using System.Threading.Tasks;

namespace BELROBEX.Common.Extensions
{
  public static class IEnumableExtensions
  {
    /// <summary>
    /// Returns a Dictionary[TKey,TValue] built from every pair of an input
    /// item and each item that selectMany returns for it.
    /// </summary>
    /// <typeparam name="TInput"></typeparam>
    /// <typeparam name="TSelect"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="input"></param>
    /// <param name="selectMany"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Dictionary<TKey, TValue> ToSelectManyReverseDictionary<TInput, TSelect, TKey, TValue>(this IEnumerable<TInput> input, Func<TInput, IEnumerable<TSelect>> selectMany, Func<TInput, TSelect, TKey> key, Func<TInput, TSelect, TValue> value)
    {
      // Duplicate inputs throw here. Keys repeated across inputs are handled by the AddRange
      // overload that is called.
      Dictionary<TInput, IEnumerable<TSelect>> dictionary = input.ToDictionary(x => x, x => selectMany(x));
      Dictionary<TKey, TValue> return_value = new Dictionary<TKey, TValue>();

      foreach (var pair in dictionary)
      {
        // Within one input, two selected items that produce the same key make ToDictionary throw.
        return_value.AddRange(pair.Value.ToDictionary(
            x => key(pair.Key, x),
            x => value(pair.Key, x)));
      }

      return return_value;
    }

    /// <summary>
    /// Returns true, if all the items in a list are equal, given an equality comparison.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="items"></param>
    /// <param name="equalityPredicate"></param>
    public static bool AllEqual<T>(this IEnumerable<T> items, Func<T, T, bool> equalityPredicate)
    {
      List<T> list = items.ToList();
      // An empty sequence counts as all equal. Each item is compared only with the first one, so
      // the predicate should be transitive.
      if (list.Any())
      {
        T first = list.First();
        return list.All(item => equalityPredicate(first, item));
      }
      else
        return true;
    }

    /// <summary>
    /// Allow to process an IEnumerable as a set of tasks, potentially in
    /// parallel.
    /// </summary>
    /// <param name="items"></param>
    /// <param name="action"></param>
    /// <param name="parrallel"></param>
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action, bool parrallel)
    {
      // In parallel mode the action runs on several threads in no set order, so it must tolerate
      // concurrent calls.
      if (parrallel)
        Parallel.ForEach(items, action);
      else
        foreach (var item in items)
          action(item);
    }

    /// <summary>
    /// For each of the supplied enumerable of enumerables, return the head of the enumerable
    /// in turn. This creates an unspecified interlacing of the elements.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lists"></param>
    /// <returns></returns>
    public static IEnumerable<T> Interleave<T>(this IEnumerable<IEnumerable<T>> lists)
    {
      // Every inner sequence is read in full up front. Each round yields one item from each
      // non-empty queue. For [1,2] and [3], the result is 1, 3, 2.
      List<Queue<T>> queues = lists.Select(x => new Queue<T>(x)).ToList();
      while (queues.Any(x => x.Any()))
      {
        foreach (var q in queues.Where(x => x.Any()))
        {
          yield return q.Dequeue();
        }
      }
    }
  }
}
