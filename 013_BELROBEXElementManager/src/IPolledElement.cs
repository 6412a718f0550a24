/*
 * Declares an element that gets polled. It exposes its last poll time, its poll interval and its
 * SNMP manager, and errors from Run are passed to ReportRunError.
 */
using System;
using BELROBEX.Common;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager
{
    public interface IPolledElement : IRearangableElement, IQueueItem
    {
        DateTime LastPolledTimestamp { get; }
        TimeSpan PollCycleInterval { get; }
        ISNMP SnmpManager { get; }
        void Run(bool updateToFaultyState, ref MethodResult result);
        void ReportRunError(Exception exception);
    }
}
