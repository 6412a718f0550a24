/*
 * Wraps the Dart SNMP Manager and SnmpSocket so callers can read and write single values, walk
 * tables on agents at port 161 and, with the second constructor, receive traps. Every request
 * passes through CommitMessages, which sends one of three reused message objects (set, get,
 * get-bulk) and resends on exceptions, error statuses, security reports or mismatched replies. It
 * paces sends and reports the outcome through a ref error code. SetSecurityParameters loads
 * version, community, user and context into all three messages, while SetParameters and
 * StopPolling change timeouts, retry counts and abort behaviour between calls. ConvertToSnmpValue
 * and ConvertSnmpValue map values to and from Dart tagged types by an SNMPType code, and
 * TrapReceived turns incoming traps into callback invocations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Dart.Snmp;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using SNMPType = BELROBEX.Common.SNMPType;

namespace BELROBEX.SNMP.DART
{
    public partial class SNMPManager_Dart : IDisposable
    {
        /// <summary>
        /// Standard SNMP agent port; CommitMessages sends every request to this port, so the
        /// address string passed by callers carries no port.
        /// </summary>
        public const Int32 NODE_SNMP_PORT = 161;
        /// <summary>
        /// Retry counts are the total number of attempts CommitMessages makes, not extra ones: with
        /// 3 it sends at most three times, and 0 or 1 both give a single send because the loop is a
        /// do-while.
        /// </summary>
        private Int32 numberOfReadRetries;
        private Int32 numberOfWriteRetries;
        private Manager manager;
        private Dart.Snmp.SnmpSocket snmpSocket;
        /// <summary>
        /// Milliseconds slept after each get-bulk batch, and only ReadTable uses it; 0 means no
        /// pause.
        /// </summary>
        private Int32 tablePollInterval;
        /// <summary>
        /// Timeouts in milliseconds are copied onto the socket before every attempt and also set
        /// the minimum span of a failed attempt before the next resend.
        /// </summary>
        private Int32 snmpReadTimeout;
        private Int32 snmpWriteTimeout;
        /// <summary>
        /// After the final attempt CommitMessages sleeps until the request has taken at least this
        /// many milliseconds, which limits how often requests go out.
        /// </summary>
        private Int32 snmpSendInterval;
        /// <summary>
        /// These three messages are reused by every request: each method clears Variables and adds
        /// its own, so calls on one instance must not overlap. Security settings written by
        /// SetSecurityParameters stay on them across calls.
        /// </summary>
        SetMessage setMessage = new SetMessage();
        GetMessage getMessage = new GetMessage();
        GetBulkMessage getBulkMessage = new GetBulkMessage();
        /// <summary>
        /// Max-repetitions for every get-bulk request in the table walks, asking the agent for up
        /// to ten following variables per batch.
        /// </summary>
        Int32 tableRepetitions = 10;
        Action<System.Net.IPEndPoint, String, String, SimpleTaggedType> trapReceivedCallback;
        Int32 trapPort;
        bool loggingEnabled = true;
        /// <summary>
        /// Read and written only through StopPolling under forceNoRetriesLock, because another
        /// thread sets it while CommitMessages is looping or sleeping.
        /// </summary>
        private Boolean forceNoRetries = false;
        /// <summary>
        /// When set, CommitMessages sends nothing and uses a new ReportMessage as the reply.
        /// </summary>
        private Boolean fakeNode = false;
        private readonly Object forceNoRetriesLock = new Object();


        #region Workarounds for Dart Bugs
        /// <summary>
        /// Used only in log text; it keeps its initial value until SetSecurityParameters receives a
        /// non-empty context name.
        /// </summary>
        String contextName = "null";

        #endregion

        #region Property

        public Int32 NumberOfReadRetries { get { return numberOfReadRetries; } }

        public Int32 NumberOfWriteRetries { get { return numberOfWriteRetries; } }

        public Int32 SnmpReadTimeout { get { return snmpReadTimeout; } }

        public Int32 SnmpWriteTimeout { get { return snmpWriteTimeout; } }

        public Int32 TablePollInterval { get { return tablePollInterval; } }

        public Int32 SnmpSendInterval { get { return snmpSendInterval; } }

        #endregion

        #region Constructor

        // Constructor: create manager and slave
        public SNMPManager_Dart(Int32 snmpReadTimeout, Int32 numberOfReadSendRetries,
            Int32 snmpWriteTimeout, Int32 numberOfWriteSendRetries,
            Int32 tablePollInterval, Int32 snmpSendInterval, Boolean fakeNode = false)
        {
            // Both timeouts are stored before CreateManagerAndSlave runs, because that method
            // copies snmpReadTimeout onto the new socket.
            this.snmpReadTimeout = snmpReadTimeout;
            this.snmpWriteTimeout = snmpWriteTimeout;
            CreateManagerAndSlave();
            this.numberOfReadRetries = numberOfReadSendRetries;
            this.numberOfWriteRetries = numberOfWriteSendRetries;
            this.tablePollInterval = tablePollInterval;
            this.snmpSendInterval = snmpSendInterval;
            this.fakeNode = fakeNode;
        }

        // Constructor: only create receiver
        public SNMPManager_Dart(Int32 trapPort,
            Action<System.Net.IPEndPoint, String, String, Object> trapReceivedCallback)
        {
            try
            {
                // A port outside 0–65535 skips setup entirely: manager stays null, no trap is ever
                // received, and Dispose then does nothing.
                if (trapPort >= 0 && trapPort <= 65535)
                {
                    // Create manager and start listening for trap messages
                    manager = new Manager();
                    this.trapReceivedCallback = trapReceivedCallback;
                    this.trapPort = trapPort;
                    // Listens on all local IPv4 addresses at trapPort and routes each incoming
                    // message to TrapReceived.
                    manager.Start(new NotificationReceived(TrapReceived),
                        new Dart.Snmp.IPEndPoint(IPAddress.Any, trapPort), true, null);
                }
            }
            catch (SocketException err)
            {
                // Only a SocketException is caught here, so for example an already-bound port
                // leaves a silent instance; any other exception leaves the constructor.
                Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                    "Trap receiver not started ! : {0}", err.ToString());
            }

            // Do not create snmpSocket because we will not send any messages
        }
        #endregion

        #region Dispose

        ~SNMPManager_Dart()
        {
            Dispose();
        }
        #endregion

        #region Public Function


        public void Dispose()
        {
            if (manager != null) manager.Dispose();
        }


        // Create manager only (not threadsafe because only called during initialization)
        // Dart doesn't allow reuse of Manager and SnmpSocket after exception.
        private void CreateManagerAndSlave()
        {
            // Properly dispose of managers and slaves
            if (this.manager != null)
            {
                // The old manager is disposed before a new one replaces it; besides the
                // constructor, CommitMessages calls this after an invalid response, so later
                // attempts use a fresh manager and socket.
                this.manager.Dispose();
            }
            // Create manager
            this.manager = new Manager();
            // Create socket from manager
            this.snmpSocket = new SnmpSocket(this.manager);

            // The read timeout is the initial value for both directions; CommitMessages overwrites
            // both with the read or write timeout before each attempt.
            this.snmpSocket.SendTimeout = snmpReadTimeout;
            this.snmpSocket.ReceiveTimeout = snmpReadTimeout;
        }

        public Boolean LoggingEnabled
        {
            // Gates most log output; the invalid-response message in CommitMessages and the
            // offline-mode empty-read message in Read are written regardless.
            set { loggingEnabled = value; }
        }

        /// <summary>
        /// Controls whether we retry requests to a node when it fails to respond
        /// </summary>
        public Boolean StopPolling
        {
            set
            {
                lock (forceNoRetriesLock)
                {
                    // Setting true from another thread makes a running CommitMessages skip further
                    // resends and sleeps and then throw ThreadStopException.
                    forceNoRetries = value;
                }
            }

            get
            {
                lock (forceNoRetriesLock)
                {
                    return forceNoRetries;
                }
            }
        }

        /// <summary>
        /// Incremented once per resend (first attempts excluded) across all requests on this
        /// instance unless DisableRetryCounter is true; only ResetRetryCounter sets it back to
        /// zero, and neither is locked.
        /// </summary>
        public Int32 RetryCounter { get; private set; }

        public Boolean DisableRetryCounter { private get; set; }

        public void ResetRetryCounter()
        {
            RetryCounter = 0;
        }

        /// <summary>
        /// Sets the agent's (EngineID)'s username and password
        /// </summary>
        /// <param name="engineId">The SNMP ID of the agent</param>
        /// <param name="snmpUser"></param>
        /// <param name="snmpAuthPassword"></param>
        /// <param name="snmpAuthProt"></param>
        /// <param name="snmpPrivPassword"></param>
        /// <param name="snmpPrivProt"></param>
        public void Addv3TrapUser(Byte[] engineId, String snmpUser, String snmpAuthPassword, AuthenticationProtocol snmpAuthProt,
            String snmpPrivPassword, PrivacyProtocol snmpPrivProt)
        {
            // Locks the trap user collection itself so adds and removes from different threads are
            // serialized.
            lock (manager.Security.TrapUsers)
            {
                User newUser = new User(engineId, snmpUser, snmpAuthPassword, snmpAuthProt,
                    snmpPrivPassword, snmpPrivProt);
                foreach (User user in manager.Security.TrapUsers)
                {
                    // A user counts as already present when engine id bytes, name and both
                    // passwords match; the protocols are not compared, so an entry differing only
                    // in protocol is not added.
                    if (user.EngineId.SequenceEqual(newUser.EngineId)
                        && user.Name == newUser.Name
                        && user.AuthenticationPassword == newUser.AuthenticationPassword
                        && user.PrivacyPassword == newUser.PrivacyPassword)
                    {
                        return;
                    }
                }
                manager.Security.TrapUsers.Add(newUser);
            }

        }

        /// <summary>
        /// Removes the agent's (EngineID)'s username and password
        /// </summary>
        /// <param name="engineId">The SNMP ID of the agent</param>
        public void Removev3TrapUser(Byte[] engineId)
        {
            lock (manager.Security.TrapUsers)
            {
                // it may be possible for the send credentials to be changed, so we'll remove ALL credentials for this engineID
                // this is not in the driver model: we can't tie this function to a specific write.
                foreach (User user in manager.Security.TrapUsers)
                {
                    // Only the first user with a matching engine id is removed; returning right
                    // after Remove also ends the foreach before the modified collection is
                    // enumerated again.
                    if (user.EngineId.SequenceEqual(engineId))
                    {
                        manager.Security.TrapUsers.Remove(user);
                        return;
                    }
                }
            }
        }

        public void SetParameters(Int32? numberOfReadRetries, Int32? snmpReadTimeout, Int32? numberOfWriteRetries, Int32? snmpWriteTimeout)
        {
            // Each null argument leaves its setting as it was; new timeouts take effect on the
            // next attempt, because CommitMessages copies them onto the socket each time.
            if (numberOfReadRetries.HasValue)
            {
                this.numberOfReadRetries = numberOfReadRetries.Value;
            }

            if (snmpReadTimeout.HasValue)
            {
                this.snmpReadTimeout = snmpReadTimeout.Value;
            }

            if (numberOfWriteRetries.HasValue)
            {
                this.numberOfWriteRetries = numberOfWriteRetries.Value;
            }

            if (snmpWriteTimeout.HasValue)
            {
                this.snmpWriteTimeout = snmpWriteTimeout.Value;
            }
        }

        /// <summary>
        /// Sets the version, community, user and context used for requests to this agent
        /// </summary>
        public void SetSecurityParameters(Boolean useSNMPv2, String snmpCommunity, String snmpUser, String snmpAuthPassword,
            AuthenticationProtocol snmpAuthProt,
                                        String snmpPrivPassword, PrivacyProtocol snmpPrivProt, String snmpContextName = null)
        {
            setMessage.Community = snmpCommunity;
            // false selects version 3; version 1 is never chosen by this method.
            setMessage.Version = (useSNMPv2) ? SnmpVersion.Ver2 : SnmpVersion.Ver3;
            setMessage.Security.User.Name = snmpUser;
            setMessage.Security.User.AuthenticationProtocol = snmpAuthProt;
            setMessage.Security.User.AuthenticationPassword = snmpAuthPassword;
            setMessage.Security.User.PrivacyProtocol = snmpPrivProt;
            setMessage.Security.User.PrivacyPassword = snmpPrivPassword;

            getMessage.Community = snmpCommunity;
            getMessage.Version = (useSNMPv2) ? SnmpVersion.Ver2 : SnmpVersion.Ver3;
            getMessage.Security.User.Name = snmpUser;
            getMessage.Security.User.AuthenticationProtocol = snmpAuthProt;
            getMessage.Security.User.AuthenticationPassword = snmpAuthPassword;
            getMessage.Security.User.PrivacyProtocol = snmpPrivProt;
            getMessage.Security.User.PrivacyPassword = snmpPrivPassword;

            getBulkMessage.Community = snmpCommunity;
            getBulkMessage.Version = (useSNMPv2) ? SnmpVersion.Ver2 : SnmpVersion.Ver3;
            getBulkMessage.Security.User.Name = snmpUser;
            getBulkMessage.Security.User.AuthenticationProtocol = snmpAuthProt;
            getBulkMessage.Security.User.AuthenticationPassword = snmpAuthPassword;
            getBulkMessage.Security.User.PrivacyProtocol = snmpPrivProt;
            getBulkMessage.Security.User.PrivacyPassword = snmpPrivPassword;

            // A null or empty context leaves the previous context bytes on all three messages and
            // the logged name, so a context set once cannot be cleared here.
            if (!String.IsNullOrEmpty(snmpContextName))
            {
                contextName = snmpContextName;
                Byte[] snmpContextByteArray = Encoding.UTF8.GetBytes(snmpContextName);

                setMessage.Security.ContextName = snmpContextByteArray;
                getMessage.Security.ContextName = snmpContextByteArray;
                getBulkMessage.Security.ContextName = snmpContextByteArray;
            }
        }

        public void Write<T>(String ipAddress, String oid, T value, SNMPType snmpType, ref Int32 errorCode)
        {
            if (loggingEnabled)
            {
                Logging.Write(KnownTracer.SNMP, TracingLevel.Debug,
                    "Write : IP={0} Context={1} OID={2} value={3}", ipAddress, contextName, oid, value);
            }
            // An SNMPType with no mapping gives null, so nothing is sent and the code is
            // invalidCastException; a value Convert cannot handle throws instead and reaches the
            // caller.
            SimpleTaggedType simpleTaggedType = ConvertToSnmpValue(snmpType, value);
            if (simpleTaggedType != null)
            {
                Variable variable = new Variable(oid, simpleTaggedType);
                setMessage.Variables.Clear();
                setMessage.Variables.Add(variable);
                // Outcome reaches the caller only through errorCode; the response itself is
                // discarded.
                CommitMessages(setMessage, ipAddress, ref errorCode);
            }
            else
            {
                errorCode = (Int32)SNMPErrorCode.invalidCastException;
            }
        }

        public static SimpleTaggedType ConvertToSnmpValue<T>(SNMPType snmpType, T value)
        {
            // Several SNMPType codes share one wire type: Uinteger, UintEnum and DDMibGauge all
            // become a Gauge, where Convert.ToUInt32 throws OverflowException for a value of -1.
            switch (snmpType)
            {
                case SNMPType.Integer:
                case SNMPType.DDMibInt:
                    return new Dart.Snmp.SimpleType.Integer(Convert.ToInt32(value));
                case SNMPType.Gauge:
                case SNMPType.Uinteger:
                case SNMPType.UintEnum:
                case SNMPType.DDMibGauge:
                    return new Dart.Snmp.SimpleType.Gauge(Convert.ToUInt32(value));
                case SNMPType.OctetString:
                case SNMPType.DDMibString:
                    return new Dart.Snmp.SimpleType.OctetString(Convert.ToString(value));
                case SNMPType.IpAddress:
                    return new Dart.Snmp.SimpleType.IpAddress(Convert.ToString(value));
                case SNMPType.BitString:
                    // These cases call value.ToString(), which throws NullReferenceException for a
                    // null value, while Convert.ToInt32(null) in the integer cases yields 0.
                    return new Dart.Snmp.SimpleType.OctetString(Conversion.BinaryStringToByteArray(value.ToString()));
                case SNMPType.MacAddress:
                    // The MAC text is first turned into a 48-character binary string by
                    // ConvertMacAddress and then takes the same path as BitString.
                    return new Dart.Snmp.SimpleType.OctetString(Conversion.BinaryStringToByteArray(ConvertMacAddress(value.ToString())));
                case SNMPType.BitStringToInteger:
                    return new Dart.Snmp.SimpleType.OctetString(Conversion.IntToByteArray(Convert.ToInt32(value)));
                case SNMPType.HexString:
                    return new Dart.Snmp.SimpleType.OctetString(Conversion.HexStringToByteArray(value.ToString()));
                case SNMPType.TimeTicks:
                    return new Dart.Snmp.SimpleType.TimeTicks(Convert.ToInt32(value));
                case SNMPType.TruthValue:
                    return Conversion.BoolToTruthValue(Convert.ToBoolean(value));
                case SNMPType.ObjectIdentifier:
                    return new Dart.Snmp.SimpleType.Id(value.ToString());
                case SNMPType.OctetStringIpAddress:
                    return new Dart.Snmp.SimpleType.OctetString(Conversion.SocketAddressToByteArray(value.ToString()));
                case SNMPType.OctetStringDateTime:
                    return new Dart.Snmp.SimpleType.OctetString(Conversion.DateTimeToByteArray(value.ToString()));
                default:
                    // Callers treat null as an unsupported type; Write maps it to
                    // invalidCastException.
                    return null;
            }
        }

        // converts a 48-bit MAC address string to binary
        private static String ConvertMacAddress(String macAddress)
        {
            // Separators are stripped, the rest parsed as hex into Int64, printed in base 2 and
            // left-padded: "00-00-00-00-00-0F" gives 15, "1111", then 44 zeros followed by "1111".
            return Convert.ToString(Convert.ToInt64(macAddress.Replace("-", "").Replace(":", ""), 16), 2).PadLeft(48, '0');
        }

        public T Read<T>(String ipAddress, String oid, SNMPType snmpType, ref Int32 errorCode)
        {
            try
            {
                // default(T) is returned whenever the request fails, the response is null, the
                // variable is missing or the agent reports no such object.
                T returnValue = default(T);

                Variable variable = new Variable(oid);
                getMessage.Variables.Clear();
                getMessage.Variables.Add(variable);
                ResponseMessage response = CommitMessages(getMessage, ipAddress, ref errorCode);
                if (errorCode == (Int32)SNMPErrorCode.Success && response != null)
                {
                    if (response.Variables.Count > 0)
                    {
                        //Check if first returned variable has an exception (that was only introduced in SNMPv2c, so if it occurs we know that the user made a SNMPv1 request.
                        //Since we are always requesting only 1 variable, we can assume this is the one, and the code does not support more variables anyway.
                        if (response.Variables[0].Value.GetType() == typeof(Dart.Snmp.SimpleType.NoSuchInstance) ||
                            response.Variables[0].Value.GetType() == typeof(Dart.Snmp.SimpleType.NoSuchObject))
                        {
                            if (loggingEnabled)
                            {
                                Logging.Write(KnownTracer.SNMP, TracingLevel.Debug,
                                    "Returned wrong SNMP type for oid {0} : {1} from {2} Context {3}", oid,
                                    response.Variables[0].Value.GetType(), ipAddress, contextName);
                            }
                            // The value is not converted in this case, so the caller gets
                            // default(T) together with noSuchInstance.
                            errorCode = (Int32)SNMPErrorCode.noSuchInstance;
                        }
                        else
                        {
                            // The conversion receives errorCode, so a value of an unexpected type
                            // can be reported through it.
                            returnValue = ConvertSnmpValue<T>(snmpType, response.Variables[0].Value, ref errorCode);
                        }
                    }
                    else
                    {
                        if (fakeNode)
                        {
                            Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                    "Dart returned no value for oid {0} from {1} Context {2} because SNMP is in offline mode (ForTestingOnly).", oid, ipAddress, contextName);
                        }
                        else if (loggingEnabled)
                        {
                            Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                    "Dart returned no value for oid {0} from {1} Context {2}", oid, ipAddress, contextName);
                        }
                        // An answer without variables, which is what the fake-node path produces,
                        // becomes invalidResponseReceived.
                        errorCode = (Int32)SNMPErrorCode.invalidResponseReceived;
                    }
                }

                return returnValue;
            }
            catch (Exception err)
            {
                if (loggingEnabled)
                {
                    Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                        "Exception {0} while reading OID {1} from {2} Context {3}", err.ToString(), oid, ipAddress, contextName);
                }

                // The bare throw rethrows the same exception with its stack trace after logging.
                throw;
            }
        }

        public T ConvertSnmpValue<T>(Int32 snmpType, Object value, ref Int32 errorCode)
        {
            SimpleTaggedType tag = value as SimpleTaggedType;
            // A null value throws ArgumentException; otherwise the number is cast to SNMPType and
            // the overload taking SNMPType and SimpleTaggedType does the conversion.
            if (value == null)
            {
                throw new ArgumentException("SNMPManager.ConvertSnmpValue: Expected value to be of type SimpleTaggedType");
            }

            return ConvertSnmpValue<T>((SNMPType)snmpType, tag, ref errorCode);
        }

        public List<String> ReadTable(String ipAddress, String oid, ref Int32 errorCode, bool isDDMibTable = false)
        {
            // Worked example: table "1.3.6.1.2.1.2.2" has length 15, so the search starts at 18;
            // for Id "1.3.6.1.2.1.2.2.1.5.7" the first dot from 18 is at 19 and the index is "7".
            // Column numbers of any length work, since the search starts inside the column sub-id.
            Int32 oidPosition = oid.Length + 3;  // number + ! in index after the table OID
            List<String> result = new List<String>();
            String nextOid = oid;
            // An empty nextOid, or an answer without variables (as in offline mode), ends the
            // walk. Each batch starts from the last Id seen, so the agent returns the ones after it.
            while (nextOid.Contains(oid))
            {
                getBulkMessage.Variables.Clear();
                Variable variable = new Variable(nextOid);
                getBulkMessage.Variables.Add(variable);
                // Each batch asks only for the variables after nextOid, so the walk moves forward
                // through the table one batch at a time.
                getBulkMessage.Repetitions = tableRepetitions;
                ResponseMessage response = CommitMessages(getBulkMessage, ipAddress, ref errorCode);
                // A failed request or an empty answer ends the walk, keeping the indexes found so
                // far; errorCode tells the caller which happened.
                if (errorCode != (Int32)SNMPErrorCode.Success || response == null || response.Variables.Count == 0)
                {
                    break;
                }

                foreach (Variable var in response.Variables)
                {
                    // nextOid follows every returned Id so the next batch starts after the last
                    // one seen.
                    nextOid = var.Id;
                    // The first Id outside the table or an EndOfMibView marker clears nextOid,
                    // which ends the outer loop too.
                    if (var.Id.Contains(oid + ".") && !(var.Value is Dart.Snmp.SimpleType.EndOfMibView))
                    {
                        String index = var.Id.Substring(var.Id.IndexOf(".", oidPosition) + 1);
                        // Each column repeats the same row indexes, so index "7" seen under column
                        // 2 and again under column 5 is kept once, in first-seen order.
                        if (!result.Contains(index))
                        {
                            result.Add(index);
                        }
                    }
                    else
                    {
                        nextOid = "";
                        break;
                    }
                }
                // Only this walk pauses between batches; ReadCompleteTable and ReadColumnTableRows
                // send back to back.
                if (tablePollInterval != 0)
                {
                    Thread.Sleep(tablePollInterval);
                }
            }
            return result;
        }

        /// <summary>
        /// Walks every variable under tableOid with get-bulk, then writes each into the DataTable
        /// row named by its index suffix and the column named for its column OID in oids. The table
        /// needs a primary key, a "Rowindex" column and a column for every name in oids, and
        /// snmpTypes needs an entry for every such name.
        /// </summary>
        public void ReadCompleteTable(String ipAddress, String tableOid, DataTable table, Dictionary<String, String> oids, Dictionary<String, Int32> snmpTypes, ref Int32 errorCode)
        {
            List<Variable> variableList = new List<Variable>();
            String nextOid = tableOid;
            while (nextOid.StartsWith(tableOid))
            {
                getBulkMessage.Variables.Clear();
                Variable variable = new Variable(nextOid);
                getBulkMessage.Variables.Add(variable);
                getBulkMessage.Repetitions = tableRepetitions;
                ResponseMessage response = CommitMessages(getBulkMessage, ipAddress, ref errorCode);
                if (errorCode != (Int32)SNMPErrorCode.Success || response == null || response.Variables.Count == 0)
                {
                    break;
                }

                foreach (Variable var in response.Variables)
                {
                    if (var.Value is Dart.Snmp.SimpleType.EndOfMibView || !var.Id.StartsWith(tableOid))
                    {
                        nextOid = String.Empty;
                        break;
                    }
                    // Variables are collected first and mapped only after the walk ends, so a
                    // failed batch still leaves the earlier ones to be written into the table.
                    variableList.Add(var);
                    nextOid = var.Id;
                }
            }

            String snmpName;
            String tableInstance;
            String tableColumn;
            String rowIndex;
            DataRow dataRow;
            Type columnType;
            foreach (Variable variable in variableList)
            {
                snmpName = String.Empty;
                tableInstance = String.Empty;
                // The first key in the dictionary's enumeration that is a prefix of the Id wins;
                // variables matching no key are skipped.
                foreach (String tempOid in oids.Keys)
                {
                    if (variable.Id.StartsWith(tempOid))
                    {
                        snmpName = oids[tempOid];
                        tableInstance = tempOid;
                        break;
                    }
                }

                if (!String.IsNullOrEmpty(snmpName))
                {
                    // The row key is whatever follows the matched column OID: key
                    // "1.3.6.1.2.1.2.2.1.2" and Id "1.3.6.1.2.1.2.2.1.2.7" give ".7", leading dot
                    // included unless the key ends with a dot.
                    Int32 columnSize = variable.Id.Length - tableInstance.Length;
                    String hex = variable.Id.Substring(tableInstance.Length, columnSize);
                    // Rows.Find looks up by primary key and throws MissingPrimaryKeyException when
                    // the table has none; the found row is shared by all columns of the same
                    // index.
                    dataRow = table.Rows.Find(hex);
                    if (dataRow == null)
                    {
                        dataRow = table.NewRow();
                        dataRow["Rowindex"] = hex;
                        dataRow.EndEdit();
                        table.Rows.Add(dataRow);
                    }

                    // Only String, Int32, UInt32 and Boolean columns are filled; a column of any
                    // other type keeps its previous or default value.
                    columnType = table.Columns[snmpName].DataType;
                    if (columnType == typeof(String))
                    {
                        dataRow[snmpName] = ConvertSnmpValue<String>(snmpTypes[snmpName], variable.Value, ref errorCode);
                    }
                    else if (columnType == typeof(Int32))
                    {
                        dataRow[snmpName] = ConvertSnmpValue<Int32>(snmpTypes[snmpName], variable.Value, ref errorCode);
                    }
                    else if (columnType == typeof(UInt32))
                    {
                        dataRow[snmpName] = ConvertSnmpValue<UInt32>(snmpTypes[snmpName], variable.Value, ref errorCode);
                    }
                    else if (columnType == typeof(Boolean))
                    {
                        dataRow[snmpName] = ConvertSnmpValue<Boolean>(snmpTypes[snmpName], variable.Value, ref errorCode);
                    }
                    dataRow.EndEdit();
                }
            }
        }

        public IEnumerable<T> ReadColumnTableRows<T>(String ipAddress, String columnOid, Int32 snmpType, ref Int32 errorCode)
        {
            List<T> columnValues = new List<T>();
            // Trailing dots are trimmed from both variables, so "1.2.3." and "1.2.3" walk the same
            // column.
            String nextOid = columnOid = columnOid.TrimEnd('.');

            while (nextOid.StartsWith(columnOid))
            {
                getBulkMessage.Variables.Clear();
                Variable variable = new Variable(nextOid);
                getBulkMessage.Variables.Add(variable);
                getBulkMessage.Repetitions = tableRepetitions;
                ResponseMessage response = CommitMessages(getBulkMessage, ipAddress, ref errorCode);
                if (errorCode != (Int32)SNMPErrorCode.Success || response == null || response.Variables.Count == 0)
                {
                    break;
                }

                foreach (Variable var in response.Variables)
                {
                    if (var.Value is Dart.Snmp.SimpleType.EndOfMibView || !var.Id.StartsWith(columnOid))
                    {
                        nextOid = String.Empty;
                        break;
                    }
                    // Values are added in the order the agent returns them, one per row of the
                    // column, without their indexes.
                    columnValues.Add(ConvertSnmpValue<T>(snmpType, var.Value, ref errorCode));
                    nextOid = var.Id;
                }
            }

            return columnValues;
        }

        /// <summary>
        /// Id compared against the first variable of a trap to recognise the two-variable form
        /// handled by the first branch below.
        /// </summary>
        private static readonly string OID_xtranEvmOidChangedObject = "1.3.6.1.4.1.31850.6.1.4.2.1.1.0";
        private void TrapReceived(Manager manager, MessageBase message, Object state)
        {
            // Only version 1 and version 2 traps and informs are reported; anything else is logged
            // as unknown.
            if (message is Trap1Message || message is InformMessage || message is Trap2Message)
            {
                String contextName = "";
                Trap2Message trap2Message = message as Trap2Message;
                // Only a version 2 trap with a non-empty context supplies a name; version 1 traps
                // and informs report an empty context.
                if (trap2Message != null && trap2Message.Security.ContextName.Length != 0)
                {
                    contextName = Encoding.UTF8.GetString(trap2Message.Security.ContextName);
                }

                // Two-variable form: one callback whose id argument is the first variable's value
                // as text and whose value is the second variable's value.
                if (message.Variables.Count == 2 &&
                     message.Variables[0].Id == OID_xtranEvmOidChangedObject)
                {
                    if (loggingEnabled)
                    {
                        Logging.Write(KnownTracer.SNMP, TracingLevel.Debug,
                            "Received trap ({0}:{1}) from {2} Context {3}",
                            message.Variables[0].Value, message.Variables[1].Value, message.Origin.Address.ToString(), contextName);
                    }

                    if (trapReceivedCallback != null)
                    {
                        trapReceivedCallback(message.Origin, contextName,
                            message.Variables[0].Value.ToString(), message.Variables[1].Value);
                    }
                }
                else
                {
                    // Otherwise there is one callback per variable, each with its own Id, so a
                    // version 2 trap also reports the standard sysUpTime.0 and snmpTrapOID.0
                    // entries.
                    foreach (Variable var in message.Variables)
                    {
                        if (loggingEnabled)
                        {
                            Logging.Write(KnownTracer.SNMP, TracingLevel.Debug,
                                "Received trap ({0}:{1}) from {2} Context {3}",
                                var.Id, var.Value, message.Origin.Address.ToString(), contextName);
                        }

                        if (trapReceivedCallback != null)
                        {
                            trapReceivedCallback(message.Origin, contextName, var.Id, var.Value);
                        }
                    }
                }
            }
            else if (loggingEnabled)
            {
                Logging.Write(KnownTracer.SNMP, TracingLevel.Error, "Received unknown message : {0} from {1}",
                    message.GetType().ToString(), message.Origin.Address.ToString());
            }
        }

        #endregion

        #region Private Function
        /// <summary>
        /// Sends the message and resends until a valid reply, the attempt limit or StopPolling. It
        /// returns the last response, which may be null or carry an error status, while errorCode
        /// holds the result of the final attempt.
        /// </summary>
        private ResponseMessage CommitMessages(RequestMessage message, String ipAddress, ref Int32 errorCode)
        {
            ResponseMessage response = null;
            Boolean tryAgain;
            Int32 retries = 0;
            Int32 timeout = 0;
            Int32 numOfRetries = 0;
            // A reference comparison: only setMessage uses the write timeout and retries, while
            // get and get-bulk requests use the read settings.
            if (message == setMessage)
            {
                timeout = snmpWriteTimeout;
                numOfRetries = numberOfWriteRetries;
            }
            else
            {
                timeout = snmpReadTimeout;
                numOfRetries = numberOfReadRetries;
            }
            do
            {
                Stopwatch stopWatch = new Stopwatch();
                tryAgain = true;
                // errorCode is reset at the start of every attempt, so the caller sees only the
                // final attempt's outcome.
                errorCode = (Int32)SNMPErrorCode.Success;

                if (retries > 0)
                {
                    if (!DisableRetryCounter)
                    {
                        RetryCounter++;
                    }
                    if (loggingEnabled)
                    {
                        String variables = message.Variables.ToCommaSeparatedString();
                        Logging.Write(KnownTracer.SNMP, TracingLevel.Warning,
                            "Retry {0} on IP={1} Context={2} Message={3} Variables={4}", retries, ipAddress, contextName, message.GetType().ToString(), variables);
                    }
                }
                // Incremented before sending, so after the attempt retries equals the number of
                // attempts made, which the loop condition compares with numOfRetries.
                retries++;

                try
                {
                    stopWatch = Stopwatch.StartNew();
                    snmpSocket.SendTimeout = timeout;
                    snmpSocket.ReceiveTimeout = timeout;
                    if (fakeNode)
                    {
                        // With no packet sent, the new ReportMessage's status decides the switch;
                        // NoError ends the loop with no further checks.
                        response = new ReportMessage();
                    }
                    else
                    {
                        response = snmpSocket.GetResponse(message, ipAddress, NODE_SNMP_PORT);
                    }
                    stopWatch.Stop();

                    switch (response.ErrorStatus)
                    {
                        case ErrorStatus.NoError:
                            if (fakeNode)
                            {
                                tryAgain = false;
                            }
                            else if (response.Security.ReportFlag == Dart.Snmp.ReportType.None)
                            {
                                // Checks that the reply's variables match the request; a mismatch
                                // sets invalidResponseReceived.
                                if (IsValidResponse(response, message, ref errorCode))
                                {
                                    tryAgain = false;
                                }
                                else
                                {
                                    // Written even with logging disabled; tryAgain stays true, so
                                    // the next attempt goes out on the recreated socket.
                                    Logging.Write(KnownTracer.SNMP, TracingLevel.Error, "InvalidResponse, new SNMPManager created");
                                    // Create a new manager and socket to possibly resolve routing issues.
                                    CreateManagerAndSlave();
                                }
                            }
                            else
                            {
                                // A non-None report flag is a security-level failure; tryAgain
                                // stays true, so the request is resent until the attempts run out.
                                errorCode = (Int32)SNMPErrorCode.snmpSecurityException;

                                if (loggingEnabled)
                                {
                                    Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                        "Security error on IP={0} Context={1} : {2}", ipAddress, contextName, response.Security.ReportFlag.ToString());
                                }
                            }
                            break;

                        case ErrorStatus.GenErr:
                        case ErrorStatus.AuthorizationError:
                            // These error can occur in the agent when we are not allowed to write a certain value,
                            // And they are mapped to specific error codes in the driver.
                            errorCode = (Int32)SNMPErrorCode.authorizationException;

                            if (loggingEnabled)
                            {
                                String variables = message.Variables.ToCommaSeparatedString();
                                Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                    "Error on IP={0} Context={1} Message={2} Variables={3}", ipAddress, contextName, message.GetType().ToString(), variables);
                                Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                    "Dart GetResponse failed with code {0}.", response.ErrorStatus.ToString());
                            }
                            break;

                        default:
                            // Any other error status becomes dartErrorCode and is also resent.
                            errorCode = (Int32)SNMPErrorCode.dartErrorCode;

                            if (loggingEnabled)
                            {
                                String variables = message.Variables.ToCommaSeparatedString();
                                Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                    "Error on IP={0} Context={1} Message={2} Variables={3}", ipAddress, contextName, message.GetType().ToString(), variables);
                                Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                                    "Dart GetResponse failed with code {0}.", response.ErrorStatus.ToString());
                            }
                            break;
                    }
                }
                catch (Exception err)
                {
                    // Any exception from sending or receiving lands here. response is not reset
                    // per attempt, so a throwing final attempt returns the previous attempt's
                    // reply, or null on the first.
                    stopWatch.Stop();
                    errorCode = (Int32)SNMPErrorCode.authorizationException;
                    if (loggingEnabled)
                    {
                        String variables = message.Variables.ToCommaSeparatedString();

                        Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                            "Error on IP={0} Context={1} Message={2} Variables={3}", ipAddress, contextName, message.GetType().ToString(), variables);

                        Logging.Write(KnownTracer.SNMP, TracingLevel.Debug,
                            "Dart GetResponse threw exception {0}", err.ToString());
                    }
                }

                // For an attempt that threw, this is the time until the exception, since the
                // stopwatch was stopped in the catch.
                Int32 responseTime = (Int32)stopWatch.ElapsedMilliseconds;

                if (tryAgain && !StopPolling)
                {
                    // Worked example: timeout 1000 and a failure after 300 ms sleeps 700 ms, so
                    // each attempt spans the full timeout; no sleep after the last allowed
                    // attempt.
                    if (retries < numOfRetries && responseTime < timeout)
                    {
                        Thread.Sleep(timeout - Math.Max(0, responseTime));
                    }
                }
                else
                {
                    // Pacing after the final attempt: with an interval of 50 and a 20 ms reply it
                    // sleeps 30 ms; skipped when StopPolling is set.
                    if (responseTime < snmpSendInterval && !StopPolling)
                    {
                        Thread.Sleep(snmpSendInterval - Math.Max(0, responseTime));
                    }
                }

            } while (tryAgain && retries < numOfRetries && !StopPolling);

            // Throws even when the last attempt succeeded, so callers see ThreadStopException
            // instead of a result whenever polling was stopped.
            if (StopPolling)
            {
                throw new ThreadStopException();
            }

            return response;
        }

        private Boolean IsValidResponse(ResponseMessage response, RequestMessage request, ref Int32 errorCode)
        {
            GetMessage getRequest = request as GetMessage;
            // Any request needs at least one returned variable; get requests also need the same
            // count and the same Ids in order, while set and get-bulk replies are checked only for
            // being non-empty.
            Boolean isValid = (response != null && response.Variables.Count > 0);
            if (isValid && getRequest != null && getRequest.Variables != null && getRequest.Variables.Count > 0
                && response.Variables != null && response.Variables.Count > 0)
            {
                if (response.Variables.Count != getRequest.Variables.Count)
                {
                    if (loggingEnabled)
                    {
                        Logging.Write(KnownTracer.SNMP, TracingLevel.Error, "Invalid response received from {0} Context {1} : response count ({2}) != request count ({3})",
                            response.Origin.Address.ToString(), contextName, response.Variables.Count, getRequest.Variables.Count);
                    }
                    isValid = false;
                }

                // Ids are compared position by position, stopping at the first mismatch.
                for (Int32 i = 0; i < response.Variables.Count; i++)
                {
                    if (response.Variables[i].Id != request.Variables[i].Id)
                    {
                        if (loggingEnabled)
                        {
                            Logging.Write(KnownTracer.SNMP, TracingLevel.Error, "Invalid response received from {0} Context {1} : response id ({2}) != request id ({3})",
                                response.Origin.Address.ToString(), contextName, response.Variables[i].Id, request.Variables[i].Id);
                        }
                        isValid = false;
                        break;
                    }
                }
            }
            if (!isValid)
            {
                // The code is set only on failure, leaving the caller's Success from the start of
                // the attempt untouched otherwise.
                errorCode = (Int32)SNMPErrorCode.invalidResponseReceived;
            }
            return isValid;
        }
        #endregion
    }
}
