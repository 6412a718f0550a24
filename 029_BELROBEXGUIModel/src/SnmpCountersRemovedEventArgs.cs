using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{

    /// <summary>
    /// Encapsulates data used for the SnmpCountersRemoved event.
    /// </summary>
    public class SnmpCountersRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SnmpCountersRemovedEventArgs"/> class.
        /// </summary>
        /// <param name="removedCounters">SNMP counters removed in the event.</param>
        public SnmpCountersRemovedEventArgs(IReadOnlyList<CounterData> removedCounters)
        {
            // The list is stored as given, without a copy.
            RemovedCounters = removedCounters;
        }

        /// <summary>
        /// Gets a list of SNMP counters removed in the event.
        /// </summary>
        public IReadOnlyList<CounterData> RemovedCounters { get; private set; }
    }

}
