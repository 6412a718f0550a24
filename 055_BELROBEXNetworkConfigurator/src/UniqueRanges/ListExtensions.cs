using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
    /// <summary>
    /// Extension methods for generic IEnumerable-objects.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Returns the first natural number which is not in the list of numbers. The Number cannot be higher than maxNum.
        /// To avoid duplicates you can optionally pass a second list, i.e. the list of used Numbers.
        /// </summary>
        /// <param name="usedList1">List of used numbers</param>
        /// <param name="usedList2">List of additional used numbers  (optional)</param>
        /// <param name="maxNum">The upper limit for the first available number (optional)</param>
        /// <returns>The first natural number, which is not in the list of used Numbers</returns>
        public static int GetNextAvailable(this IEnumerable<int> usedList1, IEnumerable<int> usedList2 = null, int maxNum = int.MaxValue)
        {
            // Throws if no number from 1 to maxNum is free, since First finds nothing.
            return GetNextNAvailable(usedList1, 1, usedList2, maxNum).First();
        }

        /// <summary>
        /// Returns a list with the first natural numbers which are not in the list of numbers, and not above the given maxNum.
        /// To avoid duplicates you can optionally pass a second list, i.e. the list of used Numbers.
        /// </summary>
        /// <param name="userList1">List of used numbers</param>
        /// <param name="n">Count of requested free numbers</param>
        /// <param name="usedList2">List of additional used numbers  (optional)</param>
        /// <param name="maxNum">The upper limit for the first available number (optional)</param>
        /// <returns>The first natural numbers, which are not in the list of used Numbers</returns>
        public static List<int> GetNextNAvailable(this IEnumerable<int> userList1, int n, IEnumerable<int> usedList2 = null, int maxNum = int.MaxValue)
        {
            // Null second list is treated as no extra used numbers.
            if (usedList2 == null) usedList2 = Enumerable.Empty<int>();
            // Counts from 1, so 0 and negatives are never returned; e.g. used {1, 2, 4}, n 2 gives
            // 3, 5. Fewer than n come back when the range runs out.
            return Enumerable.Range(1, maxNum).Except(userList1).Except(usedList2).Take(n).ToList();
        }
    }
}
