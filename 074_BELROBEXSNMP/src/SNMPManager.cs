/*
 * Implements ISNMP by forwarding every member to a wrapped SNMPManager_Dart. One constructor
 * builds a polling client with timeouts, retries and security settings; the other builds a trap
 * listener on a port that calls back for each trap, which is how NotificationServer uses it. Each
 * operation passes an integer error code to the wrapped call; a nonzero code is cast to
 * SNMPErrorCode and appended to the caller's MethodResult, while zero leaves the MethodResult
 * unchanged. When ForTestingOnly is enabled and the debug node state is not on, reads return
 * default or empty values without contacting the node, and the retry counter starts disabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BELROBEX.Common;

namespace BELROBEX.SNMP
{
    /// <summary> ISNMP implementation using DART library.               </summary>  
    public class SNMPManager : ISNMP, IDisposable
    {
        /// <summary>
        /// The only state of this class. It is created in either constructor and disposed in
        /// Dispose.
        /// </summary>
        private SNMP.DART.SNMPManager_Dart manager_Dart;
        #region constructors

        /// <summary> Constructor. </summary>  
        /// <param name="snmpTimeout">Per-request timeout in ms.</param>
        /// <param name="numberOfSendRetries">Number of retries for retrieval of a particular instance of a MIB object.</param>
        /// <param name="tablePollInterval">Time between polling of table rows in Nominell.</param>
        /// <param name="snmpSendInterval">Time between SNMP Send operations of individual table rows in Nominell.</param>
        /// <param name="securityParameters">Class instance holding the actual SNMP security parameters</param>
        public SNMPManager(int snmpTimeout, int numberOfSendRetries, int tablePollInterval, int snmpSendInterval, SNMPSecurityParameters securityParameters)
        {
            Logging.Write(KnownTracer.SNMP, TracingLevel.Information, "SNMPManager created : snmpTimeout={0} numberOfSendRetries={1} tablePollInterval={2} snmpSendInterval={3} securityParameters={4}", snmpTimeout, numberOfSendRetries, tablePollInterval, snmpSendInterval, securityParameters);

            var disableRetryCounter = false;
            // The offline check runs once, at construction, to decide whether the retry counter is
            // disabled. The read methods check ForTestingOnly again on every call.
            if (ForTestingOnly.IsEnabled)
            {
                disableRetryCounter = ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.on;
                Logging.Write(KnownTracer.SNMP, TracingLevel.Warning, "SNMPManager created in Offline mode.");

            }
            // The timeout and the retry count are each passed twice, along with the poll and send
            // intervals.
            manager_Dart = new SNMP.DART.SNMPManager_Dart(snmpTimeout, numberOfSendRetries, snmpTimeout, numberOfSendRetries, tablePollInterval, snmpSendInterval, disableRetryCounter);
            // Security is applied after the wrapped manager exists. A null securityParameters
            // throws here when its properties are read.
            SetSecurityParameters(securityParameters);
        }

        /// <summary> Constructor. </summary>  
        /// <param name="trapPort">Port listening for traps</param>
        /// <param name="trapReceivedCallback">Callback methord called whene a trap is received</param>
        public SNMPManager(int trapPort, Action<IPEndPoint, string, string, object> trapReceivedCallback)
        {
            // This trap-listening constructor sets no security parameters; SNMPv3 users are added
            // later through Addv3TrapUser.
            manager_Dart = new SNMP.DART.SNMPManager_Dart(trapPort, trapReceivedCallback);
        }

        #endregion constructors

        #region IDisposable
        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // Makes Dispose idempotent, so the wrapped manager is disposed at most once.
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (manager_Dart != null)
                {
                    manager_Dart.Dispose();
                }
            }

            IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region ISNMP
        public int NumberOfReadRetries
        {
            get { return manager_Dart.NumberOfReadRetries; }
        }

        public int SnmpReadTimeout
        {
            get { return manager_Dart.SnmpReadTimeout; }
        }

        public int NumberOfWriteRetries
        {
            get { return manager_Dart.NumberOfWriteRetries; }
        }

        public int SnmpWriteTimeout
        {
            get { return manager_Dart.SnmpWriteTimeout; }
        }

        public int TablePollInterval
        {
            get { return manager_Dart.TablePollInterval; }
        }

        public int SnmpSendInterval
        {
            get { return manager_Dart.SnmpSendInterval; }
        }

        public bool LoggingEnabled
        {
            set { manager_Dart.LoggingEnabled = value; }
        }

        public bool StopPolling
        {
            get { return manager_Dart.StopPolling; }
            set { manager_Dart.StopPolling = value; }
        }

        public int RetryCounter
        {
            get { return manager_Dart.RetryCounter; }
        }

        public bool DisableRetryCounter
        {
            set { manager_Dart.DisableRetryCounter = value; }
        }

        public void ResetRetryCounter()
        {
            manager_Dart.ResetRetryCounter();
        }

        #region Traps

        public void Addv3TrapUser(byte[] engineId, SNMPSecurityParameters securityParameters)
        {
            // The protocol casts convert through each enum's underlying numeric value, so the
            // BELROBEX and Dart enums must keep matching numbers.
            manager_Dart.Addv3TrapUser(engineId, securityParameters.SNMPUser, securityParameters.SNMPAuthPassword, (Dart.Snmp.AuthenticationProtocol)securityParameters.SNMPAuthProt, securityParameters.SNMPPrivPassword, (Dart.Snmp.PrivacyProtocol)securityParameters.SNMPPrivProt);
        }

        public void Removev3TrapUser(byte[] engineId)
        {
            manager_Dart.Removev3TrapUser(engineId);
        }

        #endregion


        public void SetParameters(int? numberOfReadRetries, int? snmpReadTimeout, int? numberOfWriteRetries, int? snmpWriteTimeout)
        {
            // Nullable values are forwarded unchanged. CustomSnmpParameters uses this to set read
            // values while passing null for the write values.
            manager_Dart.SetParameters(numberOfReadRetries, snmpReadTimeout, numberOfWriteRetries, snmpWriteTimeout);
        }

        public void SetSecurityParameters(SNMPSecurityParameters securityParameters)
        {
            manager_Dart.SetSecurityParameters(securityParameters.UseSNMPv2, securityParameters.SNMPCommunity, securityParameters.SNMPUser, securityParameters.SNMPAuthPassword, (Dart.Snmp.AuthenticationProtocol)securityParameters.SNMPAuthProt, securityParameters.SNMPPrivPassword, (Dart.Snmp.PrivacyProtocol)securityParameters.SNMPPrivProt, securityParameters.ContextName);
        }

        /// <summary> Converts a value from a snmptype to a .net type </summary>
        public T ConvertSnmpValue<T>(SNMPType snmpType, object value, ref MethodResult result)
        {
            var errorCode = 0;

            // The converted value is returned even when errorCode is nonzero, so callers must
            // check result.
            T output = manager_Dart.ConvertSnmpValue<T>((int)snmpType, value, ref errorCode);

            if (errorCode != 0)
            {
                result.AddErrorCode(new SNMPMethodResult((SNMPErrorCode)errorCode));
            }

            return output;
        }

        /// <summary> Write value to SNMPAgent defined through oid, using snmpType. </summary>
        public void Write<T>(string ipAddress, string oid, T value, SNMPType snmpType, ref MethodResult result)
        {
            var errorCode = 0;
            // SNMPType is forwarded as the enum here, while ConvertSnmpValue and
            // ReadColumnTableRows pass it as an int.
            manager_Dart.Write(ipAddress, oid, value, snmpType, ref errorCode);

            if (errorCode != 0)
            {
                result.AddErrorCode(new SNMPMethodResult((SNMPErrorCode)errorCode));
            }
        }

        /// <summary> Read value from SNMPAgent defined through oid, using snmpType. </summary>
        public T Read<T>(string ipAddress, string oid, SNMPType snmpType, ref MethodResult result)
        {
            // In offline test mode this returns default(T) without adding an error, so callers
            // cannot tell it apart from a real zero or null value.
            if (ForTestingOnly.IsEnabled && ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.on)
            {
                return default(T);
            }

            var errorCode = 0;
            var readValue = manager_Dart.Read<T>(ipAddress, oid, snmpType, ref errorCode);
            if (errorCode != 0)
            {
                result.AddErrorCode(new SNMPMethodResult((SNMPErrorCode)errorCode));
            }

            return readValue;
        }

        /// <summary> Read value from SNMPAgent defined through oid, using snmpType. </summary>
        public List<string> ReadTable(string ipAddress, string oid, ref MethodResult result, bool isDDMibTable = false)
        {
            if (ForTestingOnly.IsEnabled && ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.on)
            {
                // An empty list is returned without any error entry.
                return new List<string>();
            }

            var errorCode = 0;
            var readValue = manager_Dart.ReadTable(ipAddress, oid, ref errorCode, isDDMibTable);
            if (errorCode != 0)
            {
                result.AddErrorCode(new SNMPMethodResult((SNMPErrorCode) errorCode));
            }
            return readValue;
        }

        /// <summary> Read a table from SNMPAgent defined through oid, using snmpType. </summary>
        public void ReadCompleteTable(string ipAddress, string tableOid, DataTable table, Dictionary<string, string> oids,
            Dictionary<string, int> snmpTypes, ref MethodResult result)
        {
            if (ForTestingOnly.IsEnabled && ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.on)
            {
                // In offline mode the caller's DataTable is left untouched.
                return;
            }

            var errorCode = 0;
            manager_Dart.ReadCompleteTable(ipAddress, tableOid, table, oids, snmpTypes, ref errorCode);

            if (errorCode != 0)
            {
                result.AddErrorCode(new SNMPMethodResult((SNMPErrorCode) errorCode));
            }
        }

        /// <summary> Read a column (subtree) from SNMPAgent defined through oid, using snmpType. </summary>
        /// <returns>A collection of tail OIDs and corresponding values of the table with base <c>columnOid</c></returns>
        public IEnumerable<T> ReadColumnTableRows<T>(String ipAddress, String columnOid, SNMPType snmpType, ref MethodResult result)
        {
            if (ForTestingOnly.IsEnabled && ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.on)
            {
                return new List<T>();
            }

            var errorCode = 0;
            // If errorCode is nonzero, whatever the wrapped call returned is still handed back.
            var readValue = manager_Dart.ReadColumnTableRows<T>(ipAddress, columnOid, (int)snmpType, ref errorCode);
            if (errorCode != 0)
            {
                result.AddErrorCode(new SNMPMethodResult((SNMPErrorCode)errorCode));
            }

            return readValue;
        }

        /// <summary>
        /// Connecting a UDP socket makes the OS choose the local interface that routes to the node,
        /// so LocalEndPoint then reports that interface's IPv4 address. One one-byte datagram is
        /// sent to the port, 161 by default. The socket is disposed on return.
        /// </summary>
        public static IPAddress GetLocalIpToNode(String address, Int32 port = 161)
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(address, port);
                socket.Send(new Byte[]{0x01});
                return ((IPEndPoint) socket.LocalEndPoint).Address;
            }
        }

        #endregion ISNMP
    }
}
