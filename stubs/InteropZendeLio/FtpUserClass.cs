// Stand-in for the zendeLio FtpUser COM coclass (FtpUserClass): one FTP connection of the
// stand-in server (solmenixFTPDComClass), with the login, home folder and transfer it holds.
namespace Interop.zendeLio
{
    using System;
    using System.IO;
    using System.Linq;
    using FubarDev.FtpServer;
    using FubarDev.FtpServer.ServerCommands;

    public class FtpUserClass : IFtpUser, FtpUser
    {
        private readonly IFtpConnection connection;

        internal FtpUserClass(IFtpConnection connection, int uid, ProtocolsEnum protocol)
        {
            this.connection = connection;
            UID = uid;
            Protocol = protocol;
            RemoteIP = connection.RemoteEndPoint?.Address.ToString();
        }

        public string RemoteIP { get; }
        public int UID { get; }
        public ProtocolsEnum Protocol { get; }
        public string Login { get; internal set; }
        public string Password { get; internal set; }
        public string HomeDir { get; set; }
        /// <summary>
        /// Kept only: the stand-in does not limit the transfer rate.
        /// </summary>
        public int MaxTransferRate { get; set; }
        public string TransferFilename { get; internal set; }

        internal bool Denied { get; set; }
        internal bool TransferPending { get; set; }
        internal string RenameFrom { get; set; }

        public void Disconnect()
        {
            connection.Features.Get<FubarDev.FtpServer.Features.IServerCommandFeature>().ServerCommandWriter.TryWrite(new CloseConnectionServerCommand());
        }

        public void Send(short Code, string Text)
        {
            connection.Features.Get<FubarDev.FtpServer.Features.IServerCommandFeature>().ServerCommandWriter.TryWrite(new SendResponseServerCommand(new FtpResponse(Code, Text)));
        }

        /// <summary>
        /// The local path of a path the client gave: absolute ones start at HomeDir, others at the
        /// client's current folder.
        /// </summary>
        public string ResolvePath(string RelativePath)
        {
            var current = connection.Features.Get<FubarDev.FtpServer.Features.IFileSystemFeature>()?.Path;
            var folders = current == null ? Enumerable.Empty<string>() : current.Reverse().Where(d => !d.IsRoot).Select(d => d.Name);
            var relative = (RelativePath ?? string.Empty).StartsWith("/") ? RelativePath : string.Join("/", folders.Concat(new[] { RelativePath }));
            var home = string.IsNullOrEmpty(HomeDir) ? Directory.GetCurrentDirectory() : HomeDir;
            return Path.GetFullPath(Path.Combine(home, relative.TrimStart('/')));
        }

        public void AbortTransfer()
        {
            throw new NotSupportedException("The zendeLio stand-in cannot abort a transfer.");
        }

        public void Pause()
        {
            throw new NotSupportedException("The zendeLio stand-in cannot pause a connection.");
        }

        public void Resume()
        {
            throw new NotSupportedException("The zendeLio stand-in cannot resume a connection.");
        }
    }
}
