/*
 * Exposes a WCF database-server service that passes calls on to configuration, user and common
 * database-access layers, keeps local backup files in a backup folder, and moves backups to and
 * from nodes over FTP. Most operations build a connection string from the caller's server and
 * credentials and call one access-layer method. They record an audit event through LogHelper,
 * connecting a log server on first need, and report the outcome through a MethodResult rather than
 * by throwing. Saving and deleting Gui views share the ConfigDbAccess field and a transaction id
 * guarded by a reader-writer lock: CreateDatabaseTransaction must come before the inserts or
 * deletes, and CloseDatabaseTransaction must run in a finally block. Uploading backups to nodes is
 * a long-running call whose state, results and return value are published through
 * RunningWcfCallStateHelper under a communication id, with a volatile flag that turns away a
 * second concurrent run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using Devart.Data.Linq.Monitoring;
using Microsoft.Win32;
using BELROBEX.Common;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.UserDatabaseAccess;
using WeOnlyDo.Client;
using Utils = BELROBEX.ConfigurationDatabaseAccess.Utils;

namespace BELROBEX.DatabaseServer
{
	/// <summary>
	/// Overrides the operations of the service base class. One instance holds the shared
	/// ConfigDbAccess, the transaction state, the log-server client and the backup folder path, so
	/// every call served by this instance sees the same values.
	/// </summary>
	public class DatabaseServer : WCFDatabaseServerServer, IDisposable
	{
		/// <summary>
		/// Created on demand by InitLogServer and handed to LogHelper.LogClient. Dispose(true)
		/// releases it.
		/// </summary>
		private IWCFLogServer logServer;
		/// <summary>
		/// Timeout in milliseconds for TryEnterWriteLock in CreateDatabaseTransaction. 540000 ms is
		/// 9 minutes that a Gui view save or delete waits for another one before giving up with an
		/// error.
		/// </summary>
		private const int LockTimeout = 540000;
		/// <summary>
		/// Generated once in the constructor and sent with every Ping to the log server, so each
		/// retry and reconnect from this instance carries the same id.
		/// </summary>
		private readonly Guid guid;

		/// <summary>
		/// Read from the application settings once, when the class is first used. The literal after
		/// ?? is used only when the key is absent; a key that is present but empty stays empty.
		/// </summary>
		public static readonly string TXCARE_FTP_USER = System.Configuration.ConfigurationManager.AppSettings["TxCareFtpUser"] ?? "TxCare4Ftp";
		/// <summary>
		/// Paired with the user name above for every FtpClient this class opens. Like the user
		/// name, it falls back to the literal only when the setting key is missing.
		/// </summary>
		public static readonly string TXCARE_FTP_PASSWORD = System.Configuration.ConfigurationManager.AppSettings["TxCareFtpPassword"] ?? "<FTP_PASSWORD>";

		/// <summary>
		/// The remote node path
		/// </summary>
		private readonly string remoteNodePath = string.Empty;

		/// <summary>
		/// -1 means no transaction is open. CreateDatabaseTransaction sets it to the id returned by
		/// the access layer, and CloseDatabaseTransaction sets it back to -1. Calls made outside a
		/// transaction pass -1 directly.
		/// </summary>
		private int transactionId = -1;

		/// <summary>
		///     SafeThread-lock to ensure saving is one-thread-only-operation
		/// </summary>
		private readonly ReaderWriterLockSlim transactionLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

		/// <summary>
		/// The configuration database access.
		/// </summary>
		private ConfigDbAccess database = new ConfigDbAccess();
		/// <summary>
		/// Indicates if the putBackupDatabaseOnNodes method is executing
		/// </summary>
		private volatile bool putBackupDatabaseOnNodesExecuting = false;

		/// <summary>
		/// Default local backup folder. The constructor replaces it with a registry value when that
		/// value is non-empty. IsInBackupDirectory uses it as the base for its containment check.
		/// </summary>
		private readonly string ftpRootDatabaseBackupDirectory = @"C:\FtpRoot\DatabaseBackup";

		/// <summary>
		/// Query monitor that stays inactive unless the DbMonitor app setting is exactly "True"
		/// when the constructor runs.
		/// </summary>
		readonly LinqMonitor linqMonitor = new LinqMonitor();

		/// <summary>
		/// Receives the subscription changes from Subscribe and Unsubscribe. It is also told about
		/// layout and default-view changes, but only after those changes succeed.
		/// </summary>
		IDbsNotificationHandler dbsNotificationHandler = new DbsNotificationHandler();

		/// <summary>
		/// Indicates if the putBackupDatabaseOnNodesExcuting method is executing
		/// </summary>
		public bool PutBackupDatabaseOnNodesExecuting
		{
			// Volatile read of the busy flag. PutBackupDatabaseOnNodes checks it to turn away a
			// second run while one is in progress.
			get { return putBackupDatabaseOnNodesExecuting; }
		}

		/// <summary>
		/// Sets the putBackupDatabaseOnNodesExecuting field when the value differs from the current one.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="cookie"></param>
		private void SetPutBackupDatabaseOnNodesExecuting(bool value, Cookie cookie)
		{
			// Returns early when the flag already has the requested value. The cookie parameter
			// plays no part in the result.
			if (value == PutBackupDatabaseOnNodesExecuting)
			{
				return;
			}
			putBackupDatabaseOnNodesExecuting = value;
		}

		/// <summary>
		/// The Gui view methods read this for every insert, delete and commit made inside the open
		/// transaction.
		/// </summary>
		public int TransactionId
		{
			get { return transactionId; }
			set { transactionId = value; }
		}

		/// <summary>
		/// Resolves the backup folder from the registry, creates the instance guid, and switches
		/// the query monitor on or off from the application configuration.
		/// </summary>
		public DatabaseServer()
		{
			string dir = string.Empty;
			// OpenSubKey returns null when the key does not exist. In that case dir stays empty
			// and the default folder is kept.
			var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DRAVATRO Systems\TXCare");
			if (key != null)
			{
				// The empty dir is passed as the default, so a missing value returns an empty
				// string rather than null, and ToString has an object to work on.
				dir = key.GetValue(@"backupDir", dir, RegistryValueOptions.None).ToString();
			}

			// An empty registry value is treated the same as a missing one, so the default folder
			// is kept.
			if (!string.IsNullOrEmpty(dir))
			{
				ftpRootDatabaseBackupDirectory = dir;
			}

			guid = Guid.NewGuid();

			linqMonitor.IsActive = false;
			// The comparison is ordinal and case-sensitive, so a setting of "true" leaves
			// monitoring off.
			if (Common.Util.AppConfig.Load().GetAppSetting("DbMonitor") == "True")
			{
				linqMonitor.IsActive = true;
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "DBS: DbMonitor activated");
			}
		}

		#region IDisposable Members...

		/// <summary>
		/// Set by Dispose(bool) on its first run. Any later Dispose call then does nothing.
		/// </summary>
		public bool IsDisposed { get; protected set; }

		/// <summary>
		/// Follows the dispose pattern. When disposing is true, the only resource released is the
		/// log-server client, and only if one was created.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (logServer != null)
					{
						logServer.Dispose();
					}
				}
				IsDisposed = true;
			}
		}

		/// <summary>
		/// Calls the pattern method with true, so the log-server client is released. Stop calls
		/// this to end the service.
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
		}

		#endregion

		/// <summary>
		/// Registers for all change notifications. Any exception from the handler becomes a
		/// generalExceptionInMethod entry in result instead of reaching the WCF caller. The elapsed
		/// time is logged either way.
		/// </summary>
		public override void Subscribe(Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "Subscribe");
			var stopwatch = Stopwatch.StartNew();

			result = new MethodResult();
			try
			{
				ChangeSubscription(NotificationProfile.AllChanges, SubscriptionType.Subscribe);
			}
			catch (Exception exception)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, exception.ToString()));
			}

			stopwatch.Stop();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Subscribe finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Mirror of Subscribe with the Unsubscribe type. It uses the same exception-to-result
		/// handling and the same timing log.
		/// </summary>
		public override void Unsubscribe(Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "Unsubscribe");
			var stopwatch = Stopwatch.StartNew();

			result = new MethodResult();
			try
			{
				ChangeSubscription(NotificationProfile.AllChanges, SubscriptionType.Unsubscribe);
			}
			catch (Exception exception)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, exception.ToString()));
			}

			stopwatch.Stop();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Unsubscribe finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Subscribe and Unsubscribe both come through here with the AllChanges profile. The
		/// notification handler decides what the subscription covers.
		/// </summary>
		private void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
		{
			dbsNotificationHandler.ChangeSubscription(profile, type);
		}

		/// <summary>
		///     Returns information about the current database
		/// </summary>
		public override Databaseinformation GetDatabaseinformation(Cookie cookie, out MethodResult result)
		{
			// Uses a new access object rather than the shared field and disposes it on both return
			// paths. The method returns null if either the server and database lookup or the
			// version lookup fails; the reason is left in result.
			ConfigDbAccess localDatabase = new ConfigDbAccess();
			result = MethodResult.OK;
			string server = string.Empty;
			string database = string.Empty;
			string version = string.Empty;
			localDatabase.GetDatabaseinfo(ref server, ref database, ref result);
			if (result.Success)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabaseinformation server: {0}, database: {1}", server, database);
				// -1 asks for the version without an open transaction. This call runs only when
				// the server and database lookup succeeded.
				version = localDatabase.GetDatabaseVersion(-1, ref result);
				if (result.Success)
				{
					Databaseinformation databaseinformation = new Databaseinformation(server, database, version);
					localDatabase.Dispose();
					return databaseinformation;
				}
			}
			localDatabase.Dispose();
			return null;
		}

		/// <summary>
		/// Writes new database settings into the application configuration and rebuilds the shared
		/// access object. This happens only when both the server and the database file are
		/// non-empty; otherwise the file is left untouched.
		/// </summary>
		public override void SetDatabaseSettings(DbSettings settings, Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "SetDatabaseSettings: server: {0}, database: {1}", settings.DatabaseServer, settings.DatabaseFile);
			result = MethodResult.OK;

			// update configuration file
			if (!(string.IsNullOrEmpty(settings.DatabaseServer) ||
				string.IsNullOrEmpty(settings.DatabaseFile)))
			{
				Common.Util.AppConfig appConfig = Common.Util.AppConfig.Load();
				appConfig.UpdateAppSettings(settings.ToAppSettings());
				appConfig.Save();
				// Runs after the configuration is saved and before the new ConfigDbAccess is
				// built, so that object is created after the reset of the Utils settings.
				Utils.ResetDbSettings();

				// reload configuration from database
				database = new ConfigDbAccess();
			}
			else
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, " --> ignoring this call: would cause crash.");
			}

			// Runs whether or not the configuration was updated. A failure is logged as a warning
			// and left in result for the caller to see.
			CommonDbAccess.UpdateToUTF8Coding(settings.ToConnectionString(), ref result);
			if (!result.Success)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "SetDatabaseSettings error: server: {0}, database: {1}, error {2}", settings.DatabaseServer, settings.DatabaseFile, result.Errors);
			}

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "SetDatabaseSettings end");
		}

		/// <summary>
		/// Backs up the given database into the caller's backupDirectory through a ConfigDbAccess
		/// created just for this call. Errors come back only through the ref result.
		/// </summary>
		public override void BackupDatabase(string databaseServer, string datebaseName, string userName, string password, string backupDirectory, string comment, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "BackupDatabase: Server {0}, database {1}, backupdir {2}", databaseServer, datebaseName, backupDirectory);
			// Builds a connection string for the named database using the caller's credentials,
			// not the configured ones.
			string connectionString = CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password);

			ConfigDbAccess database = new ConfigDbAccess();
			database.BackupDatabase(connectionString, backupDirectory, comment, ref result, false);
			database.Dispose();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "BackupDatabase end: result {0}, errors {1}", result.Success, result.ToString());
		}

		/// <summary>
		/// Creates a configuration database on the given server. When featureToggles is null, the
		/// default overrides are read from a file first. The audit event is attempted afterwards
		/// whatever the creation result.
		/// </summary>
		public override void CreateConfigurationDatabase(string databaseServer, string databaseName, string userName, string password, bool insertDefaults,
			Dictionary<string, bool> featureToggles, string version, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CreateConfigurationDatabase");
			string connectionString = CommonDbAccess.GetConnectionString(databaseServer, databaseName, userName, password);

			if (featureToggles == null)
			{
				featureToggles = FeatureToggleOverrules.ReadDefaultOverridesFromFile();
			}

			ConfigDbAccess database = new ConfigDbAccess();
			database.CreateConfigurationDatabase(connectionString, insertDefaults, featureToggles, ref result, version);
			database.Dispose();
			// Repeated across methods: if LogHelper has no client yet, InitLogServer tries to
			// connect one, and the audit event is written only when that succeeds or a client
			// already existed.
			var log = true;
			if (LogHelper.LogClient == null)
			{
				log = InitLogServer();
			}
			if (log)
			{
				LogHelper.AddLogEvent(cookie, LogEventCode.DBSCreateConfigDatabase, null, databaseName);
			}
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CreateConfigurationDatabase end: result {0}, errors {1}", result.Success, result.ToString());
		}

		/// <summary>
		/// Drops the named configuration database through the common access layer. The audit event
		/// is attempted even when the delete reported errors in result.
		/// </summary>
		public override void DeleteConfigurationDatabase(string databaseServer, string databaseName, string userName, string password, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "DeleteConfigurationDatabase");
			string connectionString = CommonDbAccess.GetConnectionString(databaseServer, databaseName, userName, password);

			ICommonDbAccess database = new CommonDbAccess();
			database.DeleteDatabase(connectionString, ref result);
			var log = true;
			if (LogHelper.LogClient == null)
			{
				log = InitLogServer();
			}
			if (log)
			{
				LogHelper.AddLogEvent(cookie, LogEventCode.DBSDeleteConfigDatabase, null, databaseName);
			}
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "DeleteConfigurationDatabase end: result {0}, errors {1}", result.Success, result.ToString());
		}

		/// <summary>
		/// Same flow as DeleteConfigurationDatabase, but it calls the forced user-database delete
		/// and logs the user-database event code.
		/// </summary>
		public override void DeleteUserDatabase(string databaseServer, string databaseName, string userName, string password, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "DeleteUserDatabase");
			string connectionString = CommonDbAccess.GetConnectionString(databaseServer, databaseName, userName, password);

			CommonDbAccess database = new CommonDbAccess();
			database.DeleteUserDatabaseForced(connectionString, ref result);
			var log = true;
			if (LogHelper.LogClient == null)
			{
				log = InitLogServer();
			}
			if (log)
			{
				LogHelper.AddLogEvent(cookie, LogEventCode.DBSDeleteUserDatabase, null, databaseName);
			}
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "DeleteUserDatabase end: result {0}, errors {1}", result.Success, result.ToString());
		}

		/// <summary>
		/// Opens an access object on the caller's server, database and credentials just to read the
		/// version. It returns an empty string on failure, with the errors left in result, and
		/// disposes the object on both paths.
		/// </summary>
		public override string GetDatabaseVersionForDatabase(string selectedServer, string selectedDatabase, string userName, string password, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabaseVersionForDatabase, server: {0}, database {1}", selectedServer, selectedDatabase);
			ConfigDbAccess database = new ConfigDbAccess(selectedServer, selectedDatabase, userName, password);
			string databaseVersion = database.GetDatabaseVersion(-1, ref result);
			if (result.Success)
			{
				database.Dispose();
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabaseVersionForDatabase end: result {0}, errors {1}", result.Success, result.ToString());
				return databaseVersion;
			}
			else
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabaseVersion: error {0}", result.ToString());
				database.Dispose();
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabaseVersionForDatabase end: result {0}, errors {1}", result.Success, result.ToString());
				return string.Empty;
			}
		}

		/// <summary>
		/// Lists the databases on the server. filterBadDatabases is passed through to the access
		/// layer. An exception is only logged and gives an empty list, with result left as it was.
		/// </summary>
		public override List<string> GetDatabasesOfServer(string databaseServer, string datebaseName, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabasesOfServer: server: {0}, database {1}", databaseServer, datebaseName);
				List<string> databases = CommonDbAccess.GetDatabasesOfServer(CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password), ref result, filterBadDatabases);
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "GetDatabasesOfServer end: result {0}", result.Success);
				return databases;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabasesOfServer end: ERROR {0}", ex.Message);
				return new List<string>();
			}
		}

		/// <summary>
		/// Asks the common access layer whether checkDatabaseName may be used for a new database on
		/// the given server. Any exception gives false.
		/// </summary>
		public override bool CheckValidDatabaseName(string databaseServer, string datebaseName, string userName, string password, string checkDatabaseName, Cookie cookie,
			ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CheckValidDatabaseName: server: {0}, database {1}", databaseServer, datebaseName);
				string connString = CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password);
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CheckValidDatabaseName end: result {0}, errors {1}", result.Success, result.ToString());
				return CommonDbAccess.IsValidNewDatabaseName(connString, checkDatabaseName);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CheckValidDatabaseName end: ERROR {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Connects with the given database and credentials and asks IsValidOmsDatabase about
		/// checkDatabaseName. Any exception gives false and is only logged.
		/// </summary>
		public override bool CheckValidBelrobexDatabase(string databaseServer, string datebaseName, string userName, string password, string checkDatabaseName, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CheckValidBelrobexDatabase: server: {0}, database {1}", databaseServer, checkDatabaseName);
				string connString = CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password);
				var isValid = CommonDbAccess.IsValidOmsDatabase(connString, checkDatabaseName);
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "CheckValidBelrobexDatabase END: server: {0}, database {1}, valid XTRAN database: {2}", databaseServer, checkDatabaseName, isValid);
				return isValid;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CheckValidDatabaseName end: ERROR {0}", ex.Message);
				return false;
			}
		}

		public override void GetDatabaseinfo(string databaseServer, string datebaseName, string userName, string password, string checkDatabaseName, out string backupDateTime, out string version, Cookie cookie, ref MethodResult result)
		{
			// The out values start empty, so a caller gets empty strings rather than unassigned
			// values when the lookup throws.
			backupDateTime = string.Empty;
			version = string.Empty;
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabaseinfo: server: {0}, database {1}", databaseServer, checkDatabaseName);
				string connString = CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password);
				CommonDbAccess.GetDatabaseinfo(connString, checkDatabaseName, out backupDateTime, out version);
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "GetDatabaseinfo END: server: {0}, database {1}, version: {2}, backuptime: {3}", databaseServer, checkDatabaseName, version, backupDateTime);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabaseinfo end: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Uses the connection string configured in Utils rather than caller credentials, so it
		/// tests the server this service is set up for. Exceptions give false.
		/// </summary>
		public override bool CheckDatabaseServerConnection(Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CheckDatabaseServerConnection");
				return CommonDbAccess.CheckDatabaseServerConnection(Utils.GetConnString(), ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabaseServers end: ERROR {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Same configured connection string as CheckDatabaseServerConnection. Here only the
		/// boolean from the access layer is returned, and result is not passed down.
		/// </summary>
		public override bool CheckDatabaseServerAuthentication(Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CheckDatabaseServerAuthentication");
				return CommonDbAccess.CheckDatabaseServerAuthentication(Utils.GetConnString());
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CheckDatabaseServerAuthentication end: ERROR {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Compares replication between the two servers through the common access layer. result is
		/// only logged, not changed, and the returned value is the same as the out parameter.
		/// </summary>
		public override bool GetGlobalReplicationStatus(string dbserver1, string dbserver2, out bool replicationState, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetGlobalReplicationStatus, replication status for servers: {0} and {1}", dbserver1, dbserver2);
			CommonDbAccess database = new CommonDbAccess();
			replicationState = database.GetGlobalReplicationStatus(dbserver1, dbserver2);

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "GetGlobalReplicationStatus end: result {0}, errors {1}", result.Success, result.ToString());
			return replicationState;
		}

		/// <summary>
		/// Same shape as GetGlobalReplicationStatus, but it asks for the guid status of the two
		/// servers. result is passed through unchanged.
		/// </summary>
		public override bool GetGlobalGuidStatus(string dbserver1, string dbserver2, out bool guidState, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetGlobalGuidStatus, replication status for servers: {0} and {1}", dbserver1, dbserver2);
			CommonDbAccess database = new CommonDbAccess();
			guidState = database.GetGlobalGuidStatus(dbserver1, dbserver2);

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "GetGlobalGuidStatus end: result {0}, errors {1}", result.Success, result.ToString());
			return guidState;
		}

		/// <summary>
		/// Passes the master and slave addresses and the master flag to the access layer. Errors
		/// come back in the ref result.
		/// </summary>
		public override void SetupReplication(string masterIpAddress, string slaveIpAddress, bool masterIndication, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "SetupReplication, master server: {0}, slave server {1}, masterIndication: {2}", masterIpAddress, slaveIpAddress, masterIndication);

			CommonDbAccess database = new CommonDbAccess();

			database.SetupReplication(masterIpAddress, slaveIpAddress, masterIndication, ref result);


			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "SetupReplication end: result: {0}, errors: {1}", result.Success, result.ToString());
		}

		/// <summary>
		/// Hands both addresses to the access layer to restart replication on the master side.
		/// Errors come back in result.
		/// </summary>
		public override void RestartMasterReplication(string masterIpAddress, string slaveIpAddress, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "SetupReplication, master server: {0}, slave server {1}", masterIpAddress, slaveIpAddress);

			CommonDbAccess database = new CommonDbAccess();
			database.RestartMasterReplication(masterIpAddress, slaveIpAddress, ref result);

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "RestartMasterReplication end: result: {0}, errors: {1}", result.Success, result.ToString());
		}

		/// <summary>
		/// Calls StopReplication when stop is true and StartReplication otherwise. It returns the
		/// boolean from whichever call ran; result is not changed here.
		/// </summary>
		public override bool StopStartReplication(string server, bool stop, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "StopStartReplication, replication status for server: {0}", server);

			CommonDbAccess database = new CommonDbAccess();
			bool replicationStopped;
			if (stop)
			{
				replicationStopped = database.StopReplication(server);
			}
			else
			{
				replicationStopped = database.StartReplication(server);
			}

			if (replicationStopped)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "StopStartReplication end: result {0}, errors {1}", result.Success, result.ToString());
				return true;
			}
			else
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "StopStartReplication end: result {0}, errors {1}", result.Success, result.ToString());
				return false;
			}
		}

		/// <summary>
		/// Reads the stored MySQL install path through the common access layer. Exceptions give an
		/// empty string.
		/// </summary>
		public override string GetConfiguredMySqlInstallPath(Cookie cookie, ref MethodResult result)
		{
			try
			{
				return CommonDbAccess.GetConfiguredMySqlInstallPath(ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetConfiguredMySqlInstallPath: ERROR {0}", ex.Message);
				return string.Empty;
			}
		}

		/// <summary>
		/// Stores the path through the common access layer. Exceptions are only logged; result is
		/// not updated in that case.
		/// </summary>
		public override void SetConfiguredMySqlInstallPath(string mySqlInstallPath, Cookie cookie, ref MethodResult result)
		{
			try
			{
				CommonDbAccess.SetConfiguredMySqlInstallPath(mySqlInstallPath, ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "SetConfiguredMySqlInstallPath: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Creates a user database on the given server through UserDbAccess and then attempts the
		/// audit event. Exceptions anywhere in the sequence are only logged, and result is left as
		/// the access layer set it.
		/// </summary>
		public override void CreateUserDatabase(string databaseServer, string databaseName, string userName, string password, bool insertDefaults, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CreateUserDatabase1: server: {0}, database {1}", databaseServer, databaseName);
				IUserDbAccess database = new UserDbAccess();
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CreateUserDatabase2: server: {0}, database {1}", databaseServer, databaseName);
				string connString = CommonDbAccess.GetConnectionString(databaseServer, databaseName, userName, password);
				database.CreateUserDatabase(connString, insertDefaults, ref result);
				database.Dispose();
				var log = true;
				if (LogHelper.LogClient == null)
				{
					log = InitLogServer();
				}
				if (log)
				{
					LogHelper.AddLogEvent(cookie, LogEventCode.DBSCreateUserDatabase, null, databaseName);
				}
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CreateUserDatabase end: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Connects to the given server and database with the admin credentials. It then asks
		/// UserDbAccess to create the login userDbName with userDbPassword for the database named
		/// in userDatabase.
		/// </summary>
		public override void CreateUserForUserDatabase(string databaseServer, string datebaseName, string userName, string password, string userDatabase, string userDbName, string userDbPassword, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CreateUserForUserDatabase: server: {0}, database {1}", databaseServer, datebaseName);

				IUserDbAccess database = new UserDbAccess();
				string connString = CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password);
				database.CreateUserForUserDatabase(connString, userDatabase, userDbName, userDbPassword, ref result);
				database.Dispose();
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CreateUserForUserDatabase end: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// userDbName is passed three times, so the same string fills all three name arguments of
		/// InsertUser. The culture and group id are passed through as given.
		/// </summary>
		public override void InsertUser(string databaseServer, string datebaseName, string userName, string password, string userDbName, string userDbPassword, string userDbCulture, int groupId, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "InsertUser: server: {0}, database {1}", databaseServer, datebaseName);

				IUserDbAccess database = new UserDbAccess();
				string connString = CommonDbAccess.GetConnectionString(databaseServer, datebaseName, userName, password);
				database.InsertUser(connString, userDbName, userDbName, userDbName, userDbPassword, userDbCulture, groupId, ref result);
				database.Dispose();
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "InsertUser end: ERROR {0}", ex.Message);
			}
		}

		#region Gui view save

		/// <summary>
		/// Replaces a stored view by deleting any existing one and inserting a new copy in a
		/// transaction. The default-view flag is carried over: for example, if the default is
		/// "Main" and "main" is saved, the case-insensitive match makes the new row the default
		/// again.
		/// </summary>
		public override bool SaveGuiViewToDataBase(string viewName, GuiViewData guiViewData, Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "SaveGuiViewToDataBase: viewName: {0}", viewName);
			bool defaultView = false;
			string currentDefaultGuiViewName;
			// A separate result keeps a failed default lookup, such as no default being set, from
			// marking the save itself as failed.
			MethodResult tempResult = MethodResult.OK;
			if (RetrieveDefaultGuiViewFromDataBase(out currentDefaultGuiViewName, cookie, ref tempResult))
			{
				if (currentDefaultGuiViewName.Equals(viewName, StringComparison.OrdinalIgnoreCase))
				{
					defaultView = true;
				}
			}

			result = MethodResult.OK;

			// Runs in its own transaction before the save transaction opens. If the view does not
			// exist yet, the delete fails, but result is reset just below, so saving a new name
			// still goes ahead.
			DeleteGuiViewFromDataBase(viewName, ref result);

			try
			{
				result = MethodResult.OK;

				// Takes the write lock and opens the transaction. The finally block below closes
				// both on every path.
				CreateDatabaseTransaction(ref result);
				if (result.Success)
				{
					Belrobex_Gui_View guiView = new Belrobex_Gui_View
					{
						View_Background = guiViewData.BackgroundBytes,
						View_Name = viewName,
						View_Background_Scale = guiViewData.BackgroundScale,
						View_Background_Opacity = guiViewData.BackgroundOpacity,
						View_Default_View = defaultView
					};

					// The view row is inserted first because the node and group rows take
					// guiView.View_Id and reference guiView itself.
					database.InsertGuiView(TransactionId, guiView, ref result);
					if (result.Success)
					{
						if (guiViewData.NodeData != null)
						{
							// Node entries are keyed by network-element id. Sizes are cast to int,
							// which truncates; for example, 120.7 is stored as 120.
							foreach (KeyValuePair<int, GuiViewData.GuiNodeData> node in guiViewData.NodeData)
							{
								Belrobex_Gui_Viewnode guiViewNode = new Belrobex_Gui_Viewnode
								{
									Belrobex_Gui_View = guiView,
									ViewNode_XPosition = node.Value.Position.X,
									ViewNode_YPosition = node.Value.Position.Y,
									ViewNode_Width = (int)node.Value.Size.X,
									ViewNode_Height = (int)node.Value.Size.Y,
									Lnk_Belrobex_Gui_Views = guiView.View_Id,
									Lnk_Belrobex_NetworkElements = node.Key
								};

								// The result of each node insert is not checked inside the loop.
								// The check at the bend-point step covers every node and group
								// insert together.
								database.InsertGuiViewNode(TransactionId, guiViewNode, ref result);
							}
						}
						if (guiViewData.GroupData != null)
						{
							// Group entries are keyed by group id and take their size from Width
							// and Height, truncated to int. They also carry their own opacity.
							foreach (KeyValuePair<int, GuiViewData.GuiGroupData> group in guiViewData.GroupData)
							{
								Belrobex_Gui_Viewgroup guiViewGroup = new Belrobex_Gui_Viewgroup
								{
									Belrobex_Gui_View = guiView,
									ViewGroup_XPosition = group.Value.Position.X,
									ViewGroup_YPosition = group.Value.Position.Y,
									ViewGroup_Width = (int)group.Value.Size.Width,
									ViewGroup_Height = (int)group.Value.Size.Height,
									ViewGroup_Opacity = group.Value.Opacity,
									Lnk_Belrobex_Gui_Views = guiView.View_Id,
									Lnk_Belrobex_Groups = group.Key
								};

								database.InsertGuiViewGroup(TransactionId, guiViewGroup, ref result);
							}
						}
						if (result.Success)
						{
							// Save bendpoints in table [Belrobex_Gui_Viewlink]
							foreach (var linkBendPointsPair in guiViewData.LinkBendPoints)
							{
								var link = new Belrobex_Gui_Viewlink();

								link.Lnk_Belrobex_Gui_Views = guiView.View_Id;
								database.InsertGuiViewLink(TransactionId, link, linkBendPointsPair.Key, ref result);

								foreach (var bendpoint in linkBendPointsPair.Value)
								{
									var linkBend = new Belrobex_Gui_Viewlinkbend();
									linkBend.Belrobex_Gui_Viewlink = link;
									linkBend.ViewLinkBend_XPosition = bendpoint.X;
									linkBend.ViewLinkBend_YPosition = bendpoint.Y;

									database.InsertGuiViewLinkBend(TransactionId, linkBend, ref result);
								}
							}
						}
						if (result.Success)
						{
							// Commits only when every earlier insert left result successful.
							// Otherwise the finally block destroys the context without committing.
							database.CommitTransactionContext(TransactionId, ref result);
						}
						if (result.Success)
						{
							Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "SaveGuiViewToDataBase end");
							// Listeners are notified only after the commit has succeeded.
							dbsNotificationHandler.GraphLayoutChanged(viewName, guiViewData);
							return true;
						}
						else
						{
							Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "SaveGuiViewToDataBase: ERROR {0}", result.ToString());
						}
					}
				}
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "SaveGuiViewToDataBase: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}
			finally
			{
				CloseDatabaseTransaction();
			}
			// Reached after any failed step or caught exception. By then the transaction has
			// already been closed by the finally block.
			return false;
		}

		/// <summary>
		/// Updates the default view outside a transaction (-1). Notification is sent only on
		/// success; exceptions are only logged.
		/// </summary>
		public override void SetDefaultGuiView(string viewName, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "SetDefaultGuiView: viewName: {0}", viewName);

			try
			{
				database.SetDefaultGuiView(-1, viewName, ref result);
				if (result.Success)
				{
					dbsNotificationHandler.DefaultGraphChanged(viewName);
				}
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "SetDefaultGuiView: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Renames the view outside a transaction. Failures come back only through result, and
		/// exceptions are only logged.
		/// </summary>
		public override void RenameGuiViewInDataBase(string oldViewName, string newViewName, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "RenameGuiViewInDataBase: viewName: {0}", newViewName);
			try
			{
				database.RenameGuiView(-1, oldViewName, newViewName, ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "RenameGuiViewInDataBase: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Clears the default view through the shared access object. Exceptions are only logged.
		/// </summary>
		public override void ResetDefaultGuiView(Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "ResetDefaultGuiView");
				database.ResetDefaultGuiView(-1, ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "ResetDefaultGuiView: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Returns a map from view name to its default flag. It returns null when the lookup fails.
		/// After an exception it returns whatever was added so far with an error in result; for
		/// example, a duplicate view name makes Add throw.
		/// </summary>
		public override Dictionary<string, bool> GetAllGuiViews(Cookie cookie, ref MethodResult result)
		{
			Dictionary<string, bool> guiViewsInGui = new Dictionary<string, bool>();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetAllGuiViews");
			try
			{
				List<Belrobex_Gui_View> guiViews = database.GetAllGuiViews(-1, ref result);
				if (result.Success)
				{
					foreach (Belrobex_Gui_View guiView in guiViews)
					{
						guiViewsInGui.Add(guiView.View_Name, guiView.View_Default_View);
					}

					return guiViewsInGui;
				}
				return null;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetAllGuiViews: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
				return guiViewsInGui;
			}
		}

		/// <summary>
		///     Retrieve the default GuiView name from Datatabase
		/// </summary>
		/// <param name="viewName"></param>
		/// <param name="cookie"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override bool RetrieveDefaultGuiViewFromDataBase(out string viewName, Cookie cookie, ref MethodResult result)
		{
			// Stays empty on every failure path, so callers can rely on the out value being
			// non-null.
			viewName = String.Empty;
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "RetrieveDefaultGuiViewFromDataBase");
			try
			{
				// Read outside a transaction. On success the name of the default view is copied
				// out; otherwise false is returned with the reason in result.
				Belrobex_Gui_View defaultGuiView = database.GetDefaultGuiView(-1, ref result);
				if (result.Success)
				{
					viewName = defaultGuiView.View_Name;
					if (result.Success)
					{
						return true;
					}
					return false;
				}
				return false;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "RetrieveDefaultGuiViewFromDataBase: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
				return false;
			}
		}

		/// <summary>
		/// Public wrapper around the private delete. Errors from the private version already arrive
		/// in result, so the catch here only sees exceptions outside its own try.
		/// </summary>
		public override void DeleteGuiViewFromDataBase(string viewName, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "DeleteGuiViewFromDataBase: viewName: {0}", viewName);

			try
			{
				DeleteGuiViewFromDataBase(viewName, ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "DeleteGuiViewFromDataBase: ERROR {0}", ex.Message);
			}
		}

		/// <summary>
		/// Deletes the view's nodes, then its links, then the view row, all in one transaction, so
		/// child rows go before the view row they point to. It stops at the first failed step and
		/// commits only when all three succeed.
		/// </summary>
		private void DeleteGuiViewFromDataBase(string viewName, ref MethodResult result)
		{
			try
			{
				CreateDatabaseTransaction(ref result);
				if (result.Success)
				{
					Belrobex_Gui_View guiView = database.GetGuiViewByName(TransactionId, viewName, ref result);
					if (result.Success)
					{
						database.DeleteGuiViewNodeByGuiViewId(TransactionId, guiView.View_Id, ref result);
						if (result.Success)
						{
							database.DeleteGuiViewLinksByGuiViewId(TransactionId, guiView.View_Id, ref result);
							if (result.Success)
							{
								database.DeleteGuiView(TransactionId, guiView.View_Id, ref result);
								if (result.Success)
								{
									database.CommitTransactionContext(TransactionId, ref result);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}
			finally
			{
				// Always releases the write lock and resets the transaction id, whether the delete
				// committed, failed or threw.
				CloseDatabaseTransaction();
			}
		}
		/// <summary>
		///     Retrieve GuiView from Datatabase
		/// </summary>
		/// <param name="viewName"></param>
		/// <param name="guiViewData"></param>
		/// <param name="cookie"></param>
		/// <param name="result"></param>
		public override void RetrieveGuiViewFromDataBase(string viewName, out GuiViewData guiViewData, Cookie cookie, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "RetrieveGuiViewFromDataBase: viewName: {0}", viewName);
			// Created before the lookup so callers always get an object. Its fields are filled
			// only as far as the lookups succeed.
			guiViewData = new GuiViewData();
			try
			{
				Belrobex_Gui_View guiView = database.GetGuiViewByName(-1, viewName, ref result);
				if (result.Success)
				{
					if (guiView.View_Background != null)
					{
						// A stored background of zero length is turned into null, so callers only
						// need to test for null to know there is no background.
						guiViewData.BackgroundBytes = guiView.View_Background.ToArray();
						if (guiViewData.BackgroundBytes.Length == 0)
						{
							guiViewData.BackgroundBytes = null;
						}
					}
					guiViewData.BackgroundScale = guiView.View_Background_Scale;
					guiViewData.BackgroundOpacity = guiView.View_Background_Opacity;
					Dictionary<int, Point> nodeLocations;
					Dictionary<int, Point> nodeSizes;

					// Locations and sizes come back as separate maps keyed by node id. A node with
					// a location but no size entry keeps the default Size of GuiNodeData.
					database.GetGuiViewNodesByGuiViewId(-1, guiView.View_Id, out nodeLocations, out nodeSizes, ref result);
					foreach (var nodeLocation in nodeLocations)
					{
						int nodeId = nodeLocation.Key;
						GuiViewData.GuiNodeData nodeData = new GuiViewData.GuiNodeData { Position = nodeLocation.Value };
						if (nodeSizes.ContainsKey(nodeId))
						{
							nodeData.Size = nodeSizes[nodeId];
						}
						guiViewData.NodeData.Add(nodeId, nodeData);
					}
					if (result.Success)
					{
						Dictionary<int, Point> grouppLocations;
						Dictionary<int, Size> grouppSizes;
						Dictionary<int, double> grouppOpacity;

						// Group sizes and opacities are optional in the same way as node sizes. A
						// missing entry leaves the default value of GuiGroupData.
						database.GetGuiViewGroupsByGuiViewId(-1, guiView.View_Id, out grouppLocations, out grouppSizes, out grouppOpacity, ref result);
						foreach (var groupLocation in grouppLocations)
						{
							int groupId = groupLocation.Key;
							GuiViewData.GuiGroupData groupData = new GuiViewData.GuiGroupData { Position = groupLocation.Value };
							if (grouppSizes.ContainsKey(groupId))
							{
								groupData.Size = grouppSizes[groupId];
							}
							if (grouppOpacity.ContainsKey(groupId))
							{
								groupData.Opacity = grouppOpacity[groupId];
							}
							guiViewData.GroupData.Add(groupId, groupData);
						}
					}
					if (result.Success)
					{
						// Read last, and only if the node and group reads left result successful.
						guiViewData.LinkBendPoints = database.GetGuiViewLinkBendsByGuiViewId(-1, guiView.View_Id, ref result);
					}
				}
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "RetrieveGuiViewFromDataBase: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}
		}

		public override Dictionary<int, string> GetAllGroupsWithData(out Dictionary<int, List<int>> groupNodeIdList, out Dictionary<int, List<int>> groupGroupIdList,
			Cookie cookie, ref MethodResult result)
		{
			// The out maps start empty so they are assigned even on the exception path. The access
			// layer then replaces them on the normal path.
			groupNodeIdList = new Dictionary<int, List<int>>();
			groupGroupIdList = new Dictionary<int, List<int>>();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetAllGroupsWithData");
			try
			{
				Dictionary<int, string> groupNames = database.GetAllGroupsWithDataIds(-1, out groupNodeIdList, out groupGroupIdList, ref result);
				if (result.Success)
				{
					return groupNames;
				}
				// A failed lookup gives an empty name map. The out maps keep whatever the access
				// layer assigned.
				return new Dictionary<int, string>();
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetAllGroupsWithData: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
				return new Dictionary<int, string>();
			}
		}
		#endregion

		/// <summary>
		/// Lists local backups, creating the backup folder first if it is missing. A backup is
		/// listed only when an .xml descriptor deserializes and a .bak with the same base name
		/// exists and starts with the expected header bytes; for example, a.xml is listed only with
		/// a matching a.bak.
		/// </summary>
		public override List<BackupDatabaseinfo> GetLocalDatabaseBackupList(Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetLocalDatabaseBackupList()");
			Stopwatch m_Stopwatch = Stopwatch.StartNew();

			result = new MethodResult();
			List<BackupDatabaseinfo> backupList = new List<BackupDatabaseinfo>();
			try
			{
				if (!Directory.Exists(ftpRootDatabaseBackupDirectory))
				{
					Directory.CreateDirectory(ftpRootDatabaseBackupDirectory);
				}
				// file *.xml will be serialized configfile info, file *.bak databasebackup
				foreach (string file in Directory.GetFiles(ftpRootDatabaseBackupDirectory))
				{
					bool isValidBackup = false;
					// Starts as all zeros. If the .bak cannot be opened or is shorter than
					// expected, the bytes stay zero and the header test fails.
					byte[] headerinfo = new byte[10];

					/*
                            c4 23 0b 0b	
                            10 00 01 10
                            xx xx xx xx	Length of MySql Magic	
                            CC 0E A2 28	MySql Backup Magic
                            CC 75 2E F3	Xbcm Backup Magic
                            0A 00 01 33 00 0B 00 01 0A
                             */

					if (Path.GetExtension(file).ToUpper() == ".XML")
					{
						XmlSerializer serializer = new XmlSerializer(typeof(BackupConfig));
						using (TextReader reader = new StreamReader(file))
						{
							// An exception while deserializing leaves the loop and is caught by
							// the outer catch. The remaining files are then skipped, and the
							// entries found so far are returned with an error in result.
							BackupConfig config = serializer.Deserialize(reader) as BackupConfig;
							if (File.Exists(ftpRootDatabaseBackupDirectory + @"\" + Path.GetFileNameWithoutExtension(file) + ".bak"))
							{
								try
								{
									using (BinaryReader br = new BinaryReader(new FileStream(ftpRootDatabaseBackupDirectory + @"\" +
																	Path.GetFileNameWithoutExtension(file) + ".bak", FileMode.Open)))
									{
										// A failure to open or read the file is ignored here. It
										// only leaves the header bytes at their initial zeros.
										br.Read(headerinfo, 0, 10);
									}
								}
								catch (Exception)
								{

								}
								// Compares only the first five bytes with fixed values. The other
								// bytes read are not used.
								if (headerinfo[0] == 0xCC && headerinfo[1] == 0x0E && headerinfo[2] == 0xA2
										&& headerinfo[3] == 0x28 && headerinfo[4] == 0x11)
								{
									isValidBackup = true;
								}
							}

							if (isValidBackup)
							{
								// A null address and an empty FTP folder name mark the entry as
								// local. GetBackupDatabases fills both for node backups.
								BackupDatabaseinfo backupDb = new BackupDatabaseinfo(null, String.Empty, config.DatabaseBackupFile, config.BackupDate, config.BackupTime, config.TxCareVersion, config.Comment);
								backupList.Add(backupDb);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}
			m_Stopwatch.Stop();

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "GetLocalDatabaseBackupList finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);
			return backupList;
		}

		/// <summary>
		/// Backs up the given database into the local backup folder. Exceptions are reported as
		/// databaseBackupFailed with the exception message rather than the full exception text.
		/// </summary>
		public override void BackupLocalDatabase(string databaseServer, string databaseName, string userName, string password,
			string comment, Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "BackupLocalDatabase(Server: {0}, dataabse: {1}, user: {2})", databaseServer, databaseName, comment);
			Stopwatch m_Stopwatch = Stopwatch.StartNew();

			result = new MethodResult();

			try
			{
				ConfigDbAccess database = new ConfigDbAccess();
				string connString = CommonDbAccess.GetConnectionString(databaseServer, databaseName, userName, password);
				database.BackupDatabase(connString, ftpRootDatabaseBackupDirectory, comment, ref result, false);
				database.Dispose();
				var log = true;
				if (LogHelper.LogClient == null)
				{
					log = InitLogServer();
				}
				if (log)
				{
					LogHelper.AddLogEvent(cookie, LogEventCode.DBSBackupLocalDatabase, null, databaseName);
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseBackupFailed, ex.Message));
			}

			m_Stopwatch.Stop();

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "BackupLocalDatabase finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);

		}

		/// <summary>
		/// Restores a local backup into databaseName. Only the file-name part of backupFile is
		/// used.
		/// </summary>
		public override void RestoreLocalDatabase(string databaseServer, string backupFile, string userName, string password, string databaseName, Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "RestoreLocalDatabase(server: {0}, backupfile: {1}, user: {2}, database: {3})", databaseServer, backupFile, userName, databaseName);
			Stopwatch m_Stopwatch = Stopwatch.StartNew();

			result = new MethodResult();

			try
			{
				string backupInfo = Path.GetFileName(backupFile);
				// The name must split into at least three parts on '_'. For example, "a_b_c.bak"
				// gives 3 and is accepted, while "a_b.bak" gives 2 and is rejected as an invalid
				// restore file.
				if (backupInfo.Split('_').Count() >= 3)
				{
					ConfigDbAccess database = new ConfigDbAccess();
					// Null is passed as the database name, giving a server-level connection for
					// the restore.
					string connString = CommonDbAccess.GetConnectionString(databaseServer, null, userName, password);

					database.RestoreDatabase(connString, ftpRootDatabaseBackupDirectory, backupInfo, databaseName, ref result);
					var log = true;
					if (LogHelper.LogClient == null)
					{
						log = InitLogServer();
					}
					if (log)
					{
						LogHelper.AddLogEvent(cookie, LogEventCode.DBSRestoreLocalDatabase, null, databaseName);
					}
				}
				else
				{
					result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseRestoreFailed, "Invalid restore file"));
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseRestoreFailed, ex.Message));
			}

			m_Stopwatch.Stop();

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "RestoreLocalDatabase finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Deletes the .xml and .bak pair for a local backup. Both paths are built from the
		/// caller's name and must resolve inside the backup folder; a name like "..\x" resolves
		/// outside and is rejected before anything is deleted.
		/// </summary>
		public override void DeleteLocalDatabaseBackup(string filename, Cookie cookie,
			out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "DeleteLocalDatabaseBackup(fiel: {0})", filename);
			Stopwatch m_Stopwatch = Stopwatch.StartNew();

			result = new MethodResult();

			try
			{
				string xmlFile = ftpRootDatabaseBackupDirectory + @"\" + filename + ".xml";
				string bakFile = ftpRootDatabaseBackupDirectory + @"\" + filename + ".bak";
				if (!IsInBackupDirectory(xmlFile) || !IsInBackupDirectory(bakFile))
				{
					result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseDeleteFailed, "Invalid backup file"));
				}
				else
				{
					// File.Delete does not throw when a file is missing, so a pair with only one
					// file present is still removed without error.
					File.Delete(xmlFile);
					File.Delete(bakFile);
					var log = true;
					if (LogHelper.LogClient == null)
					{
						log = InitLogServer();
					}
					if (log)
					{
						LogHelper.AddLogEvent(cookie, LogEventCode.DBSDeleteLocalDatabase, null, filename);
					}
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseDeleteFailed, ex.Message));
			}

			m_Stopwatch.Stop();

			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "DeleteLocalDatabaseBackup finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Replaces a user's layout by deleting any entry with the same name and then inserting the
		/// new one. The new id is returned, or -1 when result already held an error on entry or an
		/// exception occurs.
		/// </summary>
		public override int InsertUpdateLayoutForUser(string layoutName, byte[] layoutXml, int userId, bool insertDatabaseRef, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "InsertUpdateLayoutForUser({0}, {1})", layoutName, userId);
			if (insertDatabaseRef)
			{
				// Appends the database file of the current configuration connection; for example,
				// "Grid" with file "cfg" becomes "Grid_cfg". This runs outside the try, so a
				// failure here reaches the caller as an exception.
				layoutName = layoutName + "_" + DbSettings.FromConnectionString(database.ConnectionString).DatabaseFile;
			}

			try
			{
				if (result.Success)
				{
					IUserDbAccess userDatabase = new UserDbAccess();
					userDatabase.DeleteLayoutForUser(-1, layoutName, userId, ref result);
					return userDatabase.InsertLayoutForUser(-1, layoutName, layoutXml, userId, ref result);
				}
				return -1;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "InsertUpdateLayoutForUser: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
				return -1;
			}
		}

		/// <summary>
		/// Builds the layout name the same way as InsertUpdateLayoutForUser, so a layout saved with
		/// the suffix is found again with it. Returns null on failure or when result already held
		/// an error on entry.
		/// </summary>
		public override byte[] GetLayoutForUser(string layoutName, int userId, bool useDatabaseRef, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetLayoutForUser({0}, {1})", layoutName, userId);
			if (useDatabaseRef)
			{
				layoutName = layoutName + "_" + DbSettings.FromConnectionString(database.ConnectionString).DatabaseFile;
			}

			try
			{
				if (result.Success)
				{
					IUserDbAccess userDatabase = new UserDbAccess();
					return userDatabase.GetLayoutForUser(-1, layoutName, userId, useDatabaseRef, ref result);
				}
				return null;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetLayoutForUser: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Removes all of a user's layouts. It skips the call entirely when result already holds an
		/// error on entry.
		/// </summary>
		public override void DeleteLayoutsForUser(int userId, ref MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "DeleteLayoutsForUser");
			try
			{
				if (result.Success)
				{
					IUserDbAccess userDatabase = new UserDbAccess();
					userDatabase.DeleteLayoutsForUser(-1, userId, ref result);
				}
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "DeleteLayoutsForUser: ERROR {0}", ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}
		}

		/// <summary>
		/// Downloads the backup descriptors from one node over FTP and turns them into a list.
		/// TempFiles is a relative path, so the folder lies under the current working directory.
		/// </summary>
		public override List<BackupDatabaseinfo> GetDatabaseListFromNode(Address address, List<Address> csmAddresses, string nodeIpAddres, Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabaseListFromNode(): {0}", address);
			Stopwatch m_Stopwatch = Stopwatch.StartNew();
			result = MethodResult.OK;

			var databaseList = new List<BackupDatabaseinfo>();
			try
			{
				string directory = @"TempFiles\" + address.Id;
				if (Directory.Exists(directory))
				{
					// The folder for this address id is wiped and recreated, so descriptors from
					// an earlier call cannot appear in the list.
					Directory.Delete(directory, true);
				}
				Directory.CreateDirectory(directory);

				var ftpClient = new FtpClient(nodeIpAddres, TXCARE_FTP_USER, TXCARE_FTP_PASSWORD);
				ftpClient.Connect(ref result);
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabaseListFromNode(): ftpClient.Connect result {0}", result);
				if (result.Success)
				{
					ftpClient.GetBackupInfoFiles(directory, remoteNodePath, ref result);
					if (result.Success)
					{
						databaseList = GetBackupDatabases(csmAddresses, directory);
					}
				}
				// Runs after both a successful and a failed connect. It is skipped only when an
				// exception is thrown, in which case the catch returns the list built so far.
				ftpClient.DisConnect(ref result);
				ftpClient.Dispose();
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabaseListFromNode: Node {0}, Error {1}", address, ex.Message);
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
				return databaseList;
			}
			m_Stopwatch.Stop();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "GetDatabaseListFromNode finished: Node {0}, result = {1} (time in method: {2})",
				address, result, m_Stopwatch.ElapsedMilliseconds);
			return databaseList;
		}

		/// <summary>
		/// Reads downloaded descriptors from one subfolder per node slot. A subfolder is matched to
		/// an address by its last character; for example, a folder ending in "2" matches the first
		/// address whose Name ends with "2". Subfolders with no match are skipped.
		/// </summary>
		private static List<BackupDatabaseinfo> GetBackupDatabases(List<Address> addresses, string directory)
		{
			var databaseList = new List<BackupDatabaseinfo>();
			var serializer = new XmlSerializer(typeof(BackupConfig));

			var addressDirectories = Directory.GetDirectories(directory);
			foreach (var addressDirectory in addressDirectories)
			{
				var addressFtpName = Path.GetFileName(addressDirectory);
				var lastChar = addressDirectory.Last().ToString();
				var address = addresses.FirstOrDefault(add => add.Name.EndsWith(lastChar));
				if (address != null)
				{
					var xmlFiles = Directory.GetFiles(addressDirectory);
					foreach (var file in xmlFiles)
					{
						try
						{
							using (TextReader reader = new StreamReader(file))
							{
								var config = serializer.Deserialize(reader) as BackupConfig;
								var database = new BackupDatabaseinfo(address, addressFtpName, config.DatabaseBackupFile, config.BackupDate, config.BackupTime,
									config.TxCareVersion, config.Comment);
								databaseList.Add(database);
							}
						}
						catch (InvalidOperationException ex)
						{
							// Only XML parse failures, which the serializer reports as
							// InvalidOperationException, are logged and skipped. Other exceptions,
							// such as a file that cannot be opened, go up to the caller.
							Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "Failure while parsing xml file {0}:\r\n{1}", file, ex);
						}
					}
				}
			}

			return databaseList;
		}

		/// <summary>
		/// Uploads a local backup pair to each node as a long-running call. The client polls its
		/// state and result through RunningWcfCallStateHelper, keyed by communicationId.
		/// </summary>
		public override void PutBackupDatabaseOnNodes(Dictionary<Address, string> ipAddresses, string filename, Cookie cookie, Guid communicationId)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "PutBackupDatabaseOnNodes(#{0},{1})", ipAddresses.Count, filename);
			MethodResult result = MethodResult.OK;

			if (PutBackupDatabaseOnNodesExecuting)
			{
				// While a run is already active, the call finishes at once with an empty
				// dictionary as the return value and a putBackupDatabaseOnNodesExecuting error.
				RunningWcfCallStateHelper.SetReturnValue(communicationId, new Dictionary<Address, MethodResult>());
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.putBackupDatabaseOnNodesExecuting, ""));
				RunningWcfCallStateHelper.SetResults(communicationId, new List<MethodResult> { result });
				// tell the client the call is ready
				RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.finished);

				return;
			}
			try
			{
				// Sets the busy flag before clearing the old state and marking the call as
				// running.
				SetPutBackupDatabaseOnNodesExecuting(true, cookie);
				RunningWcfCallStateHelper.ClearResultAndStateAndReturnValue(communicationId);
				RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.running);

				Stopwatch m_Stopwatch = Stopwatch.StartNew();

				// Serializes uploads on this instance even when two calls pass the flag check at
				// the same time.
				lock (this)
				{
					FtpClient ftpClient = null;
					try
					{
						foreach (var keyValue in ipAddresses)
						{
							// The target slot comes from the last character of the node's address
							// name: '1' gives "/slot1" and any other character gives "/slot2".
							var slot = keyValue.Key.Name.Last() == '1' ? @"/slot1" : @"/slot2";
							ftpClient = new FtpClient(keyValue.Value, TXCARE_FTP_USER, TXCARE_FTP_PASSWORD);
							// One result collects errors from every node. A failed connect skips
							// that node, and the single result returned describes the whole run.
							ftpClient.Connect(ref result);
							if (result.Success)
							{
								var log = true;
								if (LogHelper.LogClient == null)
								{
									log = InitLogServer();
								}
								if (log)
								{
									LogHelper.AddLogEvent(cookie, LogEventCode.DBSBackupDatabaseToNetwork, null, filename, keyValue);
								}
								// The file name is appended straight to the folder path with no
								// separator added. Both resulting paths must resolve inside the
								// backup folder before anything is uploaded.
								if (!IsInBackupDirectory(ftpRootDatabaseBackupDirectory + filename + ".bak") ||
									!IsInBackupDirectory(ftpRootDatabaseBackupDirectory + filename + ".xml"))
								{
									result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseBackupFileNotFound, filename));
								}
								else if (Directory.Exists(ftpRootDatabaseBackupDirectory))
								{
									if (File.Exists(ftpRootDatabaseBackupDirectory + filename + ".bak"))
									{
										if (File.Exists(ftpRootDatabaseBackupDirectory + filename + ".xml"))
										{
											// The .bak is uploaded before its .xml descriptor.
											// Both go to the slot folder on the node.
											ftpClient.UploadFile(ftpRootDatabaseBackupDirectory + filename + ".bak", remoteNodePath + slot, ref result);
											ftpClient.UploadFile(ftpRootDatabaseBackupDirectory + filename + ".xml", remoteNodePath + slot, ref result);
										}
										else
										{
											result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseBackupFileNotFound, ftpRootDatabaseBackupDirectory + filename + ".xml"));
										}
									}
									else
									{
										result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseBackupFileNotFound, ftpRootDatabaseBackupDirectory + filename + ".bak"));
									}
								}
								else
								{
									result.AddErrorCode(new DBSMethodResult(DBSErrorCode.databaseBackupDirectoryNotFound, ftpRootDatabaseBackupDirectory));
								}

								ftpClient.DisConnect(ref result);
							}
						}
					}
					catch (Exception ex)
					{
						result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
					}
					finally
					{
						ftpClient?.Dispose();

						// The return value here is the MethodResult itself, while the busy path
						// above returns a dictionary.
						RunningWcfCallStateHelper.SetReturnValue(communicationId, result);
						RunningWcfCallStateHelper.SetResults(communicationId, new List<MethodResult> { result });
						// tell the client the call is ready
						RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.finished);
						// The flag is cleared before waiting, so a new run may start while this
						// thread waits up to 5000 ms for the client to collect the results.
						SetPutBackupDatabaseOnNodesExecuting(false, cookie);
						RunningWcfCallStateHelper.WaitForClientToGetResults(communicationId, 5000);
					}
				}
				m_Stopwatch.Stop();
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "PutBackupDatabaseOnNodes finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);
			}
			finally
			{
				// Clears the flag again in case an exception was thrown before the inner finally
				// could run.
				SetPutBackupDatabaseOnNodesExecuting(false, cookie);
			}
		}

		/// <summary>
		/// Downloads a backup pair from a node into the local backup folder. The audit event is
		/// written once the connection succeeds, before the transfer starts.
		/// </summary>
		public override void GetBackupDatabaseFromNode(string ipAddress, string filename, Cookie cookie, out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetBackupDatabaseFromNode(ipaddress: {0}, file: {1})", ipAddress, filename);
			Stopwatch m_Stopwatch = Stopwatch.StartNew();

			result = new MethodResult();

			try
			{
				FtpClient ftpClient = new FtpClient(ipAddress, TXCARE_FTP_USER, TXCARE_FTP_PASSWORD);
				ftpClient.Connect(ref result);
				if (result.Success)
				{
					var log = true;
					if (LogHelper.LogClient == null)
					{
						log = InitLogServer();
					}
					if (log)
					{
						LogHelper.AddLogEvent(cookie, LogEventCode.DBSRestoreDatabaseFromNetwork, null, filename, ipAddress);
					}
					// The .bak is fetched before the .xml, and both outcomes are collected in the
					// same result.
					ftpClient.DownloadFile(ftpRootDatabaseBackupDirectory, remoteNodePath + filename + ".bak", ref result);
					ftpClient.DownloadFile(ftpRootDatabaseBackupDirectory, remoteNodePath + filename + ".xml", ref result);
					ftpClient.DisConnect(ref result);
				}
				ftpClient.Dispose();
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}
			m_Stopwatch.Stop();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "GetBackupDatabaseFromNode finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Deletes a backup pair on a node over FTP. Errors from the connect and from each delete
		/// are collected in result.
		/// </summary>
		public override void DeleteBackupDatabaseOnNode(string ipAddress, string filename, Cookie cookie,
			out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "DeleteBackupDatabaseOnNode({0}, {1})", ipAddress, filename);
			Stopwatch m_Stopwatch = Stopwatch.StartNew();

			result = new MethodResult();

			try
			{
				FtpClient ftpClient = new FtpClient(ipAddress, TXCARE_FTP_USER, TXCARE_FTP_PASSWORD);
				ftpClient.Connect(ref result);
				if (result.Success)
				{
					var log = true;
					if (LogHelper.LogClient == null)
					{
						log = InitLogServer();
					}
					if (log)
					{
						LogHelper.AddLogEvent(cookie, LogEventCode.DBSDeleteDatabaseOnNetwork, null, filename, ipAddress);
					}
					ftpClient.DeleteFile(remoteNodePath + filename + ".bak", ref result);
					ftpClient.DeleteFile(remoteNodePath + filename + ".xml", ref result);
					ftpClient.DisConnect(ref result);
				}
				ftpClient.Dispose();
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, ex.ToString()));
			}

			m_Stopwatch.Stop();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "DeleteBackupDatabaseOnNode finished : result = {0} (time in method: {1})", result, m_Stopwatch.ElapsedMilliseconds);

		}

		/// <summary>
		/// An empty database name gives a server-level connection, used here only to test the
		/// login. Exceptions give false.
		/// </summary>
		public override bool CheckConnectionMySqlServer(string databaseServer, string userName, string password, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "CheckConnectionMySqlServer: server: {0}, user: {1}", databaseServer, userName);
				string connString = CommonDbAccess.GetConnectionString(databaseServer, String.Empty, userName, password);
				return CommonDbAccess.CheckConnectionMySqlServer(connString, ref result);
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "CheckConnectionMySqlServer end: ERROR {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Same listing as GetDatabasesOfServer, but it uses a server-level connection with no
		/// database name.
		/// </summary>
		public override List<string> GetDatabasesOfMySqlServer(string databaseServer, string userName, string password,
			bool filterBadDatabases, Cookie cookie, ref MethodResult result)
		{
			try
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Debug, "GetDatabasesOfMySqlServer: server: {0}", databaseServer);
				List<string> databases = CommonDbAccess.GetDatabasesOfServer(CommonDbAccess.GetConnectionString(databaseServer, String.Empty, userName, password),
					ref result, filterBadDatabases);
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "GetDatabasesOfMySqlServer end: result {0}", result.Success);
				return databases;
			}
			catch (Exception ex)
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Error, "GetDatabasesOfMySqlServer end: ERROR {0}", ex.Message);
				return new List<string>();
			}
		}

		/// <summary>
		/// Checks the caller's callback channel and registers it for notifications under the
		/// caller's guid. The parameter hides the instance guid field.
		/// </summary>
		public override void Ping(Guid guid, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				var clientCallback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFDbsServerCallback>();
				if (clientCallback != null)
				{
					try
					{
						clientCallback.PingCallback();
						// The client is registered only after its PingCallback returns. A failing
						// callback is reported as callbackFailed and is not registered.
						NotificationHandler<IWCFDbsServerCallback>.AddStaticClient(clientCallback, guid);
					}
					catch (Exception ex)
					{
						Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "PingCallback failed {0}", ex.ToString());
						result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
					}
				}
			}
			catch (Exception exception)
			{
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod, exception.ToString()));
			}
		}

		/// <summary>
		/// Disposes this instance, which releases the log-server client. It always reports OK.
		/// </summary>
		public override void Stop(out MethodResult result)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Disposing");
			result = MethodResult.OK;
			Dispose();
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Disposed");
		}

		/// <summary>
		/// Serves Trace requests for this class.
		/// </summary>
		private readonly TraceListener<DatabaseServer> tracer = new TraceListener<DatabaseServer>();

		/// <summary>
		/// Any exception is returned as text instead of being thrown. The tracer parameter hides
		/// the field, so the field is reached through this.
		/// </summary>
		public override string Trace(string tracer, string parameters)
		{
			Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
			try
			{
				return this.tracer.Trace(this, tracer, parameters);
			}
			catch (Exception e)
			{
				return e.ToString();
			}
		}

		#region NIST: no (longer) implemented WCF methods
		/// <summary>
		/// Accepts any key and value without storing anything.
		/// </summary>
		public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
		{
			result = MethodResult.OK;
		}

		public override string GetComponentSetting(string settingKey, out MethodResult result)
		{
			result = MethodResult.OK;

			// Only the WriteEventLog key is read from the application configuration. Any other key
			// gives an empty string.
			if (!settingKey.Equals("WriteEventLog")) return String.Empty;

			return Common.Util.AppConfig.Load().GetAppSetting(settingKey);
		}

		/// <summary>
		/// Does nothing with its arguments and returns an empty result.
		/// </summary>
		public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
		{
			result = new MethodResult();
		}

		/// <summary>
		/// Returns an empty result without checking any connection.
		/// </summary>
		public override void CheckWCFConnections(out MethodResult result)
		{
			result = new MethodResult();
		}
		#endregion

		/// <summary>
		/// Resolves both paths to full form and checks that the path starts with the backup folder.
		/// A separator is appended to the folder first, so "C:\FtpRoot\DatabaseBackupX\a.bak" does
		/// not count as inside "C:\FtpRoot\DatabaseBackup".
		/// </summary>
		private bool IsInBackupDirectory(string path)
		{
			string baseDirectory = Path.GetFullPath(ftpRootDatabaseBackupDirectory)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Looks up the configured log server and pings it until it answers. On success the client
		/// is stored in LogHelper.LogClient for all later audit events.
		/// </summary>
		private bool InitLogServer()
		{
			MethodResult result = new MethodResult();
			int retryCount = 0;
			
			try
			{
				Belrobex_Component logServerConfig = database.GetConfiguredLogServer(ref result);
				if (logServerConfig != null)
				{
					logServer = new WCFLogServerClient(logServerConfig.Comp_WCF_ClientEndPointName);
					Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Connecting log-server.");
					// Pings at most 11 times with a 50 ms sleep after each try. The count check
					// below decides whether the connection is treated as failed.
					do
					{
						logServer.Ping(guid, out result);
						Thread.Sleep(50);
						retryCount++;
					}
					while (!result.Success && retryCount <= 10);
					if (retryCount > 10)
					{
						Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "Connecting log-server, retry count reached");
						// Clears the shared client so the next caller tries to connect again
						// instead of using an unreachable server.
						LogHelper.LogClient = null;
						return false;
					}
					Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Information, "Connected log-server.");
					LogHelper.LogClient = logServer;
					return true;
				}
				// Without a configured log-server component, no client is created and audit events
				// are skipped.
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "No log-server configured.");
				return false;
			}
			catch (Exception)
			{
				// Any exception, including from reading the configuration, gives false without
				// logging. Callers then skip their audit event.
				return false;
			}
		}

		#region TransactionContext
		/// <summary>
		/// Waits up to LockTimeout for the write lock and then opens a context on the shared access
		/// object. The lock allows recursion, so the same thread may take it again.
		/// </summary>
		private void CreateDatabaseTransaction(ref MethodResult result)
		{
			if (transactionLock.TryEnterWriteLock(LockTimeout))
			{
				TransactionId = database.CreateTransactionContext(ref result, true);
			}
			else
			{
				Common.Logging.Write(Common.KnownTracer.DatabaseServer, Common.TracingLevel.Warning, "TransactionLock timeout {0}", LockTimeout);
				// On timeout no transaction is opened, and result gets a general error so the
				// caller skips its database steps.
				result.AddErrorCode(new DBSMethodResult(DBSErrorCode.generalExceptionInMethod));
			}
		}

		/// <summary>
		/// Destroys the current context, resets the id to -1 and releases the write lock. It must
		/// be paired with a CreateDatabaseTransaction on the same thread.
		/// </summary>
		private void CloseDatabaseTransaction()
		{
			MethodResult result = new MethodResult();
			database.DestroyTransactionContext(TransactionId, ref result);
			TransactionId = -1;
			transactionLock.ExitWriteLock();
		}
		#endregion
	}
}
