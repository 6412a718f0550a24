/*
 * Reads and writes configuration-database rows for component settings, which are keyed by
 * component id plus a key string, and for access-external-LAN records. Most methods get a
 * ConfigDatabaseDataContext from GetDatabaseContext using the caller's context id. They go on only
 * while the shared MethodResult still reports success, stage inserts, updates or deletes, and
 * commit them with a single SubmitChanges. GetBelrobexComponentSetting instead filters a table
 * copy from CacheManager, and ReadDatabaseSetting builds on it to turn the stored string into a
 * typed value with a fallback default. Exceptions do not escape: they are caught and logged, and
 * reported through the ref result, a -1 or null return, or the default value.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using BELROBEX.Common;
    using Devart.Data;
    using Devart.Data.Linq;
    using Devart.Data.Linq.Mapping;
    using Quavanex.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;


    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region Compiled Queries


























        #endregion
        #region SettingKeywords for GetSetting

        /// <summary>
        /// Setting key strings, each spelled exactly like its identifier.
        /// GetBelrobexComponentSetting compares Comp_Setting_Key with the ordinary case-sensitive
        /// string ==, so a key built from these constants must match the stored text character for
        /// character.
        /// </summary>
        public const string StubSNMP = "StubSNMP";
        public const string StubDDMib = "StubDDMib";
        public const string AutoReconnect = "AutoReconnect";
        public const string EMLockTimeout = "EMLockTimeout";
        public const string L3VirtualPortMax = "L3VirtualPortMax";
        public const string SNMPSocketTimeout = "SNMPSocketTimeout";
        public const string NumberOfSendRetries = "NumberOfSendRetries";
        public const string SNMPSendInterval = "SNMPSendInterval";
        public const string ConsistencyPoll = "ConsistencyPoll";
        public const string PingInterval = "PingInterval";
        public const string CycleInterval = "CycleInterval";
        public const string MaxNumberOfPollerThreads = "MaxNumberOfPollerThreads";
        public const string PollerThreadsRearrangeThreshold = "PollerThreadsRearrangeThreshold";
        public const string MaxNumberOfRetryPollerThreads = "MaxNumberOfRetryPollerThreads";
        public const string PollerThreadsRearrangeRetryThreshold = "PollerThreadsRearrangeRetryThreshold";
        public const string GenericDeviceTrapReceiveDelayBeforeAction = "GenericDeviceTrapReceiveDelayBeforeAction";
        public const string System_OID = "System_OID";
        public const string DDmib_OID = "DDmib_OID";
        public const string Holding_OID = "Holding_OID";
        public const string RebootDelay = "RebootDelay";
        public const string OPSCommandHandlerTimeout = "OPSCommandHandlerTimeout";
        public const string LoadAllPropertiesToNetwork = "LoadAllPropertiesToNetwork";
        public const string RoutedDcnEnabled = "RoutedDcnEnabled";
        public const string ServerPingInterval = "ServerPingInterval";
        public const string ServerPingIntervalMultiplier = "ServerPingIntervalMultiplier";
        public const string MaxBootDaemonFails = "MaxBootDaemonFails";
        public const string NCLockTimeout = "NCLockTimeout";
        public const string NCAlwaysTraceDDMib = "NCAlwaysTraceDDMib";
        public const string MplsLabelRangeMin = "MplsLabelRangeMin";
        public const string MplsLabelRangeMax = "MplsLabelRangeMax";
        public const string NCBfdSessionInterval = "NCBfdSessionInterval";
        public const string UseBfdOffload = "UseBfdOffload";
        public const string LoadExpMapIdToPriorityMap = "LoadExpMapIdToPriorityMap";
        /// <summary>
        /// Holds the same string as UseBfdOffload, so a lookup with either constant reaches the
        /// same setting row.
        /// </summary>
        public const string PropnameUseBfdOffload = "UseBfdOffload";
        public const string LoadAcPolicing = "LoadAcPolicing";
        public const string LoadWanPolicing = "LoadWanPolicing";
        public const string LoadWanShaping = "LoadWanShaping";
        public const string Use28PortMapping = "Use28PortMapping";
        public const string StartPseudowireFrom1 = "StartPseudowireFrom1";
        public const string MaxServicePriority = "MaxServicePriority";
        public const string ServiceVlanIndexMin = "ServiceVlanIndexMin";
        public const string ServiceVlanIndexMax = "ServiceVlanIndexMax";
        public const string CrmiMin = "CrmiMin";
        public const string CrmiMax = "CrmiMax";
        public const string MaxMRPInstancesPerNode = "MaxMRPInstancesPerNode";
        public const string MaxRGERPInstancesPerNode = "MaxRGERPInstancesPerNode";
        public const string MaxWanLinksPerNode = "MaxWanLinksPerNode";
        public const string CacheTimeoutSeconds = "CacheTimeoutSeconds";
        public const string DefaultETreeRootVlanId = "DefaultETreeRootVlanId";
        public const string DefaultETreeLeafVlanId = "DefaultETreeLeafVlanId";
        public const string MaxNodesRing = "MaxNodesRing";
        public const string MaxNumSubringsPerLogicalRing = "MaxNumSubringsPerLogicalRing";
        public const string SubringMaxLevelsDeep = "SubringMaxLevelsDeep";
        public const string ErpsRingConfigPeriodicTime = "ErpsRingConfigPeriodicTime";
        public const string MstpMaxInstancesPerL3Card = "MstpMaxInstancesPerL3Card";
        public const string MstpMaxInstancesPerL2Card = "MstpMaxInstancesPerL2Card";
        public const string MaxNumberVRRPInstancesPerL3Card = "MaxNumberVRRPInstancesPerL3Card";
        public const string MaxNumberVRRPInstancesPerVRF = "MaxNumberVRRPInstancesPerVRF";
        public const string MaxNumberVRFsPerL3Card = "MaxNumberVRFsPerL3Card";
        public const string MaxNumberVRFInterfacesPerL3Card = "MaxNumberVRFInterfacesPerL3Card";
        public const string MaxNumberStaticRoutingRulesPerVRF = "MaxNumberStaticRoutingRulesPerVRF";
        public const string MaxNumberOfSimultaneousPortMirroringSessions = "MaxNumberOfSimultaneousPortMirroringSessions";
        public const string MaxNumberOSPFAreasPerL3Card = "MaxNumberOSPFAreasPerL3Card";
        public const string MaxNumberOSPFInterfacesPerVRF = "MaxNumberOSPFInterfacesPerVRF";
        public const string MaxNumberServicesPerL3Card = "MaxNumberServicesPerL3Card";
        public const string MaxNumberServicesPerNode = "MaxNumberServicesPerNode";
        public const string MaxNumberServicesPerConnection = "MaxNumberServicesPerConnection";
        public const string TimeoutBetweenMstpLoads = "TimeoutBetweenMstpLoads";
        public const string IgmpSnoopingMaxNumberOfProtocols = "IgmpSnoopingMaxNumberOfProtocols";
        public const string MaxNumberIGMPInstancesPerL3Card = "MaxNumberIGMPInstancesPerL3Card";
        public const string MaxMacAclRulesPerL3Card = "MaxMacAclRulesPerL3Card";
        public const string MaxIPAclRulesPerL3Card = "MaxIPAclRulesPerL3Card";
        public const string MinBfdIntervalsForHqosPrio = "MinBfdIntervalsForHqosPrio";
        public const string AllowRingProtectionServiceWithMoreThanTwoPorts = "AllowRingProtectionServiceWithMoreThanTwoPorts";
        public const string MinVrfId9L3AL = "MinVrfId9L3AL";
        public const string MaxMeasurementsPerNode = "MaxMeasurementsPerNode";
        public const string MaxNumberGroups = "MaxNumberGroups";
        public const string MaxNumberGroupDescendants = "MaxNumberGroupDescendants";
        public const string MaxGroupDepth = "MaxGroupDepth";
        public const string FtpUsername = "FtpUsername";
        public const string FtpPassword = "FtpPassword";
        public const string FtpRootDirectory = "FtpRootDirectory";
        public const string FtpPortFtp = "FtpPortFtp";
        public const string FtpPortSftp = "FtpPortSftp";
        public const string FtpMaxTransferRate = "FtpMaxTransferRate";
        public const string FtpMaxConcurrentDownloads = "FtpMaxConcurrentDownloads";
        public const string IMLockTimeout = "IMLockTimeout";
        public const string IMSNMPSocketTimeout = "IMSNMPSocketTimeout";
        public const string IMNodeTablePollInterval = "IMNodeTablePollInterval";
        public const string IMNumberOfSendRetries = "IMNumberOfSendRetries";
        public const string IMSNMPSendInterval = "IMSNMPSendInterval";
        public const string EntryPointPollInterval = "EntryPointPollInterval";
        public const string IMPingInterval = "IMPingInterval";
        public const string IMVersionUpdateInterval = "IMVersionUpdateInterval";
        public const string IMUpgradeProgressInterval = "IMUpgradeProgressInterval";
        public const string DcnReconfigurationTimeout = "DcnReconfigurationTimeout";
        public const string FtpDirectoryFirmwareImages = "FtpDirectoryFirmwareImages";
        public const string CommitNodeDelay = "CommitNodeDelay";
        public const string CommitDefaultDelay = "CommitDefaultDelay";
        public const string NodeDisappearedTimeout = "NodeDisappearedTimeout";
        public const string AutoAcknowledge = "AutoAcknowledge";
        public const string WriteAlarmLog = "WriteAlarmLog";
        public const string NoAlarmTimeout = "NoAlarmTimeout";
        public const string CheckNoAlarmTimeout = "CheckNoAlarmTimeout";
        public const string AMLockTimeout = "AMLockTimeout";
        public const string CheckSysLog = "CheckSysLog";
        public const string ShowSysLog = "ShowSysLog";
        public const string WriteEventLog = "WriteEventLog";
        public const string LogLockTimeout = "LogLockTimeout";
        public const string CacheDecreaseStep = "CacheDecreaseStep";
        public const string CacheSize = "CacheSize";

        #endregion SettingKeywords for GetSetting

        private static bool isMeasuredModelSerializing = false;











        #region Component Settings

        /// <summary>
        /// Inserts a new component setting into the database table.
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="compSetting">
        /// Component setting to insert
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        /// <returns>Component setting id</returns>
        public Int32 InsertBelrobexComponentSetting(Int32 contextId, Belrobex_Component_Setting compSetting, ref MethodResult result)
        {
            // Logs on entry; the elapsed time is logged only on the successful commit path further
            // down, not on the -1 or exception paths.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertBelrobexComponentSetting");

            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                // The context comes from the caller's context id, and any problem getting it is
                // written into the same ref result that the next check reads.
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                // Nothing is queried or written unless the result still reports success and a
                // context was returned; otherwise the method falls through and returns -1.
                if (result.Success && context != null)
                {
                    // Looks for existing rows with the same component reference and key, queried
                    // through the context rather than the cache, so that the call acts as
                    // insert-or-update instead of adding duplicates.
                    List<Belrobex_Component_Setting> compSettings = compiledGetComponentSettingByComponentAndKey(context, compSetting.Lnk_Belrobex_Components, compSetting.Comp_Setting_Key).ToList();

                    // No match means the given object is staged as a new row; it is written only
                    // when SubmitChanges runs below.
                    if (compSettings.Count == 0)
                    {
                        context.Belrobex_Component_Settings.InsertOnSubmit(compSetting);
                    }
                    else
                    {
                        // With one or more matches, only the first row gets the new value, and the
                        // passed object is not inserted. For example, component 7 with key
                        // "CacheSize" already stored as "100" and a new value "250" leaves one row
                        // holding "250".
                        compSettings[0].Comp_Setting_Value = compSetting.Comp_Setting_Value;
                    }

                    // One SubmitChanges commits either the staged insert or the changed value of
                    // the tracked row.
                    context.SubmitChanges();

                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertBelrobexComponentSetting: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    // The id is read only after SubmitChanges, because the insert happens there.
                    return compSetting.Comp_Setting_Id;
                }

                stopWatch.Stop();
                // Returns -1 without adding an error of its own; the reason, if any, was recorded
                // by GetDatabaseContext.
                return -1;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                // The exception message is stored as a generalExceptionInMethod error so the
                // caller sees the failure through result, and the inner exception is added only to
                // the log line.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertBelrobexComponentSetting", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertBelrobexComponentSetting : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Retrieves the component setting that owns the specified key and has the specified component reference
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="key">
        /// Property name
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        /// <returns>
        /// An Belrobex_Component_Setting
        /// </returns>
        public Belrobex_Component_Setting GetBelrobexComponentSetting(Int32 contextId, Int32 componentId, String key, ref MethodResult result)
        {
            // Unlike the other methods here, this one does not open a database context; it works
            // on the table copy held by CacheManager for the given context id.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetBelrobexComponentSetting");
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                // Filters the cached table in memory on both key and component id. If the cache
                // call fails and returns no sequence, the resulting exception is handled by the
                // catch below.
                List<Belrobex_Component_Setting> compSetting = CacheManager.GetTableFromCache<Belrobex_Component_Setting>(contextId, ref result).Where(i => i.Comp_Setting_Key == key && i.Lnk_Belrobex_Components == componentId).ToList<Belrobex_Component_Setting>();

                // When several cached rows match, the first one in the cache's order is returned.
                if (compSetting.Count != 0)
                {
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetBelrobexComponentSetting: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return compSetting[0];
                }

                stopWatch.Stop();
                // A missing setting is reported as a DBNotFound error plus a null return.
                // ReadDatabaseSetting depends on this failed result to fall back to its default
                // value.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetBelrobexComponentSetting for key {0} not found", key);
                return null;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetBelrobexComponentSetting", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetBelrobexComponentSetting : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Deletes a single component setting
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="key">
        /// Component setting key
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        public void DeleteComponentSetting(Int32 contextId, Int32 componentId, String key, ref MethodResult result)
        {
            // Deletes every row matching both component id and key; with no matching rows the
            // commit does nothing and, unlike the Get method, no not-found error is recorded.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DeleteComponentSetting");
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Each matching row is only marked for deletion here; the database is not
                    // changed until the SubmitChanges that follows the loop.
                    foreach (Belrobex_Component_Setting compSetting in context.Belrobex_Component_Settings.Where(compt => compt.Lnk_Belrobex_Components == componentId && compt.Comp_Setting_Key == key))
                    {
                        context.Belrobex_Component_Settings.DeleteOnSubmit(compSetting);
                    }

                    // All staged deletes are committed together by this call.
                    context.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteComponentSetting: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteComponentSetting", e.Message));
                // Errors are recorded and logged only; the method has no return value, so callers
                // must check result to learn that the delete failed.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteComponentSetting : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Retrieves all the component settings that reference the specified component
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        /// <returns>
        /// A list of Belrobex_Component_Setting
        /// </returns>
        public List<Belrobex_Component_Setting> GetAllComponentSettings(Int32 contextId, Int32 componentId, ref MethodResult result)
        {
            // No entry log line here, only the timing line on success and the error log on
            // failure.
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Runs the compiled query against the database for all rows of this component.
                    // No matching rows gives an empty list, while null is returned only when the
                    // context was not usable or an exception occurred.
                    List<Belrobex_Component_Setting> compSettings = compiledGetAllComponentSetting(context, componentId).ToList<Belrobex_Component_Setting>();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllComponentSettings: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return compSettings;
                }

                stopWatch.Stop();
                return null;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllComponentSettings", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllComponentSettings : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Deletes all the component settings that reference the specified component
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="componentId">
        /// Foreign key to the component
        /// </param>
        /// <param name="result">
        /// The method's validation result. Indicates errors, exceptions, etc.
        /// </param>
        public void DeleteAllComponentSettings(Int32 contextId, Int32 componentId, ref MethodResult result)
        {
            // Same flow as DeleteComponentSetting but without the key filter, so it removes every
            // setting of the component in one commit.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DeleteAllComponentSettings");
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Rows are only marked for deletion while iterating; nothing reaches the
                    // database before SubmitChanges.
                    foreach (Belrobex_Component_Setting compSetting in context.Belrobex_Component_Settings.Where(compt => compt.Lnk_Belrobex_Components == componentId))
                    {
                        context.Belrobex_Component_Settings.DeleteOnSubmit(compSetting);
                    }

                    context.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteAllComponentSettings: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteAllComponentSettings", e.Message));
                // A failed commit is reported through result and the log only, so callers need to
                // check result.Success.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteAllComponentSettings : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Reads a setting from the database table Component_Settings
        /// If the setting is not found in the database, the given defaultValue is returned
        /// </summary>
        /// <typeparam name="T">
        /// The type of the value.
        /// </typeparam>
        /// <param name="componentId">
        /// Component Id
        /// </param>
        /// <param name="settingName">
        /// Name of the setting
        /// </param>
        /// <param name="defaultValue">
        /// Default value
        /// </param>
        /// <returns>
        /// The setting read from the Settings table or the default value if it could not be read.
        /// </returns>
        public T ReadDatabaseSetting<T>(int componentId, string settingName, T defaultValue)
        {
            // The default is returned unchanged in every failure case: setting not found, cache or
            // database error, or a stored string that cannot be converted to T.
            T result = defaultValue;

            try
            {
                // A fresh MethodResult keeps lookup errors such as DBNotFound inside this method;
                // callers only ever see the returned value.
                MethodResult methodResult = new MethodResult();
                // Passes -1 as the context id instead of taking one from the caller; the lookup
                // therefore runs against whatever cache CacheManager associates with -1.
                Belrobex_Component_Setting compSetting = this.GetBelrobexComponentSetting(-1, componentId, settingName, ref methodResult);
                // Success implies a row was found, so compSetting is non-null inside this branch.
                if (methodResult.Success)
                {
                    if (typeof(T).IsEnum)
                    {
                        // Enum types are parsed by member name or numeric text; a stored "Debug"
                        // for an enum with no such member throws, and the catch leaves the default
                        // in place.
                        result = (T)Enum.Parse(typeof(T), compSetting.Comp_Setting_Value);
                    }
                    else
                    {
                        // Other types go through Convert.ChangeType. For example, T int with
                        // stored "250" yields 250, while stored "abc" throws FormatException and
                        // the default is kept. A null stored value becomes null for reference
                        // types and throws for value types.
                        result = (T)Convert.ChangeType(compSetting.Comp_Setting_Value, typeof(T));
                    }
                }
            }
            catch (Exception e)
            {
                // Conversion and lookup failures are only logged with the full exception text;
                // nothing is reported back besides the default value.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ReadDatabaseSetting : {0}", e.ToString());
            }

            return result;
        }

        #endregion Component Settings
       
        #region AccessExtLan methods

        /// <summary>
        /// Insert the given Access for External Lan into the database
        /// </summary>
        /// <param name="contextId">
        /// Context Id to use (obtained from QuavanexEnvironment)
        /// </param>
        /// <param name="accessExtLan">
        /// A filled Belrobex_Accessexternallan object, with all parameters
        /// </param>
        /// <param name="result">
        /// Out parameters, denotes all validations thrown back from the DB, plus if successful, affected Identity INSERTS
        /// </param>
        /// <returns>Accesnetwork Id</returns>
        public Int32 InsertAccessExtLan(Int32 contextId, Belrobex_Accessexternallan accessExtLan, ref MethodResult result)
        {
            // Inserts unconditionally; unlike the component-setting insert, no lookup for an
            // existing row happens, so calling it twice with equal data stages two inserts.
            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = this.GetDatabaseContext(contextId, ref result);

                // Proceeds only when the context is usable and result still reports success;
                // otherwise it returns -1 without touching the database.
                if (result.Success && context != null)
                {
                    context.Belrobex_Accessexternallans.InsertOnSubmit(accessExtLan);
                    context.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertAccessExtLan: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    // The id is read after SubmitChanges so that it reflects the row as inserted
                    // by the commit.
                    return accessExtLan.AccessExtLan_Id;
                }

                stopWatch.Stop();
                return -1;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertAccessExtLan", e.Message));
                // The failure is stored in result as generalExceptionInMethod, and the inner
                // exception detail goes only to the log.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertAccessExtLan : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }
        #endregion AccessExtLan methods


    }
}
