using System;
using BELROBEX.Common;

namespace BELROBEX.SNMP
{
    /// <summary>
    /// A class (designed to be called in a using-block) setting the timeout and retries counters to custom values.
    /// Makes sure that counters are reset to their original values when the using-block exits.
    /// </summary>
    public class CustomSnmpParameters : IDisposable
    {
        private readonly ISNMP element;
        private readonly int initialNumberOfRetries;
        private readonly int initialsSmpTimeout;

        public CustomSnmpParameters(ISNMP element, int? numberOfRetries, int? snmpTimeout)
        {
            // Only the read retries and read timeout are captured, and before SetParameters, so
            // Dispose can put back the values in force when the block was entered.
            initialNumberOfRetries = element.NumberOfReadRetries;
            initialsSmpTimeout = element.SnmpReadTimeout;
            this.element = element;
            Logging.Write(KnownTracer.SNMP, TracingLevel.Information, $"CustomSnmpParameters({this.element}): Read retries {initialNumberOfRetries} --> {numberOfRetries}, timeout {initialsSmpTimeout} --> {snmpTimeout}");
            // Write retries and write timeout are passed as null, so this block targets only the
            // read settings.
            element.SetParameters(numberOfRetries, snmpTimeout, null, null);
        }

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // Restoring happens at most once; a second Dispose call does nothing.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    Logging.Write(KnownTracer.SNMP, TracingLevel.Information, $"Revert CustomSnmpParameters({this.element}): Read retries {initialNumberOfRetries}, {initialsSmpTimeout}");
                    element.SetParameters(initialNumberOfRetries, initialsSmpTimeout, null, null);
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
