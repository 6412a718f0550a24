// System Usings
using System;
using System.Threading;
using System.IO;

// DBS Usings
using BELROBEX.Common;

// Primary Import
using WeOnlyDo.Client;

namespace BELROBEX.DatabaseServer
{
    /// <summary>
    /// Wraps an FtpDLX session as a small state machine: the constructor wires three library events
    /// that write ftpState and errorMessage, and each transfer method polls ftpState in a loop. The
    /// loop starts its operation when the state is Connected and returns once the done event has
    /// set Done or Error. Connect must run first, and a method called while NotConnected reports
    /// failure at once.
    /// </summary>
    public class FtpClient : IDisposable
    {
        #region Properties


        /// <summary>
        /// Shared by the event handlers and the polling loops. Done is set only by the done event,
        /// and Error only by the done and connected events. The polling methods turn Done back into
        /// Connected.
        /// </summary>
        public enum Enum_FtpStates
        {
            NotConnected,
            Connecting,
            Connected,
            DisConnecting,
            GettingFiles,
            PuttingFile,
            GettingFile,
            DeletingFile,
            Done,
            Error
        };

        #endregion

        private FtpDLX ftpClient = null;
        private Enum_FtpStates ftpState = Enum_FtpStates.NotConnected;
        private string errorMessage = string.Empty;
        /// <summary>
        /// Counts only waits in the Connecting state. At 100 ms per wait, 20 retries give a pending
        /// connection about two seconds before an operation gives up.
        /// </summary>
        private readonly int retryCount = 20;

        private const string SolmenixLicenseKey = "YOUR-SOLMENIX-LICENSE-KEY";
        /// <param name="host"> IP Address of the server </param>
        /// <param name="user"> User for the ftp connection </param>
        /// <param name="password"> Password for the connection </param>
        public FtpClient(string host, string user, string password)
        {
            this.ftpClient = new FtpDLX();
            this.ftpClient.LicenseKey = SolmenixLicenseKey; // WeOnlyDo license key
            this.ftpClient.Hostname = host;
            this.ftpClient.Login = user;
            this.ftpClient.Password = password;
            // Passive is turned off, so the library uses active-mode transfers.
            this.ftpClient.Passive = false;
            // The polling methods see progress only through these handlers; without them ftpState
            // would stay in Connecting or in a busy state.
            this.ftpClient.ConnectedEvent += new FtpDLX.ConnectedDelegate(FtpClient_ConnectedEvent);
            this.ftpClient.LoopItemEvent += new FtpDLX.LoopDelegate(FtpClient_LoopEvent);
            this.ftpClient.DoneEvent += new FtpDLX.DoneDelegate(FtpClient_DoneEvent);
        }

        ~FtpClient()
        {
            this.ftpClient.Dispose();
        }

        /// <summary>
        /// Ends each operation the library reports as done. An error code of zero marks success
        /// with Done; any other code stores the library's description for the next error report and
        /// sets Error.
        /// </summary>
        void FtpClient_DoneEvent(object sender, FtpDoneArgs args)
        {
            if (args.Error == 0)
            {
                ftpState = Enum_FtpStates.Done;
            }
            else
            {
                errorMessage = args.Description;
                ftpState = Enum_FtpStates.Error;
            }
        }

        /// <summary>
        /// Here Error is an exception object, not the numeric code of the done event, and its
        /// Message becomes errorMessage.
        /// </summary>
        void FtpClient_ConnectedEvent(object sender, FtpConnectedArgs args)
        {
            if (args.Error == null)
            {
                this.ftpState = Enum_FtpStates.Connected;
            }   
            else
            {
                errorMessage = args.Error.Message;
                ftpState = Enum_FtpStates.Error;
            }
             
        }

        /// <summary>
        /// Runs for each item the library loops over; setting Skip leaves that item out.
        /// </summary>
        void FtpClient_LoopEvent(object sender, FtpLoopArgs args)
        {
            if (args.RemoteFile != null)
            {
                string ext = System.IO.Path.GetExtension(args.RemoteFile).ToUpper();
                // The extension is upper-cased before comparing, so "db.bak" and "DB.Bak" both
                // give ".BAK" and are skipped, while "db.bak.zip" gives ".ZIP" and is kept.
                args.Skip = (ext == ".BAK");
            }
        }

        public bool IsDisposed { get; protected set; }

