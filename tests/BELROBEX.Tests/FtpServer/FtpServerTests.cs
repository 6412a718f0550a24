using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using Xunit;

namespace BELROBEX.Tests.FtpServer
{
    /// <summary>
    /// One FTP server as the FTP program hosts it (settings from the FTP component in the configuration database,
    /// WCF service on the app.config's endpoint), serving a folder of its own on port 2131.
    /// </summary>
    public class FtpServerFixture : IDisposable
    {
        public const int Port = 2131;
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "belrobex-ftp-" + Guid.NewGuid().ToString("N"));
        public BELROBEX.FtpServer.FtpServer Server { get; }
        private readonly ServiceHost host;

        public FtpServerFixture()
        {
            // The bindings the FTP program gets, loaded by name (under Mono the scan of the core fails once a
            // GuiPropertyBehaviour was loaded).
            AppCommon.Initialize(false);
            IocContainer.IoContainer.Container.Clear();
            IocContainer.IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.FtpServer.DefaultBindings().LoadBindings();
            SetFtpSetting("FtpRootDirectory", Root);
            SetFtpSetting("FtpPortFtp", Port.ToString());
            Server = new BELROBEX.FtpServer.FtpServer();
            host = ServiceHostHelper.Create(Server);
            host.Open();
        }

        /// <summary>
        /// The FTP component (added on the first call) gets the setting.
        /// </summary>
        public static void SetFtpSetting(string key, string value)
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            Belrobex_Component ftp = access.GetConfiguredFtpServer(ref result) ?? AddFtpComponent();
            access.DeleteComponentSetting(-1, ftp.Comp_Id, key, ref result);
            result = new MethodResult();
            access.InsertBelrobexComponentSetting(-1, new Belrobex_Component_Setting { Lnk_Belrobex_Components = ftp.Comp_Id, Comp_Setting_Key = key, Comp_Setting_Value = value }, ref result);
            Assert.True(result.Success, result.ToString());
        }

        private static Belrobex_Component AddFtpComponent()
        {
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                var daemon = new Belrobex_Daemon { Daemon_IP_Address = "127.0.0.1", Daemon_Priority = 1, Lnk_Belrobex_MasterBootDaemon = 1 };
                var type = new Belrobex_Component_Type { Component_ShortName = "FTP", Component_Descr = "(S)FTP Server", Component_Exec = "TXCare-FTP.exe", Component_Contract = "BELROBEX.IWCFFtpServer" };
                context.Belrobex_Daemons.InsertOnSubmit(daemon);
                context.Belrobex_Component_Types.InsertOnSubmit(type);
                context.SubmitChanges();
                var ftp = new Belrobex_Component
                {
                    Comp_Name = "FTP", Comp_WCF_Port = 18721, Comp_WCF_ClientEndPointName = "WCFFtpServerClientConfig", Comp_CanBeRevived = true,
                    Comp_CriticalProcess = true, Comp_StartupArgs = "", Lnk_Belrobex_Comp_Types = type.Component_Type_Id, Lnk_Belrobex_Daemons = daemon.Daemon_Id
                };
                context.Belrobex_Components.InsertOnSubmit(ftp);
                context.SubmitChanges();
                return ftp;
            }
        }

        public void Dispose()
        {
            host.Close();
        }
    }

    [Collection("Database")]
    public class FtpServerTests : IClassFixture<FtpServerFixture>
    {
        private readonly FtpServerFixture fixture;

        public FtpServerTests(FtpServerFixture fixture)
        {
            this.fixture = fixture;
        }

        private static FtpWebRequest Request(string path, string method, string user, string password)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://127.0.0.1:" + FtpServerFixture.Port + "/" + path);
            request.Method = method;
            request.Credentials = new NetworkCredential(user, password);
            request.UsePassive = true;
            request.KeepAlive = false;
            return request;
        }

        private static void Upload(string path, string user, string password, string text)
        {
            FtpWebRequest request = Request(path, WebRequestMethods.Ftp.UploadFile, user, password);
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            request.GetResponse().Close();
        }

        private static string Read(FtpWebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private static FtpStatusCode Refusal(Action action)
        {
            WebException exception = Assert.Throws<WebException>(action);
            return ((FtpWebResponse)exception.Response).StatusCode;
        }

        [Fact]
        public void UploadedFileIsListedAndTheServiceAnswersItsPing()
        {
            Upload("load-1.zip", "ftp", "ftp", "firmware");

            Assert.Contains("load-1.zip", Read(Request("", WebRequestMethods.Ftp.ListDirectory, "ftp", "ftp")));
            Assert.Equal("firmware", File.ReadAllText(Path.Combine(fixture.Root, "load-1.zip")));
            // The client the inventory manager waits for the FTP server with.
            using (WCFFTPServerClient client = new WCFFTPServerClient("FtpServerClient"))
            {
                client.Ping(Guid.Empty, out MethodResult result);
                Assert.True(result.Success, result.ToString());
            }
        }

        [Fact]
        public void AnonymousUserDownloadsButMayNotUploadAndAWrongPasswordIsRefused()
        {
            File.WriteAllText(Path.Combine(fixture.Root, "public.txt"), "shared");

            Assert.Equal("shared", Read(Request("public.txt", WebRequestMethods.Ftp.DownloadFile, "anonymous", "guest@example.org")));
            Assert.Equal(FtpStatusCode.ActionNotTakenFileUnavailable, Refusal(() => Upload("anonymous.txt", "anonymous", "guest@example.org", "x")));
            Assert.False(File.Exists(Path.Combine(fixture.Root, "anonymous.txt")));
            Assert.Equal(FtpStatusCode.NotLoggedIn, Refusal(() => Read(Request("", WebRequestMethods.Ftp.ListDirectory, "ftp", "wrong"))));
        }

        [Fact]
        public void ServerOnAPortInUseReportsItsStartupError()
        {
            BELROBEX.FtpServer.FtpServer second = new BELROBEX.FtpServer.FtpServer();

            Assert.Contains(second.StartupErrors, e => e.SimpleCode == (int)FTPErrorCode.failedToStartFtpServer);
            second.Ping(Guid.Empty, out MethodResult result);
            Assert.False(result.Success);
        }
    }
}
