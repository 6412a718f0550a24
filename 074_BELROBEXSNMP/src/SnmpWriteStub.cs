using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.SNMP
{
    /// <summary> ISNMP implementation using one or more file(s) for read and write.</summary>  
    public class SNMPWriteStub : ISNMP
    {
        /// <summary>
        /// Static, so all stub instances share the same two files.
        /// </summary>
        private static readonly XmlFile stubDDMib = new XmlFile("DDMib.xml");
        private static readonly XmlFile stubWrite = new XmlFile("WriteStub.xml");
        /// <summary>
        /// Per-instance counter starting at 1, used to make write keys unique.
        /// </summary>
        private int sequenceNumber = 1;

        public SNMPWriteStub()
        {
        }

        #region ISNMP
        /// <summary>
        /// Get-only auto-properties with no initializer, so these always read 0.
        /// </summary>
        public int NumberOfReadRetries { get; }

        public int SnmpReadTimeout { get; }

        public int NumberOfWriteRetries { get; }

        public int SnmpWriteTimeout { get; }

        public int TablePollInterval { get; }

        public int SnmpSendInterval { get; }

        /// <summary> No use in stubbed environment ... </summary>
        public bool LoggingEnabled { set { } }

        public bool StopPolling { get; set; }

        public int RetryCounter { get; set; }

        public bool DisableRetryCounter { get; set; }

        public void ResetRetryCounter()
        {
            RetryCounter = 0;
        }

        /// <summary> No use in stubbed environment ... </summary>
        public T ConvertSnmpValue<T>(SNMPType snmpType, object value, ref MethodResult result)
        {
            return default(T);
        }

        /// <summary> Write to file using the oid as identifier. </summary>
        public void Write<T>(string ipAddress, string oid, T value, SNMPType snmpType, ref MethodResult result)
        {
            Logging.Write(KnownTracer.SNMP, TracingLevel.Debug, "Write : IP={0} OID={1} value={2}", ipAddress, oid, value);
            // this switch will cause the dd_mib values to be written to dd_mib.xml, 
            // but unfortunately we are unable to provide the host name, since it
            // is identified by the key (which we don't know at this point)
            if (snmpType == SNMPType.DDMibInt || snmpType == SNMPType.DDMibString || snmpType == SNMPType.DDMibGauge) 
            {
                // oid identifies column, value is the key for the record being edited (ips address is unused)
                stubDDMib.Write(ipAddress, oid, Convert.ToString(value), ref result);
            }
            else
            {
                // Each write gets its own key, e.g. "3:1.3.6.1.2", so repeated writes to one OID
                // are all kept in order.
                stubWrite.Write(ipAddress, sequenceNumber + ":" + oid, Convert.ToString(value), ref result);
                sequenceNumber++;
            }
        }

        /// <summary> Read from file using the oid as identifier. </summary>
        public T Read<T>(string ipAddress, string oid, SNMPType snmpType, ref MethodResult result)
        {
            // this switch will cause the dd_mib values to be read from dd_mib.xml, 
            // but the user would be unable to edit the file since it contains
            // arrays (which are source of the ... exception e.g. when casting double to int)
            if (snmpType == SNMPType.DDMibInt || snmpType == SNMPType.DDMibString || snmpType == SNMPType.DDMibGauge)
            {
                return stubDDMib.Read<T>(ipAddress, oid, snmpType, ref result);
            }
            
            // A failed read is cleared and returns default(T), so a missing entry never reaches
            // the caller as an error.
            var stubResult = stubWrite.Read<T>(ipAddress, oid, snmpType, ref result);

            if (result.Success)
            {
                return stubResult;
            }
            else
            {
                // dismiss fake error, because it can otherwise block new command responses
                result.Clear();
                return default(T);
            }
        }

        /// <summary> Read value from SNMPAgent defined through oid, using snmpType. </summary>
        public List<string> ReadTable(string ipAddress, string oid, ref MethodResult result, bool isDDMibTable = false)
        {
            // Only DD MIB tables are served from file; other tables return an empty list.
            if (!isDDMibTable)
            {
                return new List<string>();
            }
            return stubDDMib.ReadTable(ipAddress, oid, ref result);
        }

        /// <summary> No use in stubbed environment ... </summary>
        public void ReadCompleteTable(string ipAddress, string tableOid, DataTable table, Dictionary<string, string> oids, Dictionary<string, int> snmpTypes, ref MethodResult result)
        {
        }

        /// <summary> No use in stubbed environment ... </summary>
        public IEnumerable<T> ReadColumnTableRows<T>(String ipAddress, String columnOid, SNMPType snmpType, ref MethodResult result)
        {
            return Enumerable.Empty<T>();
        }

        /// <summary> No use in stubbed environment ... </summary>
        public void SetParameters(int? numberOfReadRetries, int? snmpReadTimeout, int? numberOfWriteRetries, int? snmpWriteTimeout)
        {
        }

        /// <summary> No use in stubbed environment ... </summary>
        public void SetSecurityParameters(SNMPSecurityParameters securityParameters)
        {
        }

        #endregion ISNMP

        #region IDisposable
        public void Dispose()
        {
        }
        #endregion
    }
}
