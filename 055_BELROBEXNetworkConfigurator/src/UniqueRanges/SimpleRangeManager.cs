using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
    /// <summary>
    /// This class implements only the basic functions from the <see cref="IRangeManager"/> interface.
    /// If you need another behaviour, you can write your own <see cref="IRangeManager"/> or
    /// you can implement the easier interface <see cref="ISimpleRangeManager"/>, which can
    /// then be used with this class. This is done when using <see cref="IdRanges.SimpleRangeIdRange"/>.
    /// </summary>
    public class SimpleRangeManager : ISimpleRangeManager
    {
        readonly List<int> availableIds;

        readonly int minValue;

        readonly int maxValue;

        public SimpleRangeManager(int minValue, int maxValue)
        {
            // Holds every id from minValue to maxValue inclusive, e.g. 5..8 gives 5, 6, 7, 8;
            // maxValue below minValue - 1 throws.
            availableIds = Enumerable.Range(minValue, maxValue-minValue + 1).ToList();
            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        public int GetNextFreeIdAndReserve(ref MethodResult result)
        {
            // On an empty range an error is added and 0 returned, which may not be a valid id in
            // the range.
            if (!availableIds.Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noMoreAvailableIdsInRange));
                return default(int);
            }
            // Always hands out the lowest free id, so ids freed earlier are reused first.
            int row = availableIds.Min();
            ReserveId(row, ref result);
            return row;
        }

        public void ReserveId(int id, ref MethodResult result)
        {
            // An out-of-range id gets two errors, since the removal below also fails.
            if (id > maxValue || id < minValue)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.idOutOfRange));
            }
            
            // Reserving an id already reserved adds ID_NOT_AVAILABLE.
            if (!availableIds.Remove(id))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.idNotAvailable));
            }
        }

        public void UnReserveId(int id, ref MethodResult result)
        {
            if (id > maxValue || id < minValue)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.idOutOfRange));
                return;
            }

            // Freeing an id that is already free is ignored, so the list never holds duplicates.
            availableIds.AddIfNotInList(id);
        }

        public List<int> AvailableIds
        {
            // Copy, so callers cannot change the manager's state through it.
            get { return new List<int>(availableIds); }
            //this is perhaps not 100%, but maybe the client could still call ReserveId twice with the same Id...
        }
    }
}
