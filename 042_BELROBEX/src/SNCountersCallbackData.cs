using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // CallbackDataSN
    //
    // ****************************************************************************

    /// <summary>
    /// Base data structure to send callbacks to subscribed clients
    /// </summary>
    public abstract class CallbackDataSN : ICallbackData<IWCFSNMPNorthboundCallback>
    {
        /// <summary>
        /// Final callback onto the client
        /// </summary>
        /// <param name="client"></param>
        public abstract void DoCallback(IWCFSNMPNorthboundCallback client);

        /// <summary>
        /// Clears the callback data
        /// </summary>
        public virtual void Clear()
        { }

        /// <summary>
        /// Returns a deep copy of the callback data
        /// </summary>
        /// <param name="clearData"></param>
        /// <returns></returns>
        public ICallbackData<IWCFSNMPNorthboundCallback> DeepCopy(bool clearData = false)
        {
            // Returns this instance rather than a copy, and clearData is ignored, so every client
            // that receives this object shares the same data and the same list.
            return this;
        }
    }

    // ****************************************************************************
    //
    // DataSNCountersAdded
    //
    // ****************************************************************************

    /// <summary>
    /// Counters added callback data
    /// </summary>
    public class DataSNCountersAdded : CallbackDataSN
    {
        /// <summary>
        /// Holds the caller's list itself, not a copy.
        /// </summary>
        readonly List<CounterData> counters;

        /// <summary>
        /// Returns a new DataSNCountersAdded callback data
        /// </summary>
        /// <param name="counters"></param>
        public DataSNCountersAdded(List<CounterData> counters)
        {
            this.counters = counters;
        }

        /// <summary>
        /// Callback for OnCountersAdded
        /// </summary>
        /// <param name="client"></param>
        public override void DoCallback(IWCFSNMPNorthboundCallback client)
        {
            client.CountersAdded(counters);
        }

        /// <summary>
        /// Clears the CounterData and Counters lists
        /// </summary>
        public override void Clear()
        {
            // Clears the shared list in place, so the list given to the constructor is emptied as
            // well.
            counters.Clear();
        }
    }
}
