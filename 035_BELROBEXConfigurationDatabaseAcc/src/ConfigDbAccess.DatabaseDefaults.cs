/*
 * Seeds a fresh configuration database with its baseline rows and offers a few component-type
 * operations. InsertDatabaseDefaults first calls InsertComponents, which creates the master boot
 * daemon, the daemon, the component types and the components. Only then does it write settings,
 * because each per-component settings block finds its owner through FindFirstComponentId and is
 * skipped when no component of that type exists. Every seed insert is raw SQL of the form INSERT
 * ... SELECT ... FROM DUAL WHERE NOT EXISTS, so a rerun leaves existing rows alone, and no
 * transaction wraps them, so rows written before a failure stay. Failures are not thrown but
 * appended to the caller's MethodResult and logged, while the component-type methods at the end
 * work through a data context obtained per contextId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Devart.Data.MySql;
using System.Data;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {

        #region Database creation
        /// <summary>
        /// Writes the default settings rows. General ones are stored under component id 1, then one
        /// block per component type (NC, NM, FTP, IM, ALARM, LOG) is stored under that type's first
        /// component id. An error from InsertComponents or from any statement here ends the method
        /// with the error recorded in result, and nothing already inserted is rolled back.
        /// </summary>
        public void InsertDatabaseDefaults(string connectionString, ref MethodResult result)
        {
            try
            {
                // This connection carries every setting insert; InsertComponents and
                // FindFirstComponentId each open their own connection from the same connection
                // string, so they run alongside this one.
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();

                    // The single command object is reused: InsertSetting overwrites its
                    // CommandText for every row, while parameters added to it stay attached across
                    // those calls until they are removed.
                    MySqlCommand sqlCmd = new MySqlCommand();
                    sqlCmd.Connection = conn;

                    // Components must exist before settings: the per-type blocks below resolve
                    // their Comp_Id from Belrobex_Components, and the general settings use the
                    // literal id 1, which InsertComponents gives to the EM component.
                    InsertComponents(connectionString, ref result);
                    // Success reflects every error held in result, including any recorded before
                    // this call, so an already failed result also stops here before any setting is
                    // written; the using block still disposes the connection on this early return.
                    if (!result.Success)
                    {
                        return;
                    }

                    // general settings
                    InsertSetting(sqlCmd, StubSNMP, "FALSE");
                    // These calls omit componentId, so each row is stored under component id 1,
                    // the EM component created with that fixed id in InsertComponents.
                    InsertSetting(sqlCmd, StubDDMib, "FALSE");
                    InsertSetting(sqlCmd, AutoReconnect, "TRUE");
                    InsertSetting(sqlCmd, EMLockTimeout, "1740000");
                    InsertSetting(sqlCmd, L3VirtualPortMax, "10");
                    InsertSetting(sqlCmd, SNMPSocketTimeout, "10000");
                    InsertSetting(sqlCmd, NumberOfSendRetries, "5");
                    InsertSetting(sqlCmd, SNMPSendInterval, "10");
                    InsertSetting(sqlCmd, ConsistencyPoll, "100");
                    InsertSetting(sqlCmd, PingInterval, "1000");
                    InsertSetting(sqlCmd, CycleInterval, "5000");
                    InsertSetting(sqlCmd, GenericDeviceTrapReceiveDelayBeforeAction, "5000");
                    InsertSetting(sqlCmd, System_OID, "1.3.6.1.4.1.2076");
                    InsertSetting(sqlCmd, DDmib_OID, "1.3.6.1.4.1.31850.1.1.1");
                    InsertSetting(sqlCmd, Holding_OID, "1.3.6.1.4.1.29601");
                    InsertSetting(sqlCmd, RebootDelay, "10");
                    InsertSetting(sqlCmd, OPSCommandHandlerTimeout, "120000");
                    InsertSetting(sqlCmd, LoadAllPropertiesToNetwork, "FALSE");
                    InsertSetting(sqlCmd, MaxNumberOfPollerThreads, "8");
                    InsertSetting(sqlCmd, PollerThreadsRearrangeThreshold, "5000");
                    InsertSetting(sqlCmd, MaxNumberOfRetryPollerThreads, "32");
                    InsertSetting(sqlCmd, PollerThreadsRearrangeRetryThreshold, "1");
                    sqlCmd.ExecuteNonQuery();

                    // local MBD

                    InsertSetting(sqlCmd, ServerPingInterval, "1000");
                    // Like the general settings, these pass no component argument and are
                    // therefore stored under component id 1.
                    InsertSetting(sqlCmd, ServerPingIntervalMultiplier, "60");
                    InsertSetting(sqlCmd, MaxBootDaemonFails, "5");

                    // NC settings
                    int? compId = FindFirstComponentId(connectionString, "NC");
                    // A null id means that no NC component exists or that the lookup failed; the
                    // whole NC block is then skipped without adding any error to result.
                    if (compId != null)
                    {
                        // The settings below pass the text @CompId as componentId, which
                        // InsertSetting places unquoted into the SQL, so it becomes a reference to
                        // this parameter and each row gets the NC component's id, for example 2
                        // after a fresh InsertComponents.
                        MySqlParameter compIdSqlParam = new MySqlParameter("@CompId", compId);
                        sqlCmd.Parameters.Add(compIdSqlParam);

                        InsertSetting(sqlCmd, NCLockTimeout, "30000", "@CompId");
                        InsertSetting(sqlCmd, NCAlwaysTraceDDMib, "FALSE", "@CompId");
                        InsertSetting(sqlCmd, MplsLabelRangeMin, "200001", "@CompId");
                        InsertSetting(sqlCmd, MplsLabelRangeMax, "300000", "@CompId");
                        InsertSetting(sqlCmd, NCBfdSessionInterval, "10000", "@CompId");
                        InsertSetting(sqlCmd, "UseBfdOffload", "TRUE", "@CompId");
                        InsertSetting(sqlCmd, LoadExpMapIdToPriorityMap, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, LoadAcPolicing, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, LoadWanPolicing, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, LoadWanShaping, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, Use28PortMapping, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, StartPseudowireFrom1, "FALSE", "@CompId");
                        InsertSetting(sqlCmd, MaxServicePriority, "5", "@CompId");
                        InsertSetting(sqlCmd, ServiceVlanIndexMin, "3700", "@CompId");
                        InsertSetting(sqlCmd, ServiceVlanIndexMax, "3799", "@CompId");
                        InsertSetting(sqlCmd, CrmiMin, "25", "@CompId");
                        InsertSetting(sqlCmd, CrmiMax, "10000", "@CompId");
                        InsertSetting(sqlCmd, MaxMRPInstancesPerNode, "8", "@CompId");
                        InsertSetting(sqlCmd, MaxRGERPInstancesPerNode, "16", "@CompId");
                        InsertSetting(sqlCmd, MaxWanLinksPerNode, "15", "@CompId");
                        InsertSetting(sqlCmd, CacheTimeoutSeconds, "300", "@CompId");
                        InsertSetting(sqlCmd, DefaultETreeRootVlanId, "3800", "@CompId");
                        InsertSetting(sqlCmd, DefaultETreeLeafVlanId, "3801", "@CompId");
                        InsertSetting(sqlCmd, MaxNodesRing, "16", "@CompId");
                        InsertSetting(sqlCmd, MaxNumSubringsPerLogicalRing, "5", "@CompId");
                        InsertSetting(sqlCmd, SubringMaxLevelsDeep, "4", "@CompId");
                        InsertSetting(sqlCmd, ErpsRingConfigPeriodicTime, "1000", "@CompId");
                        InsertSetting(sqlCmd, MstpMaxInstancesPerL3Card, "65", "@CompId");
                        InsertSetting(sqlCmd, MstpMaxInstancesPerL2Card, "17", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberVRRPInstancesPerL3Card, "128", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberVRRPInstancesPerVRF, "64", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberVRFsPerL3Card, "125", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberVRFInterfacesPerL3Card, "256", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberStaticRoutingRulesPerVRF, "100", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberOfSimultaneousPortMirroringSessions, "4", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberOSPFAreasPerL3Card, "64", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberOSPFInterfacesPerVRF, "32", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberServicesPerL3Card, "1000", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberServicesPerNode, "64", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberServicesPerConnection, "32", "@CompId");
                        InsertSetting(sqlCmd, TimeoutBetweenMstpLoads, "1500", "@CompId");
                        InsertSetting(sqlCmd, IgmpSnoopingMaxNumberOfProtocols, "10", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberIGMPInstancesPerL3Card, "64", "@CompId");
                        InsertSetting(sqlCmd, MaxMacAclRulesPerL3Card, "128", "@CompId");
                        InsertSetting(sqlCmd, MaxIPAclRulesPerL3Card, "128", "@CompId");
                        InsertSetting(sqlCmd, MinBfdIntervalsForHqosPrio, "0=30;1=50;2=100;3=150;4=200;5=300;6=500", "@CompId");
                        InsertSetting(sqlCmd, AllowRingProtectionServiceWithMoreThanTwoPorts, "FALSE", "@CompId");
                        InsertSetting(sqlCmd, MinVrfId9L3AL, "1", "@CompId");

                        // Removing the parameter before leaving the block lets the next block add
                        // a fresh @CompId, carrying a different component id, to the same command.
                        sqlCmd.Parameters.Remove(compIdSqlParam);
                    }

                    // NM settings
                    compId = FindFirstComponentId(connectionString, "NM");
                    // Each following block repeats the NC pattern: look up the type's first
                    // component, add @CompId, insert the settings, then remove the parameter.
                    if (compId != null)
                    {
                        MySqlParameter compIdParam = new MySqlParameter("@CompId", compId);
                        sqlCmd.Parameters.Add(compIdParam);

                        InsertSetting(sqlCmd, MaxMeasurementsPerNode, "5", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberGroups, "100", "@CompId");
                        InsertSetting(sqlCmd, MaxNumberGroupDescendants, "100", "@CompId");
                        InsertSetting(sqlCmd, MaxGroupDepth, "10", "@CompId");

                        sqlCmd.Parameters.Remove(compIdParam);
                    }

                    // FTP Settings
                    compId = FindFirstComponentId(connectionString, "FTP");
                    if (compId != null)
                    {
                        MySqlParameter compIdParam = new MySqlParameter("@CompId", compId);
                        sqlCmd.Parameters.Add(compIdParam);

                        InsertSetting(sqlCmd, FtpUsername, "ftp", "@CompId");
                        InsertSetting(sqlCmd, FtpPassword, "ftp", "@CompId");
                        // The verbatim string keeps two backslash characters in the SQL text;
                        // under MySQL's default backslash escaping in string literals, the stored
                        // path holds one.
                        InsertSetting(sqlCmd, FtpRootDirectory, @"C:\\FtpRoot", "@CompId");
                        InsertSetting(sqlCmd, FtpPortFtp, "21", "@CompId");
                        InsertSetting(sqlCmd, FtpPortSftp, "22", "@CompId");
                        // Convert.ToString turns the integers into their decimal text, so the
                        // stored strings are the same as writing "375000" and "5" directly.
                        InsertSetting(sqlCmd, FtpMaxTransferRate, Convert.ToString(375000), "@CompId");
                        InsertSetting(sqlCmd, FtpMaxConcurrentDownloads, Convert.ToString(5), "@CompId");

                        sqlCmd.Parameters.Remove(compIdParam);
                    }

                    // IM Settings
                    compId = FindFirstComponentId(connectionString, "IM");
                    if (compId != null)
                    {
                        MySqlParameter compIdParam = new MySqlParameter("@CompId", compId);
                        sqlCmd.Parameters.Add(compIdParam);

                        InsertSetting(sqlCmd, IMLockTimeout, "1740000", "@CompId");
                        InsertSetting(sqlCmd, IMSNMPSocketTimeout, "5000", "@CompId");
                        InsertSetting(sqlCmd, IMNodeTablePollInterval, "30000", "@CompId");
                        InsertSetting(sqlCmd, IMNumberOfSendRetries, "2", "@CompId");
                        InsertSetting(sqlCmd, IMSNMPSendInterval, "5", "@CompId");
                        InsertSetting(sqlCmd, EntryPointPollInterval, "60000", "@CompId");
                        InsertSetting(sqlCmd, IMPingInterval, "10000", "@CompId");
                        InsertSetting(sqlCmd, IMVersionUpdateInterval, "60000", "@CompId");
                        InsertSetting(sqlCmd, IMUpgradeProgressInterval, "50", "@CompId");
                        InsertSetting(sqlCmd, DcnReconfigurationTimeout, "60000", "@CompId");
                        InsertSetting(sqlCmd, FtpDirectoryFirmwareImages, "Firmware", "@CompId");
                        InsertSetting(sqlCmd, CommitNodeDelay, "500", "@CompId");
                        InsertSetting(sqlCmd, CommitDefaultDelay, "20000", "@CompId");
                        InsertSetting(sqlCmd, OPSCommandHandlerTimeout, "120000", "@CompId");
                        InsertSetting(sqlCmd, NodeDisappearedTimeout, "10000", "@CompId");

                        sqlCmd.Parameters.Remove(compIdParam);
                    }

                    // AM Settings
                    compId = FindFirstComponentId(connectionString, "ALARM");
                    // The alarm and log blocks look up their owners by the short names ALARM and
                    // LOG, matching the types InsertComponents creates with component ids 4 and 3.
                    if (compId != null)
                    {
                        MySqlParameter compIdParam = new MySqlParameter("@CompId", compId);
                        sqlCmd.Parameters.Add(compIdParam);

                        InsertSetting(sqlCmd, AutoAcknowledge, "FALSE", "@CompId");
                        InsertSetting(sqlCmd, WriteAlarmLog, "TRUE", "@CompId");

                        InsertSetting(sqlCmd, NoAlarmTimeout, "3600000", "@CompId");
                        InsertSetting(sqlCmd, CheckNoAlarmTimeout, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, AMLockTimeout, "540000", "@CompId");
                        InsertSetting(sqlCmd, CheckSysLog, "FALSE", "@CompId");
                        InsertSetting(sqlCmd, ShowSysLog, "TRUE", "@CompId");

                        sqlCmd.Parameters.Remove(compIdParam);
                    }

                    // LM Settings
                    compId = FindFirstComponentId(connectionString, "LOG");
                    if (compId != null)
                    {
                        MySqlParameter compIdParam = new MySqlParameter("@CompId", compId);
                        sqlCmd.Parameters.Add(compIdParam);

                        InsertSetting(sqlCmd, WriteEventLog, "TRUE", "@CompId");
                        InsertSetting(sqlCmd, LogLockTimeout, "30000", "@CompId");
                        InsertSetting(sqlCmd, CacheDecreaseStep, "100", "@CompId");
                        InsertSetting(sqlCmd, CacheSize, "5000", "@CompId");

                        sqlCmd.Parameters.Remove(compIdParam);
                    }

                    // Explicit teardown after the last block: ClearPool drops the pooled
                    // connections for this connection string, so a later open starts a new
                    // physical connection, and the enclosing using disposes the connection again
                    // on exit.
                    sqlCmd.Dispose();
                    conn.Close();
                    MySqlConnection.ClearPool(conn);
                    conn.Dispose();
                }
            }
            catch (Exception e)
            {
                // Any exception, from opening the connection to the last insert, is recorded under
                // generalExceptionInMethod with this method's name and the message, then logged;
                // the caller sees it only through result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertDatabaseDefaults", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Error creating database: InsertDatabaseDefaults {0}", e.Message);
            }
        }

        /// <summary>
        /// Creates the hosting rows the settings depend on. These are one master boot daemon and
        /// one daemon for a fixed local host name, seven component types that each get one
        /// component bound to that daemon, and six further types that get no component. Each insert
        /// checks for an existing row first, so a second run only reads the ids back. The method is
        /// static and uses its own connection, so it can be called without an instance.
        /// </summary>
        public static void InsertComponents(string connectionString, ref MethodResult result)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    MySqlCommand sqlCmd = new MySqlCommand() { Connection = conn };

                    // Every host row here uses this single name, which is also the lookup key for
                    // reading back the daemon ids.
                    String IpAddress = "localhost";

                    //setup a MasterBootDaemon
                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Masterbootdaemons (MasterBootDaemon_LanIpAddress, MasterBootDaemon_DcnIpAddress, MasterBootDaemon_NodeIpAddress, " +
                    "MasterBootDaemon_BackupDcnIpAddress, MasterBootDaemon_BackupNodeIpAddress, MasterBootDaemon_Running) " +
                    "SELECT  '{0}', '{0}', '{0}', NULL, NULL, 0 FROM    DUAL " +
                    "WHERE   NOT EXISTS (SELECT 1 FROM Belrobex_Masterbootdaemons WHERE MasterBootDaemon_LanIpAddress = '{0}')",
                    IpAddress);
                    // The existence check uses the LAN address column, so an existing master boot
                    // daemon for this host is reused rather than duplicated.
                    sqlCmd.ExecuteNonQuery();

                    //Fetch MasterBootDaemon Id
                    sqlCmd.CommandText = string.Format("SELECT MasterBootDaemon_Id from Belrobex_Masterbootdaemons WHERE MasterBootDaemon_LanIpAddress = '{0}'", IpAddress);
                    // The id is read back by address because the insert may have done nothing; the
                    // cast throws if no row is returned or the value is not an int, and the catch
                    // records that as a failure.
                    int DaemonId = (int)sqlCmd.ExecuteScalar();
                    //setup daemon
                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Daemons (Daemon_IP_Address, Daemon_Priority, Daemon_IsGhost, lnk_Belrobex_MasterBootDaemon) " +
                    "SELECT  '{0}', 1, 0, '{1}' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Daemons WHERE Daemon_IP_Address = '{0}')",
                    IpAddress, DaemonId);
                    sqlCmd.ExecuteNonQuery();

                    //Fetch Daemon Id
                    sqlCmd.CommandText = string.Format("SELECT Daemon_Id from Belrobex_Daemons WHERE Daemon_IP_Address = '{0}'", IpAddress);
                    // DaemonId is reused: it held the master boot daemon id for the insert above
                    // and now holds the daemon's own id, which the components link to.
                    DaemonId = (int)sqlCmd.ExecuteScalar();

                    // Component ids 1 to 7 are fixed here, and the settings code relies on EM
                    // being 1 for its default component id. All seven share port 6001 and pass
                    // criticalProcess true, and only NC is passed canBeRevived false.
                    InsertComponent(sqlCmd, 1, "EM", "Element Manager", "TXCare-EM.exe", @"BELROBEX.IWCFElementManager", "EM1", DaemonId, 6001, "WCFElementManagerClientConfig", true, true, "");
                    InsertComponent(sqlCmd, 2, "NC", "Network Configurator", "TXCare-NC.exe", @"BELROBEX.IWCFNetworkConfigurator", "NC", DaemonId, 6001, "WCFNetworkConfiguratorClientConfig", false, true, "");
                    InsertComponent(sqlCmd, 3, "LOG", "Log Server", "TXCare-LogServer.exe", @"BELROBEX.IWCFLogServer", "LOG", DaemonId, 6001, "WCFLogServerClientConfig", true, true, "");
                    InsertComponent(sqlCmd, 4, "ALARM", "Alarm Server", "TXCare-LogServer.exe", @"BELROBEX.IWCFAlarmServer", "ALARM", DaemonId, 6001, "WCFAlarmServerClientConfig", true, true, "");
                    InsertComponent(sqlCmd, 5, "IM", "Inventory Manager", "TXCare-IM.exe", "BELROBEX.IWCFInventoryManager", "IM", DaemonId, 6001, "WCFInventoryManagerClientConfig", true, true, "");
                    InsertComponent(sqlCmd, 6, "FTP", "(S)FTP Server", "TXCare-FTP.exe", @"BELROBEX.IWCFFtpServer", "FTP", DaemonId, 6001, "WCFFtpServerClientConfig", true, true, "");
                    InsertComponent(sqlCmd, 7, "NM", "Network Monitor", "TXCare-NM.exe", @"BELROBEX.IWCFNetworkMonitor", "NM1", DaemonId, 6001, "WCFNetworkMonitorClientConfig", true, true, "");

                    // These six types follow the same insert-if-absent pattern as
                    // InsertComponent's first step but are registered as types only; no component
                    // row is created for them here.
                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Component_Types SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL " +
                    "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                    "EMP", "Element Manager Proxy", "TXCare-OP.exe", @"BELROBEX.IWCFElementManager");
                    sqlCmd.ExecuteNonQuery();

                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Component_Types SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL " +
                    "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                    "NMP", "Network Monitor Proxy", "TXCare-OP.exe", @"BELROBEX.IWCFNetworkMonitor");
                    sqlCmd.ExecuteNonQuery();

                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Component_Types SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL " +
                    "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                    "OMS", "OMS Kernel", "OKernel.exe", @"BELROBEX.IWCFOms");
                    sqlCmd.ExecuteNonQuery();

                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Component_Types SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL " +
                    "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                    "SN", "SNMP NorthBound", "TXCARE-SN.exe", @"BELROBEX.IWCFSNMPNorthbound");
                    sqlCmd.ExecuteNonQuery();

                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Component_Types SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL " +
                    "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                    "CI", "CARIP", "TXCARE-CI.exe", @"BELROBEX.IWCFCARIP");
                    sqlCmd.ExecuteNonQuery();

                    sqlCmd.CommandText = string.Format(
                    "INSERT INTO Belrobex_Component_Types SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL " +
                    "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                    "REP", "Report Engine", "TXCare-ReportServer.exe", @"BELROBEX.IWCFReportServer");
                    sqlCmd.ExecuteNonQuery();

                    sqlCmd.Dispose();
                    conn.Close();
                    MySqlConnection.ClearPool(conn);
                    conn.Dispose();

                }
            }
            catch (Exception e)
            {
                // Errors are appended to result rather than thrown; InsertDatabaseDefaults checks
                // Success right after this call.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertComponents", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Error creating database: InsertComponents {0}", e.Message);
            }
        }

        private static void InsertSetting(MySqlCommand sqlCmd, String key, String value, String componentId = "1")
        {
            // The leading null fills the first column, and the values are positional, so they must
            // follow the table's column order of key, value and component.
            sqlCmd.CommandText = string.Format(
            "INSERT INTO Belrobex_Component_Settings SELECT  null, '{0}', '{1}', {2} FROM DUAL " +
            "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Settings WHERE Comp_Setting_Key = '{0}')",
            key, value, componentId);
            sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Ensures a component type with the given short name exists, reads its id back, then
        /// inserts a component row linked to that type and to daemonId unless a component named
        /// compName already exists. Types are de-duplicated by shortName and components by
        /// compName, so a second call with the same arguments changes nothing.
        /// </summary>
        private static void InsertComponent(
            MySqlCommand sqlCmd, int id, String shortName, string description, string filePath,
            string contract, string compName, int daemonId, int port, string clientConfig, bool canBeRevived, bool criticalProcess, String args)
        {
            sqlCmd.CommandText = string.Format("INSERT INTO Belrobex_Component_Types "
            + "SELECT  null, '{0}', '{1}', '{2}', '{3}' FROM DUAL "
            + "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Component_Types WHERE Component_ShortName = '{0}')",
                shortName, description, filePath, contract);
            sqlCmd.ExecuteNonQuery();

            sqlCmd.CommandText = string.Format("SELECT Component_Type_Id from Belrobex_Component_Types WHERE Component_ShortName = '{0}'", shortName);
            // The type id is read back rather than taken from the insert, because the insert is
            // skipped when the type already exists; the cast throws if the lookup yields no row.
            int iComp = (int)sqlCmd.ExecuteScalar();

            // Booleans are written as 1 or 0; for example, the NC call with canBeRevived false and
            // criticalProcess true yields Comp_CanBeReVived 0 and Comp_CriticalProcess 1. Text
            // values are quoted and numeric ones are not.
            sqlCmd.CommandText = string.Format(
            "INSERT INTO Belrobex_Components (Comp_Id, Comp_Name, Comp_WCF_Port, Comp_WCF_ClientEndPointName, Comp_CanBeReVived, "
            + "Comp_StartupArgs, Comp_CriticalProcess, Lnk_Belrobex_Comp_Types, Lnk_Belrobex_Daemons) "
            + "SELECT  {0}, '{1}', {2}, '{3}', {4}, '{5}', {6}, {7}, {8} FROM DUAL "
            + "WHERE NOT EXISTS (SELECT 1 FROM Belrobex_Components WHERE Comp_Name = '{1}')",
            id, compName, port, clientConfig, (canBeRevived) ? 1 : 0, args, (criticalProcess) ? 1 : 0, iComp, daemonId);
            sqlCmd.ExecuteNonQuery();

        }

        /// <summary>
        /// Gives the database a new identity value by writing a freshly generated GUID into
        /// Databaseinfo.DatabaseGuid; failures are recorded in result and logged rather than
        /// thrown.
        /// </summary>
        private void RegenerateDatabaseinfoGuid(string connectionString, ref MethodResult result)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    MySqlCommand sqlCmd = new MySqlCommand() { Connection = conn };

                    // Guid.ToString() yields the default hyphenated form of 32 hex digits in
                    // groups of 8-4-4-4-12.
                    string newGuidStr = Guid.NewGuid().ToString();
                    sqlCmd.CommandText = string.Format("IF EXISTS (select * from  Databaseinfo) UPDATE Databaseinfo SET DatabaseGuid = '{0}'", newGuidStr);
                    sqlCmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "RegenerateDatabaseinfoGuid", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Error creating database: RegenerateDatabaseinfoGuid {0}", e.Message);
            }
        }
        /// <summary>
        /// Returns the Comp_Id of one component whose type has the given short name. It returns
        /// null when none matches, when the value is not an Int32 or when any error occurs. It
        /// opens its own connection and never records errors, so a null cannot tell absence from
        /// failure.
        /// </summary>
        private int? FindFirstComponentId(string connectionString, string componentTypeShortName)
        {

            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    // The subquery resolves the short name to a type id; LIMIT 0,1 keeps at most
                    // one row, and with no ORDER BY the database decides which matching row comes
                    // first.
                    MySqlCommand sqlCmd = new MySqlCommand(@"SELECT Comp_Id FROM Belrobex_Components " +
                    @"WHERE Lnk_Belrobex_Comp_Types = ( SELECT Component_Type_Id " +
                    @"FROM Belrobex_Component_Types t WHERE t.Component_ShortName = @ShortName) LIMIT 0,1",
                    conn);

                    sqlCmd.Parameters.AddWithValue("@ShortName", componentTypeShortName);
                    Object compid = sqlCmd.ExecuteScalar();
                    // ExecuteScalar yields null when no row matches, and the type test turns a
                    // non-Int32 result into null instead of a cast error.
                    if (compid != null && compid is Int32)
                    {
                        int compIdInt = (Int32)compid;
                        return compIdInt;

                    }
                }
            }
            catch
            {
                // Any exception, for example a failed connection, is swallowed and reported as
                // null, so InsertDatabaseDefaults skips that component's settings without an error
                // in result.
                int? retval = null;
                return retval;
            }
            // Reached when no row matched or the value was not an Int32.
            int? retval2 = null;
            return retval2;
        }

        #endregion

        #region Component type functions
        /// <summary>
        /// Inserts an belrobex component type
        /// </summary>
        /// <param name="compt"></param>
        /// <param name="result"></param>
        public int InsertBelrobexComponentType(int contextId, Belrobex_Component_Type compt, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "InsertBelrobexComponentType");
            // The stopwatch only feeds the debug timing log on success; every return path stops
            // it.
            Stopwatch Stopwatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db;
                // GetDatabaseContext reports problems through result; a failed result, including
                // one that failed before this call, or a null context ends the method with -1
                // before anything is inserted.
                db = GetDatabaseContext(contextId, ref result);
                if (!result.Success || db == null)
                {
                    Stopwatch.Stop();
                    return -1;
                }

                db.Belrobex_Component_Types.InsertOnSubmit(compt);
                // SubmitChanges writes the pending insert; any exception here is caught below and
                // also yields -1.
                db.SubmitChanges();

                Stopwatch.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: InsertBelrobexComponentType: time in method: {0} ms", Stopwatch.ElapsedMilliseconds);

                // Returns the entity's Component_Type_Id as it stands after SubmitChanges; -1
                // marks every failure path, so callers must check for it or inspect result.
                return compt.Component_Type_Id;
            }
            catch (Exception e)
            {
                Stopwatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertBelrobexComponentType", e.Message));
                // The inner exception, when present, is appended in full to the logged message,
                // while result gets only the outer message.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertBelrobexComponentType : {0}", e.Message + " " + ((e.InnerException == null) ? "" : e.InnerException.ToString()));
            }
            // Reached only after the catch, so an exception also yields -1.
            return -1;
        }

        /// <summary>
        /// Get Belrobex_Component_Type for the compTypeId.
        /// </summary>
        /// <param name="compTypeId">Compont type ID</param>
        public Belrobex_Component_Type GetBelrobexComponentType(int contextId, int compTypeId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetBelrobexComponentType");
            Stopwatch Stopwatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db;
                db = GetDatabaseContext(contextId, ref result);
                // Same guard as in InsertBelrobexComponentType, with null as the failure value.
                if (!result.Success || db == null)
                {
                    Stopwatch.Stop();
                    return null;
                }
                // All rows with the id are materialised and the first one is returned; an empty
                // list is treated as not found.
                List<Belrobex_Component_Type> q = (from i in db.Belrobex_Component_Types where i.Component_Type_Id == compTypeId select i).ToList();
                if (q.Count != 0)
                {
                    Belrobex_Component_Type node = q[0];
                    Stopwatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: GetBelrobexComponentType: time in method: {0} ms", Stopwatch.ElapsedMilliseconds);
                    return node;
                }
                else
                {
                    Stopwatch.Stop();
                    // A missing type is recorded as componentTypeNotFound, distinct from
                    // generalExceptionInMethod, so callers can tell not-found from a failure even
                    // though both return null.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.componentTypeNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetBelrobexComponentType", "Requested componenttype not found");
                    return null;
                }
            }
            catch (Exception e)
            {
                Stopwatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetBelrobexComponentType", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetBelrobexComponentType : {0}", e.Message + " " + ((e.InnerException == null) ? "" : e.InnerException.ToString()));
            }

            // Reached only after the catch, so an exception also yields null.
            return null;
        }

        /// <summary>
        /// Deletes Belrobex_Component_Type with specified component type Id.
        /// </summary>
        /// <param name="compTypeId">Component Type Id</param>
        public void DeleteComponentType(int contextId, Int32 compTypeId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DeleteComponentType");
            Stopwatch Stopwatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db;
                db = GetDatabaseContext(contextId, ref result);
                // On a failed result or a null context, nothing is deleted and no further error is
                // added.
                if (!result.Success || db == null)
                {
                    Stopwatch.Stop();
                    return;
                }


                // Every row with the id is marked for deletion; if none matches, SubmitChanges has
                // nothing to write and the method ends without error.
                foreach (var compt in db.Belrobex_Component_Types.Where(compt => compt.Component_Type_Id == compTypeId))
                {
                    db.Belrobex_Component_Types.DeleteOnSubmit(compt);
                }

                // The deletions take effect only here; an exception from the database is recorded
                // in result by the catch below.
                db.SubmitChanges();
                Stopwatch.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteComponentType: time in method: {0} ms", Stopwatch.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                Stopwatch.Stop();
                // As in the other component-type methods, result gets the outer message while the
                // log line also carries the inner exception.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteComponentType", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteComponentType : {0}", e.Message + " " + ((e.InnerException == null) ? "" : e.InnerException.ToString()));
            }
        }
        #endregion

    }

}
