using System;
using System.Collections.Generic;
using System.Data;
using BELROBEX.Common;

namespace BELROBEX.SNMP
{
    /// <summary>
    /// SNMP access to network elements: SNMPManager talks to the agents, SNMPWriteStub reads and writes
    /// files instead. Errors are added to the MethodResult, never thrown.
    /// </summary>
    public interface ISNMP : IDisposable
    {
        int NumberOfReadRetries { get; }

        int SnmpReadTimeout { get; }

        int NumberOfWriteRetries { get; }

        int SnmpWriteTimeout { get; }

        int TablePollInterval { get; }

        int SnmpSendInterval { get; }

        bool LoggingEnabled { set; }

        /// <summary>Set from another thread to stop the retries of the request under way.</summary>
        bool StopPolling { get; set; }

        int RetryCounter { get; }

        bool DisableRetryCounter { set; }

        void ResetRetryCounter();

        T ConvertSnmpValue<T>(SNMPType snmpType, object value, ref MethodResult result);

        void Write<T>(string ipAddress, string oid, T value, SNMPType snmpType, ref MethodResult result);

        T Read<T>(string ipAddress, string oid, SNMPType snmpType, ref MethodResult result);

        List<string> ReadTable(string ipAddress, string oid, ref MethodResult result, bool isDDMibTable = false);

        void ReadCompleteTable(string ipAddress, string tableOid, DataTable table, Dictionary<string, string> oids, Dictionary<string, int> snmpTypes, ref MethodResult result);

        IEnumerable<T> ReadColumnTableRows<T>(String ipAddress, String columnOid, SNMPType snmpType, ref MethodResult result);

        /// <summary>A null argument leaves that setting unchanged.</summary>
        void SetParameters(int? numberOfReadRetries, int? snmpReadTimeout, int? numberOfWriteRetries, int? snmpWriteTimeout);

        void SetSecurityParameters(SNMPSecurityParameters securityParameters);
    }
}
