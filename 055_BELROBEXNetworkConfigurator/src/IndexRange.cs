/*
 * Hands out free integer indexes between Min and Max inclusive, where the used ones come from a
 * selector delegate. The used list and the derived free list are cached lazily, and the public
 * queries clear those caches again so each query reads the selector afresh. Queries can intersect
 * this range with another IndexRange, or with a whole collection of them, and skip an extra
 * exclude list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator
{
	public class IndexRange
	{
		/// <summary>
		/// The sorted used list and the free list built from it; null means not loaded yet.
		/// </summary>
		List<int> cachedUsedRange = null;
		List<int> cachedAvailableRange = null;

		public IndexRange(int min, int max, Func<List<int>> usedSelector)
		{
			Min = min;
			Max = max;
			UsedSelector = usedSelector;
		}

		public int Min { get; private set; }
		public int Max { get; private set; }
		public Func<List<int>> UsedSelector { get; private set; }

		List<int> UsedRange
		{
			get
			{
				if (cachedUsedRange == null)
				{
					// The selector runs only on a cache miss; List.Sort then sorts the returned
					// list in place.
					cachedUsedRange = UsedSelector();
					cachedUsedRange.Sort();
				}
				return cachedUsedRange;
			}
		}

		List<int> AvailableRange
		{
			get
			{
				if (cachedAvailableRange == null)
				{
					// Walks Min..Max and the sorted used list together, keeping each value that is
					// not used. Example: Min 1, Max 5, used {2,4,9} gives {1,3,5}: at 3 the
					// pointer moves past 2 to 4, and at 5 it moves to 9.
					cachedAvailableRange = new List<int>(Max - Min + 1);
					int usedIndex = 0;
					int usedLenght = UsedRange.Count;
					for (int i = Min; i <= Max; i++)
					{
						while (usedIndex < usedLenght && UsedRange[usedIndex] < i)
							usedIndex++;
						if (usedIndex >= usedLenght)
							cachedAvailableRange.Add(i);
						else if (i < UsedRange[usedIndex])
							cachedAvailableRange.Add(i);
					}
				}
				return cachedAvailableRange;
			}
		}

		void CacheUsedRange()
		{
			// Reading UsedRange fills the cache, so later reads in the same query reuse a single
			// selector result.
			cachedUsedRange = UsedRange;
		}

		void ClearUsedRangeCache()
		{
			cachedUsedRange = null;
		}

		void ClearAvailableRangeCache()
		{
			cachedAvailableRange = null;
		}

		public bool IsInRange(int index)
		{
			return index >= Min && index <= Max;
		}

		bool IsAvailableInternal(int index)
		{
			// Uses whatever caches already exist, so results within one query stay consistent;
			// callers clear the caches afterwards.
			return IsInRange(index) && AvailableRange.Contains(index);
		}

		public bool IsAvailable(int index)
		{
			// Clearing before and after means this check always reads fresh data from the selector
			// and leaves no cache behind.
			ClearUsedRangeCache();
			ClearAvailableRangeCache();
			var result = (IsInRange(index) && AvailableRange.Contains(index));
			ClearUsedRangeCache();
			ClearAvailableRangeCache();
			return result;
		}

		List<int> Range(int start, int end, List<int> exclude)
		{
			List<int> availableIndexes = new List<int>();
			for (int i = start; i <= end; i++)
			{
				if (!exclude.Contains(i))
					availableIndexes.Add(i);
			}
			return availableIndexes;
		}

		public int GetNextAvailable(IndexRange intersectionRange, List<int> excludeRange)
		{
			CacheUsedRange();
			intersectionRange.CacheUsedRange();
			int availableIndex = -1;
			// The free list is in ascending order, so the first value also free in
			// intersectionRange and not excluded is the smallest such value; -1 means none.
			foreach (int available in AvailableRange)
			{
				if (intersectionRange.IsAvailableInternal(available) && !excludeRange.Contains(available))
				{
					availableIndex = available;
					break;
				}
			}
			ClearUsedRangeCache();
			intersectionRange.ClearUsedRangeCache();
			ClearAvailableRangeCache();
			intersectionRange.ClearAvailableRangeCache();
			return availableIndex;
		}

		public int GetNextAvailable(IndexRange intersectionRange)
		{
			return GetNextAvailable(intersectionRange, new List<int>());
		}

		public int GetNextAvailable()
		{
			// Returns the first element of the one-value list from GetNextAvailable(int).
			return GetNextAvailable(1)[0];
		}
		

		public List<int> GetNextAvailable(int number)
		{
			CacheUsedRange();
			List<int> nextAvailable = new List<int>();
			List<int> usedRange = UsedRange;
			int startValue = Min;
			// Counts up from Min, adding each value not in the used list; the loop stops on the
			// count alone. Example: Min 1, used {1,2,4}, number 2 gives {3,5}.
			while (nextAvailable.Count < number)
			{
				if (!usedRange.Contains(startValue))
					nextAvailable.Add(startValue);
				startValue++;
			}
			ClearAvailableRangeCache();
			ClearUsedRangeCache();
			return nextAvailable;
		}

		public List<int> GetAvailableRange(IndexRange intersectionRange, List<int> excludeRange, int amount)
		{
			List<int> availableIndexes = new List<int>(amount);
			// Collects ascending values free in both ranges and not excluded, stopping at amount;
			// fewer are returned when there are not enough.
			foreach (int available in AvailableRange)
			{
				if (intersectionRange.IsAvailableInternal(available) && !excludeRange.Contains(available))
				{
					availableIndexes.Add(available);
					if (availableIndexes.Count == amount)
						break;
				}
			}

			ClearUsedRangeCache();
			intersectionRange.ClearUsedRangeCache();
			ClearAvailableRangeCache();
			intersectionRange.ClearAvailableRangeCache();

			return availableIndexes;
		}

		public List<int> GetAvailableRange(IndexRange intersectionRange, int amount)
		{
			return GetAvailableRange(intersectionRange, new List<int>(), amount);
		}


		public static int GetNextSharedAvailable(List<IndexRange> rangeCollection)
		{
			int availableIndex = -1;
			if (rangeCollection.Count > 0)
			{
				int rangeIndex = 0;

				// Find available vlan
				int max = rangeCollection[rangeIndex].Max;
				int min = rangeCollection[rangeIndex].Min;
				// Only the first range's Min..Max is scanned; the first index free in every range
				// is returned, or -1 when there is none or the collection is empty.
				for (int vlanIndex = min; vlanIndex <= max; vlanIndex++)
				{
					bool isIntersect = true;
					foreach (IndexRange intersectRange in rangeCollection)
					{
						if (!intersectRange.IsAvailableInternal(vlanIndex))
						{
							isIntersect = false;
							break;
						}
					}
					if (isIntersect) // if found a vlan that is not used, return it
					{
						availableIndex = vlanIndex;
						break;
					}
				}

				// Clear caches
				foreach (IndexRange intersectRange in rangeCollection)
				{
					// The caches filled during the scan are dropped so later calls read the
					// selectors again.
					intersectRange.ClearUsedRangeCache();
					intersectRange.ClearAvailableRangeCache();
				}
			}
			return availableIndex;
		}
	}
}