        /**
        * Dispose all objects regard to this data source.
        */
        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing. With disposing false, only the flag is set.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    ftpClient.Dispose();
                }
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }


        /// <summary>
        /// Connect to the ftp server
        /// </summary>
        public void Connect(ref MethodResult result)
        {
            // Cleared so that a message from an earlier failure is not reported for this attempt;
            // each operation method does the same.
            this.errorMessage = string.Empty;
            Enum_FtpStates previousState = this.ftpState;
            try
            {
                // The state is set before Connect is called. FtpClient_ConnectedEvent then moves
                // it to Connected or Error. If Connect throws, the earlier state is restored.
                this.ftpState = Enum_FtpStates.Connecting;
                this.ftpClient.Connect();
            }
            catch (Exception ex)
            {
                // If the connected event already ran and set Connected or Error before the
                // exception, that state is kept.
                if (this.ftpState == Enum_FtpStates.Connecting)
                {
                    this.ftpState = previousState;
                }
                // The hostname goes into the error along with the exception text, so the report
                // names the server that failed.
                result.AddErrorCode(new DBSMethodResult(DBSErrorCode.ftpClientConnectFailed, this.ftpClient.Hostname, ex.Message));
            }
        }

        /// <summary>
        /// Disconnect from the ftp server
        /// </summary>
        public void DisConnect(ref MethodResult result)
        {
            this.errorMessage = string.Empty;
            try
            {
                this.ftpClient.Disconnect();
                // The state changes only after Disconnect returns, so if Disconnect throws, the
                // state is left unchanged.
                this.ftpState = Enum_FtpStates.DisConnecting;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBSMethodResult(DBSErrorCode.ftpClientDisConnectFailed, ex.Message));
            }
        }

        /// <param name="localPath"> Local path where the files will be received </param>
        /// <param name="remotePath">Remote path on the ftpserver</param>
        public void GetBackupInfoFiles(string localPath, string remotePath, ref MethodResult result)
        {
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "GetBackupInfoFiles(): local path: {0}", localPath);
            bool ready = false;
            this.errorMessage = string.Empty;
            int retries = 0;
            // Each pass reads ftpState and acts on it. Connected starts fetching the remote folder
            // and moves to GettingFiles, the handlers then set Done or Error, and Done returns the
            // state to Connected. Only Connecting waits count against retryCount; the 500 ms
            // GettingFiles waits do not.
            while (!ready && retries < this.retryCount)
            {
                switch (this.ftpState)
                {
                    case Enum_FtpStates.NotConnected:
                        // NotConnected means Connect was not called or did not start, so failure
                        // is reported without waiting.
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.getBackupInfoFilesFails, errorMessage));
                        ready = true;
                        break;
                    case Enum_FtpStates.Connected:
                        this.ftpState = Enum_FtpStates.GettingFiles;
                        this.ftpClient.GetFiles(localPath, remotePath, 2);
                        break;
                    case Enum_FtpStates.Connecting:
                        retries++;
                        Thread.Sleep(100);
                        break;
                    case Enum_FtpStates.GettingFiles:
                        Thread.Sleep(500);
                        break;
                    case Enum_FtpStates.Done:
                        // Returning to Connected lets the next method call start its own operation
                        // on the same connection.
                        this.ftpState = Enum_FtpStates.Connected;
                        ready = true;
                        break;
                    case Enum_FtpStates.Error:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.getBackupInfoFilesFails, errorMessage));
                        ready = true;
                        break;
                }
            }
            // Logged whether the loop succeeded or failed; errors go only into result.
            Logging.Write(KnownTracer.DatabaseServer, TracingLevel.Information, "GetBackupInfoFiles() finished: local path: {0}", localPath);

            // True only when the loop ended by using up its Connecting waits, for example 20 waits
            // of 100 ms with no connected event.
            if (retries >= this.retryCount)
            {
                result.AddErrorCode(new DBSMethodResult(DBSErrorCode.getBackupInfoFilesFails, errorMessage));
            }
        }

        /// <summary>
        /// Uses the same polling scheme as GetBackupInfoFiles: PutFile is started from Connected,
        /// and failures are reported as ftpBackupToNodeFails.
        /// </summary>
        public void UploadFile(string localfile, string remotePath, ref MethodResult result)
        {
            bool ready = false;
            this.errorMessage = string.Empty;
            int retries = 0;
            while (!ready && retries < this.retryCount)
            {
                switch (this.ftpState)
                {
                    case Enum_FtpStates.NotConnected:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.ftpBackupToNodeFails, errorMessage));
                        ready = true;
                        break;
                    case Enum_FtpStates.Connected:
                        // The busy state is set before PutFile is called, so the next pass does
                        // not start the upload a second time.
                        this.ftpState = Enum_FtpStates.PuttingFile;
                        this.ftpClient.PutFile(localfile, remotePath);
                        break;
                    case Enum_FtpStates.Connecting:
                        retries++;
                        Thread.Sleep(100);
                        break;
                    case Enum_FtpStates.Done:
                        this.ftpState = Enum_FtpStates.Connected;
                        ready = true;
                        break;
                    case Enum_FtpStates.Error:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.ftpBackupToNodeFails, errorMessage));
                        ready = true;
                        break;
                }
            }

            // Reached after about two seconds of Connecting waits; this adds a second error code
            // only on that path.
            if (retries >= this.retryCount)
            {
                result.AddErrorCode(new DBSMethodResult(DBSErrorCode.ftpBackupToNodeFails, errorMessage));
            }
        }

        /// <summary>
        /// Uses the same polling scheme: GetFile is started from Connected, and failures are
        /// reported as downloadFileFails.
        /// </summary>
        public void DownloadFile(string localPath, string remoteFile, ref MethodResult result)
        {
            bool ready = false;
            this.errorMessage = string.Empty;
            int retries = 0;
            while (!ready && retries < this.retryCount)
            {
                switch (this.ftpState)
                {
                    case Enum_FtpStates.NotConnected:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.downloadFileFails, errorMessage));
                        ready = true;
                        break;
                    case Enum_FtpStates.Connected:
                        this.ftpState = Enum_FtpStates.GettingFile;
                        // A leading slash is added, so "backup.sql" is requested as "/backup.sql",
                        // an absolute path from the server root.
                        this.ftpClient.GetFile(localPath, "/" + remoteFile);
                        break;
                    case Enum_FtpStates.Connecting:
                        retries++;
                        Thread.Sleep(100);
                        break;
                    case Enum_FtpStates.Done:
                        this.ftpState = Enum_FtpStates.Connected;
                        ready = true;
                        break;
                    case Enum_FtpStates.Error:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.downloadFileFails, errorMessage));
                        ready = true;
                        break;
                }
            }

            // True only after 20 Connecting waits without the connected event.
            if (retries >= this.retryCount)
            {
                result.AddErrorCode(new DBSMethodResult(DBSErrorCode.downloadFileFails, errorMessage));
            }
        }

        /// <summary>
        /// Uses the same polling scheme for deletion: remoteFile is passed unchanged, unlike in
        /// DownloadFile, and failures are reported as backupFileDeleteFails.
        /// </summary>
        public void DeleteFile(string remoteFile, ref MethodResult result)
        {
            bool ready = false;
            this.errorMessage = string.Empty;
            int retries = 0;
            while (!ready && retries < this.retryCount)
            {
                switch (this.ftpState)
                {
                    case Enum_FtpStates.NotConnected:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.backupFileDeleteFails, errorMessage));
                        ready = true;
                        break;
                    case Enum_FtpStates.Connected:
                        // Setting DeletingFile before the call stops a later pass from issuing the
                        // delete again while the done event is pending.
                        this.ftpState = Enum_FtpStates.DeletingFile;
                        this.ftpClient.DeleteFile(remoteFile);
                        break;
                    case Enum_FtpStates.Connecting:
                        retries++;
                        Thread.Sleep(100);
                        break;
                    case Enum_FtpStates.Done:
                        this.ftpState = Enum_FtpStates.Connected;
                        ready = true;
                        break;
                    case Enum_FtpStates.Error:
                        result.AddErrorCode(new DBSMethodResult(DBSErrorCode.backupFileDeleteFails, errorMessage));
                        ready = true;
                        break;
                }
            }

            if (retries >= this.retryCount)
            {
                // Adds the delete failure when the connection never left Connecting within the
                // retry limit.
                result.AddErrorCode(new DBSMethodResult(DBSErrorCode.backupFileDeleteFails, errorMessage));
            }
        }
    }
}
