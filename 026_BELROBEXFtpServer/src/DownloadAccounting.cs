/*
 * Limits how many downloads may run at once by keeping a list of session keys, one for each pair
 * of remote IP and user UID. The server's download handler calls RegisterDownloadSession before it
 * allows a file to be sent. The transfer status, disconnect and failed-transfer handlers call
 * UnregisterDownloadSession to free that slot. MaxDownloadSessions must be set before registering,
 * because while it keeps its default of zero every new session is refused.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
namespace BELROBEX.FtpServer
{
    public partial class FtpServer
    {
        class DownloadAccounting
        {
            public int MaxDownloadSessions { get; set; }
            /// <summary>
            /// Keys of active download sessions. A key is never held twice, because
            /// RegisterDownloadSession checks Contains before it adds one.
            /// </summary>
            private List<string> downloadSessions;

            public DownloadAccounting()
            {
                downloadSessions = new List<string>();
            }

            private string GetDownloadSession(Interop.zendeLio.FtpUser user)
            {
                return user.RemoteIP + "-[" + user.UID.ToString() + "]";
            }

            /// <summary>
            /// Returns true when the user's key was registered and has been removed. Returns false
            /// when there was no registration, which callers read as a transfer that was not a
            /// download.
            /// </summary>
            public bool UnregisterDownloadSession(Interop.zendeLio.FtpUser user)
            {
                bool downloadRemoved = false;
                string downloadSession = GetDownloadSession(user);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Download Accounting: UnregisterDownloadSession ActualCount={0}", downloadSessions.Count);
                if (downloadSessions.Contains(downloadSession))
                {
                    downloadRemoved = downloadSessions.Remove(downloadSession);
                    Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Download Accounting: Remove Session Removeresult={0}", downloadRemoved ? "OK" : "FAIL");
                    downloadRemoved = true;
                }

                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Download Accounting: UnregisterDownloadSession for {0} result={1} ActualCount={2}", downloadSession, downloadRemoved ? "unregistered" : "no registration found!", downloadSessions.Count);
                return downloadRemoved;
            }

            /// <summary>
            /// Returns true when the key is already registered, since a repeat by the same session
            /// uses no extra slot, or when a slot is free and the key is added. Returns false once
            /// Count has reached MaxDownloadSessions, for example with a limit of 5 while five
            /// other keys are held.
            /// </summary>
            public bool RegisterDownloadSession(Interop.zendeLio.FtpUser user)
            {
                bool downloadAdded = false;
                string downloadSession = GetDownloadSession(user);
                Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Download Accounting: RegisterDownloadSession ActualCount={0}", downloadSessions.Count);
                if (downloadSessions.Contains(downloadSession))
                {
                    Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Download Accounting:  Session already active");
                    downloadAdded = true;
                }
                else if (downloadSessions.Count < MaxDownloadSessions)
                {
                    downloadSessions.Add(downloadSession);
                    Logging.Write(KnownTracer.FtpServer, TracingLevel.Debug, "Download Accounting: Add Session");
                    downloadAdded = true;
                }
                else
                {
                    Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Download Accounting: Maximum number ({0}) of concurrent download sessions reached", MaxDownloadSessions);
                }

                Logging.Write(KnownTracer.FtpServer, TracingLevel.Information, "Download Accounting:  RegisterDownloadSession for {0} result={1} ActualCount={2}", downloadSession, downloadAdded ? "OK" : "FAIL", downloadSessions.Count);
        
                return downloadAdded;
            }
        }
    }
}
