// Stand-in for the WeOnlyDo FTP client (WeOnlyDo.Client.FtpDLX) with the members 010's FtpClient uses:
// Hostname, Login, Password, Passive, LicenseKey, Connect, Disconnect, GetFiles, GetFile, PutFile,
// DeleteFile, Dispose and the ConnectedEvent, LoopItemEvent and DoneEvent events. As in the WeOnlyDo
// client, each call returns at once and the work runs in the background: Connect ends with ConnectedEvent,
// the transfers and deletes end with DoneEvent. The FTP session is handed on to FluentFTP.
using System;
using System.IO;
using System.Threading.Tasks;
using FluentFTP;

namespace WeOnlyDo.Client
{
    public class FtpConnectedArgs : EventArgs
    {
        /// <summary>Null when the connection and login succeeded.</summary>
        public Exception Error { get; internal set; }
    }

    public class FtpDoneArgs : EventArgs
    {
        /// <summary>0 when the operation succeeded.</summary>
        public int Error { get; internal set; }

        public string Description { get; internal set; }
    }

    public class FtpLoopArgs : EventArgs
    {
        public string LocalFile { get; internal set; }

        public string RemoteFile { get; internal set; }

        /// <summary>Set by the handler to leave this item out.</summary>
        public bool Skip { get; set; }
    }

    public class FtpDLX : IDisposable
    {
        public delegate void ConnectedDelegate(object sender, FtpConnectedArgs args);
        public delegate void DoneDelegate(object sender, FtpDoneArgs args);
        public delegate void LoopDelegate(object sender, FtpLoopArgs args);

        public event ConnectedDelegate ConnectedEvent;
        public event DoneDelegate DoneEvent;
        public event LoopDelegate LoopItemEvent;

        private FtpClient client;

        public string Hostname { get; set; }

        public int Port { get; set; } = 21;

        public string Login { get; set; }

        public string Password { get; set; }

        /// <summary>False: active mode, the server opens the data connections back to this host.</summary>
        public bool Passive { get; set; } = true;

        /// <summary>Kept; the stand-in needs no licence key.</summary>
        public string LicenseKey { get; set; }

        public void Connect()
        {
            client = new FtpClient(Hostname, Login, Password, Port);
            client.Config.DataConnectionType = Passive ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive;
            Task.Run(() =>
            {
                var args = new FtpConnectedArgs();
                try
                {
                    client.Connect();
                }
                catch (Exception ex)
                {
                    args.Error = ex;
                }
                ConnectedEvent?.Invoke(this, args);
            });
        }

        public void Disconnect()
        {
            client?.Disconnect();
        }

        /// <summary>
        /// Downloads the files under remotePath into localPath, keeping the folders, down to maxLevel
        /// levels below remotePath (0: remotePath alone). LoopItemEvent is raised for each file first.
        /// </summary>
        public void GetFiles(string localPath, string remotePath, int maxLevel)
        {
            Run(() => GetFiles(localPath, remotePath, maxLevel, 0));
        }

        private void GetFiles(string localPath, string remotePath, int maxLevel, int level)
        {
            foreach (FtpListItem item in client.GetListing(remotePath))
            {
                string localFile = Path.Combine(localPath, item.Name);
                if (item.Type == FtpObjectType.Directory)
                {
                    if (level < maxLevel)
                    {
                        GetFiles(localFile, item.FullName, maxLevel, level + 1);
                    }
                }
                else if (item.Type == FtpObjectType.File)
                {
                    var args = new FtpLoopArgs { LocalFile = localFile, RemoteFile = item.FullName };
                    LoopItemEvent?.Invoke(this, args);
                    if (!args.Skip)
                    {
                        Check(client.DownloadFile(localFile, item.FullName), item.FullName);
                    }
                }
            }
        }

        /// <summary>Downloads remoteFile into the folder localPath (or to the file localPath, when it names no folder).</summary>
        public void GetFile(string localPath, string remoteFile)
        {
            Run(() =>
            {
                string localFile = Directory.Exists(localPath) ? Path.Combine(localPath, Path.GetFileName(remoteFile)) : localPath;
                Check(client.DownloadFile(localFile, remoteFile), remoteFile);
            });
        }

        /// <summary>Uploads localFile into the folder remotePath (or to the file remotePath, when it names no folder).</summary>
        public void PutFile(string localFile, string remotePath)
        {
            Run(() =>
            {
                string remoteFile = remotePath.EndsWith("/") || client.DirectoryExists(remotePath)
                    ? remotePath.TrimEnd('/') + "/" + Path.GetFileName(localFile) : remotePath;
                Check(client.UploadFile(localFile, remoteFile, FtpRemoteExists.Overwrite, true), remoteFile);
            });
        }

        public void DeleteFile(string remoteFile)
        {
            Run(() => client.DeleteFile(remoteFile));
        }

        private static void Check(FtpStatus status, string file)
        {
            if (status == FtpStatus.Failed)
            {
                throw new IOException("Transfer of " + file + " failed.");
            }
        }

        private void Run(Action operation)
        {
            Task.Run(() =>
            {
                var args = new FtpDoneArgs();
                try
                {
                    operation();
                }
                catch (Exception ex)
                {
                    args.Error = 1;
                    args.Description = ex.Message;
                }
                DoneEvent?.Invoke(this, args);
            });
        }

        public void Dispose()
        {
            client?.Dispose();
            client = null;
        }
    }
}
