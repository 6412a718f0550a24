using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{

    /// <summary>
    /// Encapsulates data used for the SnmpCountersAdded event.
    /// </summary>
    public class SnmpCountersAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SnmpCountersAddedEventArgs"/> class.
        /// </summary>
        /// <param name="addedCounters">SNMP counters added in the event.</param>
        public SnmpCountersAddedEventArgs(IReadOnlyList<CounterData> addedCounters)
        {
            // The list is stored as given, without a copy.
            AddedCounters = addedCounters;
        }

        /// <summary>
        /// Gets a list of SNMP counters added in the event.
        /// </summary>
        public IReadOnlyList<CounterData> AddedCounters { get; private set; }
    }

}
