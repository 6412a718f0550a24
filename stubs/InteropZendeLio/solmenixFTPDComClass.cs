// Stand-in for the zendeLio FTP server COM coclass (solmenixFTPDComClass): no COM here, so this
// working server hands the FTP protocol on to the FubarDev.FtpServer package and raises the
// component's events around it. Plain FTP only; Threads, PasvPort, MaxTransferRate and the
// licence key are kept but have no effect, and changes a handler makes to a path or line are not used.
namespace Interop.zendeLio
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using FubarDev.FtpServer;
    using FubarDev.FtpServer.AccountManagement;
    using FubarDev.FtpServer.Commands;
    using FubarDev.FtpServer.FileSystem;
    using FubarDev.FtpServer.FileSystem.DotNet;
    using FubarDev.FtpServer.Localization;
    using FubarDev.FtpServer.ServerCommands;
    using Microsoft.Extensions.DependencyInjection;

    public class solmenixFTPDComClass : solmenixFTPDCom
    {
        private readonly ConditionalWeakTable<IFtpConnection, FtpUserClass> users = new ConditionalWeakTable<IFtpConnection, FtpUserClass>();
        private ServiceProvider services;
        private IFtpServerHost host;
        private int lastUid;

        public string LicenseKey { get; set; }
        public string GreetingMessage { get; set; }
        public ProtocolsEnum Protocol { get; set; }
        public bool Threads { get; set; }
        public int PasvPort { get; set; }
        public object Certificate { get; set; }

        public event _IwodFTPDComEvents_ConnectingEventHandler Connecting;
        public event _IwodFTPDComEvents_LoginPasswordEventHandler LoginPassword;
        public event _IwodFTPDComEvents_DisconnectedEventHandler Disconnected;
        public event _IwodFTPDComEvents_DownloadFileEventHandler DownloadFile;
        public event _IwodFTPDComEvents_UploadFileEventHandler UploadFile;
        public event _IwodFTPDComEvents_RemoveDirEventHandler RemoveDir;
        public event _IwodFTPDComEvents_DeleteFileEventHandler DeleteFile;
        public event _IwodFTPDComEvents_MakeDirEventHandler MakeDir;
        public event _IwodFTPDComEvents_RenameEventHandler Rename;
        public event _IwodFTPDComEvents_CommandEventHandler Command;
        public event _IwodFTPDComEvents_ResponseEventHandler Response;
        public event _IwodFTPDComEvents_TransferCompleteEventHandler TransferComplete;
        public event _IwodFTPDComEvents_TransferStatusEventHandler TransferStatus;

        /// <summary>
        /// Listens on every local address; Port defaults to 21.
        /// </summary>
        public void Start(object Port)
        {
            if (Protocol != ProtocolsEnum.FTP)
            {
                throw new NotSupportedException("The zendeLio stand-in serves plain FTP only, not " + Protocol + ".");
            }
            if (host != null)
            {
                throw new InvalidOperationException("The server is already started.");
            }

            var collection = new ServiceCollection();
            collection.AddSingleton(this);
            int port = Port == null || Port is System.Reflection.Missing ? 21 : Convert.ToInt32(Port);
            collection.Configure<FtpServerOptions>(o => o.Port = port);
            // The file system starts at the root of the drive; each user's HomeDir is a folder below it.
            collection.Configure<DotNetFileSystemOptions>(o => o.RootPath = Path.GetPathRoot(Directory.GetCurrentDirectory()));
            collection.AddFtpServer(builder => builder.UseDotNetFileSystem());
            collection.AddScoped<IMembershipProvider, Login>();
            collection.AddSingleton<IAccountDirectoryQuery, HomeDirectory>();
            collection.AddScoped<IFtpServerMessages, Banner>();
            collection.AddScoped<IFtpCommandMiddleware, CommandEvents>();
            collection.Decorate<IServerCommandHandler<SendResponseServerCommand>, ResponseEvents>();

            var provider = collection.BuildServiceProvider();
            var server = provider.GetRequiredService<IFtpServer>();
            var listening = new ManualResetEventSlim();
            server.ListenerStarted += (sender, e) => listening.Set();
            server.ConfigureConnection += (sender, e) => Open(e.Connection);
            var starting = provider.GetRequiredService<IFtpServerHost>();
            try
            {
                starting.StartAsync(CancellationToken.None).GetAwaiter().GetResult();
                // The listener starts in the background; a port in use shows as no start.
                if (!listening.Wait(TimeSpan.FromSeconds(10)))
                {
                    starting.StopAsync(CancellationToken.None).GetAwaiter().GetResult();
                    throw new InvalidOperationException("The FTP server could not listen on port " + port + ".");
                }
            }
            catch
            {
                provider.Dispose();
                throw;
            }
            services = provider;
            host = starting;
        }

        public void Stop()
        {
            if (host != null)
            {
                host.StopAsync(CancellationToken.None).GetAwaiter().GetResult();
                services.Dispose();
                host = null;
                services = null;
            }
        }

        public void About()
        {
        }

        public string StateText(StatesEnum StateID)
        {
            return StateID.ToString();
        }

        private void Open(IFtpConnection connection)
        {
            var user = new FtpUserClass(connection, Interlocked.Increment(ref lastUid), Protocol);
            users.Add(connection, user);

            var action = FtpActions.Allow;
            Connecting?.Invoke(user, ref action);
            user.Denied = IsDenied(action);
            connection.CancellationToken.Register(() => Disconnected?.Invoke(user));
        }

        internal FtpUserClass UserOf(IFtpConnection connection)
        {
            return users.GetValue(connection, c => new FtpUserClass(c, Interlocked.Increment(ref lastUid), Protocol));
        }

        private static bool IsDenied(FtpActions action)
        {
            return action == FtpActions.Deny || action == FtpActions.SilentDeny;
        }

        internal bool OnLoginPassword(FtpUserClass user, string login, string password)
        {
            var action = FtpActions.Allow;
            LoginPassword?.Invoke(user, login, password, ref action);
            return !IsDenied(action);
        }

        internal void OnCommand(FtpUserClass user, string line)
        {
            Command?.Invoke(user, ref line);
        }

        /// <summary>
        /// Asks the handler of the command's event; false when it denies the command.
        /// </summary>
        internal bool OnPathCommand(FtpUserClass user, string command, string relativePath, ref string newName)
        {
            var resolvedPath = user.ResolvePath(relativePath);
            var action = FtpActions.Allow;
            switch (command)
            {
                case "RETR":
                    DownloadFile?.Invoke(user, relativePath, ref resolvedPath, ref action);
                    break;
                case "STOR":
                case "STOU":
                case "APPE":
                    UploadFile?.Invoke(user, relativePath, ref resolvedPath, ref action);
                    break;
                case "DELE":
                    DeleteFile?.Invoke(user, relativePath, ref resolvedPath, ref action);
                    break;
                case "MKD":
                case "XMKD":
                    MakeDir?.Invoke(user, relativePath, ref resolvedPath, ref action);
                    break;
                case "RMD":
                case "XRMD":
                    RemoveDir?.Invoke(user, relativePath, ref resolvedPath, ref action);
                    break;
                case "RNTO":
                    Rename?.Invoke(user, relativePath, resolvedPath, ref newName, ref action);
                    break;
            }
            return !IsDenied(action);
        }

        internal void OnResponse(FtpUserClass user, int code, string line)
        {
            Response?.Invoke(user, ref line);

            // A transfer ends with 226/250 (done) or an error code; 1xx replies come before it.
            if (user.TransferPending && code >= 200)
            {
                user.TransferPending = false;
                var action = FtpActions.Allow;
                TransferStatus?.Invoke(user, ref action);
                TransferComplete?.Invoke(user, code < 400);
            }
        }

        private class Login : IMembershipProvider
        {
            private readonly IFtpConnectionAccessor accessor;
            private readonly solmenixFTPDComClass server;

            public Login(IFtpConnectionAccessor accessor, solmenixFTPDComClass server)
            {
                this.accessor = accessor;
                this.server = server;
            }

            public System.Threading.Tasks.Task<MemberValidationResult> ValidateUserAsync(string username, string password)
            {
                var user = server.UserOf(accessor.FtpConnection);
                user.Login = username;
                user.Password = password;
                if (!server.OnLoginPassword(user, username, password))
                {
                    return System.Threading.Tasks.Task.FromResult(new MemberValidationResult(MemberValidationStatus.InvalidLogin));
                }

                var home = string.IsNullOrEmpty(user.HomeDir) ? Directory.GetCurrentDirectory() : user.HomeDir;
                var identity = new System.Security.Claims.ClaimsIdentity(new[]
                {
                    new System.Security.Claims.Claim(System.Security.Claims.ClaimTypes.Name, username),
                    new System.Security.Claims.Claim(HomeDirectory.ClaimType, Path.GetFullPath(home))
                }, "zendeLio");
                return System.Threading.Tasks.Task.FromResult(new MemberValidationResult(MemberValidationStatus.AuthenticatedUser, new System.Security.Claims.ClaimsPrincipal(identity)));
            }
        }

        /// <summary>
        /// The user's root is the HomeDir the login handler set.
        /// </summary>
        private class HomeDirectory : IAccountDirectoryQuery
        {
            public const string ClaimType = "zendeLio:HomeDir";

            public IAccountDirectories GetDirectories(IAccountInformation accountInformation)
            {
                var home = accountInformation.FtpUser.FindFirst(ClaimType).Value;
                return new FubarDev.FtpServer.AccountManagement.Directories.GenericAccountDirectories(home.Substring(Path.GetPathRoot(home).Length), null);
            }
        }

        private class Banner : IFtpServerMessages
        {
            private readonly DefaultFtpServerMessages defaults;
            private readonly solmenixFTPDComClass server;

            public Banner(IFtpConnectionAccessor accessor, solmenixFTPDComClass server)
            {
                defaults = new DefaultFtpServerMessages(accessor);
                this.server = server;
            }

            public System.Collections.Generic.IEnumerable<string> GetBannerMessage()
            {
                return string.IsNullOrEmpty(server.GreetingMessage) ? defaults.GetBannerMessage() : new[] { server.GreetingMessage };
            }

            public System.Collections.Generic.IEnumerable<string> GetDirectoryChangedMessage(System.Collections.Generic.Stack<IUnixDirectoryEntry> path)
            {
                return defaults.GetDirectoryChangedMessage(path);
            }

            public System.Collections.Generic.IEnumerable<string> GetPasswordAuthorizationSuccessfulMessage(IAccountInformation accountInformation)
            {
                return defaults.GetPasswordAuthorizationSuccessfulMessage(accountInformation);
            }
        }

        /// <summary>
        /// Raises Command for every command and the path events before the commands they guard.
        /// </summary>
        private class CommandEvents : IFtpCommandMiddleware
        {
            private readonly solmenixFTPDComClass server;

            public CommandEvents(solmenixFTPDComClass server)
            {
                this.server = server;
            }

            public async System.Threading.Tasks.Task InvokeAsync(FtpExecutionContext context, FtpCommandExecutionDelegate next)
            {
                var user = server.UserOf(context.Connection);
                var name = context.Command.Name.ToUpperInvariant();
                var argument = context.Command.Argument ?? string.Empty;
                server.OnCommand(user, argument.Length == 0 ? name : name + " " + argument);

                if (user.Denied)
                {
                    await context.ServerCommandWriter.WriteAsync(new SendResponseServerCommand(new FtpResponse(421, "Service not available, closing control connection.")), context.CommandAborted);
                    await context.ServerCommandWriter.WriteAsync(new CloseConnectionServerCommand(), context.CommandAborted);
                    return;
                }

                string newName = null;
                string path = argument;
                switch (name)
                {
                    case "RNFR":
                        user.RenameFrom = argument;
                        break;
                    case "RNTO":
                        newName = argument;
                        path = user.RenameFrom;
                        goto case "DELE";
                    case "RETR":
                    case "STOR":
                    case "STOU":
                    case "APPE":
                    case "DELE":
                    case "MKD":
                    case "XMKD":
                    case "RMD":
                    case "XRMD":
                        if (!server.OnPathCommand(user, name, path, ref newName))
                        {
                            await context.ServerCommandWriter.WriteAsync(new SendResponseServerCommand(new FtpResponse(550, "Permission denied.")), context.CommandAborted);
                            return;
                        }
                        if (name == "RETR" || name.StartsWith("ST") || name == "APPE")
                        {
                            user.TransferFilename = user.ResolvePath(argument);
                            user.TransferPending = true;
                        }
                        break;
                }

                await next(context);
            }
        }

        /// <summary>
        /// Raises Response for every reply sent, and the transfer events when a transfer's reply comes.
        /// </summary>
        private class ResponseEvents : IServerCommandHandler<SendResponseServerCommand>
        {
            private readonly IServerCommandHandler<SendResponseServerCommand> inner;
            private readonly IFtpConnectionAccessor accessor;
            private readonly solmenixFTPDComClass server;

            public ResponseEvents(IServerCommandHandler<SendResponseServerCommand> inner, IFtpConnectionAccessor accessor, solmenixFTPDComClass server)
            {
                this.inner = inner;
                this.accessor = accessor;
                this.server = server;
            }

            public async System.Threading.Tasks.Task ExecuteAsync(SendResponseServerCommand command, CancellationToken cancellationToken)
            {
                await inner.ExecuteAsync(command, cancellationToken);
                var message = (command.Response as FtpResponse)?.Message;
                server.OnResponse(server.UserOf(accessor.FtpConnection), command.Response.Code, message == null ? command.Response.Code.ToString() : command.Response.Code + " " + message);
            }
        }
    }
}
