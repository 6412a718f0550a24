/*
 * Measurement states numbered 0 to 5, each member being the previous one plus one.
 */
using BELROBEX.Scenarios;
using BELROBEX.Common;
using BELROBEX.DomainEvents;

namespace BELROBEX
{
    public enum MeasurementStatus
    {
        Idle = 0,
        Scheduled = Idle + 1,
        Running = Scheduled + 1,
        Failed = Running + 1,
        ConnectionLost = Failed + 1,
        Invalid = ConnectionLost + 1 
    }
}
