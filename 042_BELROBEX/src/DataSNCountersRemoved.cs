using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // DataSNCountersRemoved
    //
    // ****************************************************************************

    /// <summary>
    /// Counters removed callback data
    /// </summary>
    public class DataSNCountersRemoved : CallbackDataSN
    {
        /// <summary>
        /// Holds the caller's list itself, not a copy; the inherited DeepCopy also returns this
        /// same object.
        /// </summary>
        readonly List<CounterData> counters;

        /// <summary>
        /// Returns a new DataSNCountersRemoved callback data
        /// </summary>
        /// <param name="counters"></param>
        public DataSNCountersRemoved(List<CounterData> counters)
        {
            this.counters = counters;
        }

        /// <summary>
        /// Callback for OnCountersRemoved
        /// </summary>
        /// <param name="client"></param>
        public override void DoCallback(IWCFSNMPNorthboundCallback client)
        {
            client.CountersRemoved(counters);
        }

        /// <summary>
        /// Clears the CounterData and Counters lists
        /// </summary>
        public override void Clear()
        {
            // Empties the shared list, so the caller's list is emptied too.
            counters.Clear();
        }
    }
}
