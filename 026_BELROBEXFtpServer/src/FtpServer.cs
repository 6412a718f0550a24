/*
 * Hosts an FTP server built on a COM server component and applies the program's rules through that
 * component's events: who may log in, who may change files, and how many downloads may run at
 * once. The constructor runs its steps in a fixed order. It looks up the component id, then reads
 * settings (the first read of AppSettings fixes the id), then creates the root and firmware
 * folders and starts the FTP listener. Next it copies the download limit into the accounting
 * object, and last it sets the started event that Ping checks. Each startup helper that fails
 * records an FTPMethodResult in startupErrors under lck. The event handlers decide by setting
 * their ref action parameter to Allow or Deny.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.Common.AppSettings;

namespace BELROBEX.FtpServer
{
    public partial class FtpServer : WCFFtpServerServer
    {
        #region attributes

        /// <summary>
        /// Each protocol gets its own COM server instance, and HookupEvents wires every instance to
        /// the same handlers.
        /// </summary>
        private Interop.zendeLio.solmenixFTPDCom serverFTP;
        private Interop.zendeLio.solmenixFTPDCom serverSFTP;
        private const string SolmenixLicenseKey = "<SOLMENIX-LICENSE-KEY>";
        private ConfigurationDatabaseAccess.ConfigDbAccess database;
        private IAppSettings appSettings;

        /// <summary>
        /// Created on first use from the IoC container and given the id at that moment, then
        /// cached. A first read before the constructor assigns id would therefore leave
        /// DefaultComponentId at -1.
        /// </summary>
        public IAppSettings AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
                    appSettings.DefaultComponentId = id;
                }
                return appSettings;
            }
        }

        /// <summary>
        /// Stays -1 when the configuration database lookup fails.
        /// </summary>
        private int id = -1;

        private TraceListener<FtpServer> tracer = new TraceListener<FtpServer>();

        /// <summary>
        /// Set only at the end of the constructor, and left unset if folder creation fails or no
        /// listener starts.
        /// </summary>
        System.Threading.ManualResetEvent started = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Read by Ping and by StartupErrors and written by the startup helpers, always while
        /// holding lck.
        /// </summary>
        List<FTPMethodResult> startupErrors = new List<FTPMethodResult>();
        /// <summary>
        /// Holds the defaults from Settings until ReadSettings overwrites them with stored values.
        /// </summary>
        readonly Settings settings = new Settings();
        /// <summary>
        /// Its MaxDownloadSessions stays 0, and so refuses every download, until the constructor
        /// reaches its last steps.
        /// </summary>
        DownloadAccounting downloadAccounting = new DownloadAccounting();

        object lck = new object();

        #endregion

        #region constructor

        public FtpServer()
        {
            database = new ConfigurationDatabaseAccess.ConfigDbAccess();

            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "FTP server starting...");

            MethodResult result = MethodResult.OK;
            // If the lookup fails, id stays -1 and settings are read for that id.
            ConfigurationDatabaseAccess.Belrobex_Component belrobexComp = this.database.GetConfiguredFtpServer(ref result);
            if (result.Success)
            {
                id = belrobexComp.Comp_Id;
            }

            // A failure here is only logged, and startup continues with whatever values the
            // settings object holds.
            ReadSettings(out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Warning, "Failed to read the FTP server settings from the database. Default values will be used. Error: {0}", result);
            }

            // Without the root directory the constructor returns early, so started is never set
            // and downloads stay limited to zero.
            TryCreateRootDirectory(out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Error, "Failed to create FTP root directory: {0}", result);
                return;
            }

            // Becomes true if at least one protocol listener started. Only the FTP listener is
            // started in this constructor.
            bool success = false;

            TryStartFtp(settings.FtpPortFtp, out result);
            if (result.Success)
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Listening on port {0} for FTP commands", settings.FtpPortFtp);
            }
            else
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Error, "Failed to start FTP server on port {0}: {1}", settings.FtpPortFtp, result);
            }
            success |= result.Success;

            success |= result.Success;

            if (!success)
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Error, "Could not start any FTP protocol");
                return;
            }

            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "FTP server started - Root directory = {0}", settings.FtpRootDirectory);
            // The limit is copied only after startup has succeeded. Before this line every
            // download registration fails.
            this.downloadAccounting.MaxDownloadSessions = this.settings.FtpMaxConcurrentDownloads;
            started.Set();
        }

        /// <summary>
        /// Returns a copy taken under lck, so a caller can enumerate it while startup code may
        /// still add errors.
        /// </summary>
        public List<FTPMethodResult> StartupErrors
        {
            get { lock (lck) return new List<FTPMethodResult>(startupErrors); }
        }
        #endregion

        /// <summary>
        /// Each GetSetting call passes the current value as the default, so a missing key keeps the
        /// default from Settings. FtpRootFirmwareDirectory is not read and keeps its own default.
        /// If an exception occurs partway, the values already read stay applied, and
        /// failedToReadSettingsFromDatabase is recorded.
        /// </summary>
        void ReadSettings(out MethodResult result)
        {
            result = new MethodResult();

            try
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Reading settings for FTP (id:{0})", id);

                this.settings.FtpUsername = AppSettings.GetSetting("FtpUsername", settings.FtpUsername);
                this.settings.FtpPassword = AppSettings.GetSetting("FtpPassword", settings.FtpPassword);
                this.settings.FtpRootDirectory = AppSettings.GetSetting("FtpRootDirectory", settings.FtpRootDirectory);
                this.settings.FtpPortFtp = AppSettings.GetSetting("FtpPortFtp", settings.FtpPortFtp);
                this.settings.FtpPortSftp = AppSettings.GetSetting("FtpPortSftp", settings.FtpPortSftp);
                this.settings.FtpMaxTransferRate = AppSettings.GetSetting("FtpMaxTransferRate", settings.FtpMaxTransferRate);
                this.settings.FtpMaxConcurrentDownloads = AppSettings.GetSetting("FtpMaxConcurrentDownloads", settings.FtpMaxConcurrentDownloads);

                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Ftp username: {0}", settings.FtpUsername);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Ftp password: {0}", "**********");
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Ftp root directory: {0}", settings.FtpRootDirectory);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Ftp port ftp: {0}", settings.FtpPortFtp);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Ftp port sftp: {0}", settings.FtpPortSftp);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Ftp max transfer rate: {0}", settings.FtpMaxTransferRate);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "FTP maximum of concurrent download sessions: {0}", settings.FtpMaxConcurrentDownloads);
            }
            catch (Exception exception)
            {
                var error = new FTPMethodResult(FTPErrorCode.failedToReadSettingsFromDatabase, exception.ToString());
                result.AddErrorCode(error);
                lock (lck) startupErrors.Add(error);
            }
        }

        /// <summary>
        /// Creates the root folder and then the firmware folder. A failure in either folder is
        /// recorded with the root path.
        /// </summary>
        void TryCreateRootDirectory(out MethodResult result)
        {
            result = new MethodResult();

            try
            {
                if (!System.IO.Directory.Exists(settings.FtpRootDirectory))
                    System.IO.Directory.CreateDirectory(settings.FtpRootDirectory);

                if (!System.IO.Directory.Exists(settings.FtpRootFirmwareDirectory))
                    System.IO.Directory.CreateDirectory(settings.FtpRootFirmwareDirectory);

            }
            catch (Exception exception)
            {
                var error = new FTPMethodResult(FTPErrorCode.failedToCreateFtpRootDirectory, settings.FtpRootDirectory, exception.ToString());
                result.AddErrorCode(error);
                lock (lck) startupErrors.Add(error);
            }
        }

        /// <summary>
        /// Configures a new COM server for plain FTP and attaches the handlers before Start, so
        /// that no connection arrives without them. Then it listens on port. An exception from any
        /// step is recorded as failedToStartFtpServer.
        /// </summary>
        void TryStartFtp(int port, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                this.serverFTP = new Interop.zendeLio.solmenixFTPDComClass();
                this.serverFTP.LicenseKey = SolmenixLicenseKey;
                this.serverFTP.GreetingMessage = "OTN FTP Server @ " + Environment.MachineName + " ready";
                this.serverFTP.Protocol = Interop.zendeLio.ProtocolsEnum.FTP;
                this.serverFTP.Threads = false;
                this.serverFTP.PasvPort = 20;
                HookupEvents(this.serverFTP);
                this.serverFTP.Start(port);
            }
            catch (Exception exception)
            {
                var error = new FTPMethodResult(FTPErrorCode.failedToStartFtpServer, exception.ToString());
                result.AddErrorCode(error);
                lock (lck) startupErrors.Add(error);
            }
        }

        /// <summary>
        /// Follows the same sequence as TryStartFtp, but for SFTP. An RSA key is loaded from XML
        /// and assigned as Certificate before the server starts.
        /// </summary>
        void TryStartSftp(int port, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                var key = new Interop.WODSSHKeyLib.KeysClass();
                key.FromXmlString("<RSA-PRIVATE-KEY-XML>");

                this.serverSFTP = new Interop.zendeLio.solmenixFTPDComClass();
                this.serverSFTP.LicenseKey = SolmenixLicenseKey;
                this.serverSFTP.GreetingMessage = "OTN SFTP Server @ " + Environment.MachineName + " ready";
                this.serverSFTP.Protocol = Interop.zendeLio.ProtocolsEnum.SFTP;
                this.serverSFTP.Threads = false;
                this.serverSFTP.Certificate = key;
                HookupEvents(this.serverSFTP);
                this.serverSFTP.Start(port);
            }
            catch (Exception exception)
            {
                var error = new FTPMethodResult(FTPErrorCode.failedToStartSftpServer, exception.ToString());
                result.AddErrorCode(error);
                lock (lck) startupErrors.Add(error);
            }
        }

        #region event handling

        /// <summary>
        /// Both protocols share every handler below. In each callback the user argument identifies
        /// the session.
        /// </summary>
        void HookupEvents(Interop.zendeLio.solmenixFTPDCom server)
        {
            server.Connecting += HandleServerConnecting;
            server.LoginPassword += HandleServerLoginPassword;
            server.Command += HandleServerCommand;
            server.Response += HandleServerResponse;
            server.Disconnected += HandleServerUserDisconnected;
            server.UploadFile += HandleServerUploadFile;
            server.DownloadFile += HandleServerDownloadFile;
            server.DeleteFile += HandleServerDeleteFile;
            server.MakeDir += HandleServerMakeDir;
            server.RemoveDir += HandleServerRemoveDir;
            server.Rename += HandleServerRename;
            server.TransferStatus += HandleServerTransferStatus;
            server.TransferComplete += HandleServerTransferComplete;
        }

        /// <summary>
        /// Every connection is accepted. Authorization happens at login and again for each file
        /// operation.
        /// </summary>
        void HandleServerConnecting(Interop.zendeLio.FtpUser user, ref Interop.zendeLio.FtpActions action)
        {
            action = Interop.zendeLio.FtpActions.Allow;
            Log(user, action, "Connecting");
        }

        /// <summary>
        /// Command lines go through GetLogLine, so a PASS command is masked before it is written to
        /// the log.
        /// </summary>
        void HandleServerCommand(Interop.zendeLio.FtpUser user, ref string cmdLine)
        {
            string logLine = GetLogLine(cmdLine);
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, " --> Command  = '{0}' - User IP = {1} - Protocol = {2}", logLine, user.RemoteIP, user.Protocol);
        }

        void HandleServerResponse(Interop.zendeLio.FtpUser user, ref string respLine)
        {
            string logLine = GetLogLine(respLine);
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, " <-- Response = '{0}' - User IP = {1} - Protocol = {2}", logLine, user.RemoteIP, user.Protocol);
        }

        /// <summary>
        /// Frees any download slot the user held, since a disconnect can come without a completed
        /// transfer.
        /// </summary>
        void HandleServerUserDisconnected(Interop.zendeLio.FtpUser user)
        {
            this.downloadAccounting.UnregisterDownloadSession(user);
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "User disconnected {0}", user.RemoteIP);
        }

        /// <summary>
        /// Turns CR, LF and tab into spaces so one command stays on one log line. Any line that
        /// starts with "PASS " in any case is replaced, so "pass secret\r\n" becomes "PASS
        /// **********". A null line gives an empty string.
        /// </summary>
        private string GetLogLine(string ftpLine)
        {
            string line = ftpLine ?? String.Empty;
            line = line.Replace('\r', ' ');
            line = line.Replace('\n', ' ');
            line = line.Replace('\t', ' ');
            if (line.ToUpper().StartsWith("PASS "))
            {
                line = "PASS **********";
            }

            return line;
        }

        /// <summary>
        /// Uploads, like delete, rename and directory changes, are allowed only for the configured
        /// user, so anonymous logins are denied.
        /// </summary>
        void HandleServerUploadFile(Interop.zendeLio.FtpUser user, string relativePath, ref string resolvedPath, ref Interop.zendeLio.FtpActions action)
        {
            action = DenyForUnauthenticated(user);
            Log(user, action, string.Format("UploadFile - Path = '{0}'", relativePath));
        }

        /// <summary>
        /// Treats a transfer status event as the end of a download and frees the slot. A false
        /// result only means the user held no slot, as with an upload. The transfer itself is
        /// always allowed.
        /// </summary>
        void HandleServerTransferStatus(Interop.zendeLio.FtpUser user, ref Interop.zendeLio.FtpActions action)
        {
            bool success = this.downloadAccounting.UnregisterDownloadSession(user);
            action = Interop.zendeLio.FtpActions.Allow;
            Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "TransferStatus (Download Unregister? result={0})", success ? "OK" : "No download ... An upload?");
        }

        /// <summary>
        /// A successful transfer does not free the slot here; that is left to the transfer status
        /// and disconnect handlers.
        /// </summary>
        void HandleServerTransferComplete(Interop.zendeLio.FtpUser user, bool successful)
        {
            if (!successful)
            {
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "=== Unregister user (after TransferComplete Failed result).");
                this.downloadAccounting.UnregisterDownloadSession(user);
            }
            TracingLevel level = successful ? TracingLevel.Information : TracingLevel.Warning;
            Logging.Write(KnownTracer.FtpServer, level, "TransferComplete ({0}) - Path = '{1}' - User IP = {2} - Protocol = {3} - Login = {4}", successful ? "OK" : "FAILED", user.TransferFilename, user.RemoteIP, user.Protocol, user.Login);
        }

        void HandleServerRename(Interop.zendeLio.FtpUser user, string relativePath, string resolvedPath, ref string newName, ref Interop.zendeLio.FtpActions action)
        {
            action = DenyForUnauthenticated(user);
            Log(user, action, string.Format("Rename - PathFrom = '{0}' - PathTo = '{1}'", relativePath, newName));
        }

        void HandleServerRemoveDir(Interop.zendeLio.FtpUser user, string relativePath, ref string resolvedPath, ref Interop.zendeLio.FtpActions action)
        {
            action = DenyForUnauthenticated(user);
            Log(user, action, string.Format("RemoveDir - Path = '{0}'", relativePath));
        }

        void HandleServerMakeDir(Interop.zendeLio.FtpUser user, string relativePath, ref string resolvedPath, ref Interop.zendeLio.FtpActions action)
        {
            action = DenyForUnauthenticated(user);
            Log(user, action, string.Format("MakeDir - Path = '{0}'", relativePath));
        }

        /// <summary>
        /// Only downloads are counted: a user without a free slot gets Deny. No authentication
        /// check is made here, so anonymous users may download.
        /// </summary>
        void HandleServerDownloadFile(Interop.zendeLio.FtpUser user, string relativePath, ref string resolvedPath, ref Interop.zendeLio.FtpActions action)
        {
            bool success = this.downloadAccounting.RegisterDownloadSession(user);
            action = success ? Interop.zendeLio.FtpActions.Allow : Interop.zendeLio.FtpActions.Deny;

            Log(user, action, string.Format("DownloadFile - Path = '{0}' result={1}", relativePath, success ? "OK!" : "NOT OK!"));
        }

        void HandleServerDeleteFile(Interop.zendeLio.FtpUser user, string relativePath, ref string resolvedPath, ref Interop.zendeLio.FtpActions action)
        {
            action = DenyForUnauthenticated(user);
            Log(user, action, string.Format("DeleteFile - Path = '{0}'", relativePath));
        }

        /// <summary>
        /// Accepts the configured login and password, or the anonymous login with any password. The
        /// credentials are read from user, not from the login and password parameters. Accepted
        /// users get the root directory as home and the configured transfer rate.
        /// </summary>
        void HandleServerLoginPassword(Interop.zendeLio.FtpUser user, string login, string password, ref Interop.zendeLio.FtpActions action)
        {
            if (IsAuthenticatedUser(user) || IsAnonymousUser(user))
            {
                action = Interop.zendeLio.FtpActions.Allow;
                user.HomeDir = settings.FtpRootDirectory;
                user.MaxTransferRate = settings.FtpMaxTransferRate;
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Successful password login - User IP = {0} - Protocol = {1} - Login = {2}", user.RemoteIP, user.Protocol, user.Login);
            }
            else
            {
                action = Interop.zendeLio.FtpActions.Deny;
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Warning, "Unsuccessful password login - User IP = {0} - Protocol = {1} - Login = {2}", user.RemoteIP, user.Protocol, user.Login);
            }
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Allowed actions are logged at Information and denied ones at Warning.
        /// </summary>
        void Log(Interop.zendeLio.FtpUser user, Interop.zendeLio.FtpActions action, string message)
        {
            var level = action == Interop.zendeLio.FtpActions.Allow ? TracingLevel.Information : TracingLevel.Warning;
            Logging.Write(KnownTracer.FtpServer, level, "{0} - User IP = {1} - Protocol = {2} - Login = {3} - {4}", message, user.RemoteIP, user.Protocol, user.Login, action);
        }

        Interop.zendeLio.FtpActions DenyForUnauthenticated(Interop.zendeLio.FtpUser user)
        {
            var action = IsAuthenticatedUser(user) ? Interop.zendeLio.FtpActions.Allow : Interop.zendeLio.FtpActions.Deny;
            return action;
        }

        /// <summary>
        /// Requires an exact, case-sensitive match of both login and password against the settings.
        /// A null user counts as unauthenticated.
        /// </summary>
        bool IsAuthenticatedUser(Interop.zendeLio.FtpUser user)
        {
            return user != null && user.Login == settings.FtpUsername && user.Password == settings.FtpPassword;
        }

        bool IsAnonymousUser(Interop.zendeLio.FtpUser user)
        {
            // The login alone decides and the password is not checked. The comparison is
            // case-sensitive, so "Anonymous" does not match.
            return user != null && user.Login == Settings.FtpUsernameAnonymous;
        }

        #endregion
    }
}
