using System;
using System.IO;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Links;
using BELROBEX.Tests.NetworkConfigurator;
using TXCare_Script;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.Scripting
{
    /// <summary>
    /// A switch port that carries VLANs, takes user QoS settings and takes a link (the Nx0 switches'
    /// ports, 058, carry VLANs but take no link: they are no front ports).
    /// </summary>
    public class TestVlanPort : BELROBEX.GenericDevice.NetworkConfigurator.MonitoredPort, BELROBEX.NetworkConfigurator.Layer2.IVLanConnectedPort, BELROBEX.NetworkConfigurator.UserQos.IUserQosPort
    {
        public TestVlanPort(BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator nc, BELROBEX.Common.Model.NetworkElementData data, BELROBEX.Common.Model.INetworkElement parent)
            : base(nc, data, parent)
        {
        }

        public bool IsVirtualLanEndPort
        {
            get { return true; }
        }
    }

    public class TestVlanPortTypes : IRegisteredTypes
    {
        public System.Collections.Generic.Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            return destination == TypeDestination.NetworkConfiguratorPort
                ? new System.Collections.Generic.Dictionary<string, Type> { { "TestVlanPort", typeof(TestVlanPort) } }
                : new System.Collections.Generic.Dictionary<string, Type>();
        }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> GetLinkTypesPerPort()
        {
            return new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> { { "TestVlanPort", new System.Collections.Generic.List<string> { "MonitoredLink" } } };
        }

        public System.Collections.Generic.Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new System.Collections.Generic.Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>
    /// The hosted configurator in a process where the scripting API started first: its static
    /// constructor loads every assembly's bindings (AppCommon.Initialize), as a script process does
    /// before it connects; the configurator is then set up on top of them.
    /// </summary>
    public class ScriptingFixture : NetworkConfiguratorFixture
    {
        // An instance field initializer runs before the base constructor.
        private readonly bool apiStarted = StartApi();

        /// <summary>The test network with ports that carry VLANs, so that a virtual LAN can join them.</summary>
        public ScriptingFixture() : base("TestSwitch", "TestVlanPort")
        {
        }

        private static bool StartApi()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(PythonTXCare).TypeHandle);
            return true;
        }
    }

    /// <summary>
    /// The scripting API (096) as a script uses it, against the hosted network configurator: its two
    /// test switches are the script's network elements.
    /// </summary>
    [Collection("Database")]
    public class ScriptingApiTests : IClassFixture<ScriptingFixture>
    {
        private readonly ScriptingFixture nc;

        public ScriptingApiTests(ScriptingFixture nc)
        {
            this.nc = nc;
            // A context started without servers (no endpoint of the configuration is taken), then
            // given the configurator's client, a user manager that grants the rights (GetClaim answers
            // null) and the session's cookie, as the script's Logon leaves it.
            var context = new ScriptingContext();
            MethodResult started;
            context.StartScript((bool?)null, out started);
            context.WcfNetworkConfiguratorClient = nc.Client;
            context.WcfSecurityServiceClient = new Answering<IWCFUserManagement>().Client;
            context.Cookie = nc.Cookie;
            PythonTXCare.Context = context;
        }

        /// <summary>
        /// A script links the two elements, creates a virtual LAN service over a port of each and reads both back.
        /// </summary>
        [Fact]
        public void ScriptCreatesALinkAndAServiceAndReadsThemBack()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                MethodResult result;
                LinkAddress link = PythonTXCare.CreateLink(Port(1, 2), Port(2, 2), "MonitoredLink", "ScriptLink", out result);
                Assert.True(result.Success, result.ToString());
                LinkData readLink = nc.Client.GetLink(link, nc.Cookie, out result);
                Assert.True(result.Success, result.ToString());
                Assert.Equal(new[] { Port(1, 2), Port(2, 2) }, new[] { readLink.LinkAddress.FirstEndPoint, readLink.LinkAddress.SecondEndPoint });

                PythonTXCare.CreateVirtualLan("ScriptLan");
                PythonTXCare.SetVlanID("230");
                PythonTXCare.InsertPort(Port(1, 1).ToString(), out result);
                PythonTXCare.InsertPort(Port(2, 1).ToString(), out result);
                // The service is committed; Finish answers its address only once it is loaded to the network.
                PythonTXCare.Finish();
                Address service = PythonTXCare.Context.WcfNetworkConfiguratorClient.GetAllServiceBasicInfos(nc.Cookie, out result)
                    .Select(s => s.Address).SingleOrDefault(a => a.Name == "ScriptLan");
                Assert.True(service != null, output.ToString());

                result = MethodResult.OK;
                var read = PythonTXCare.GetServiceData(service, ref result);
                Assert.True(result.Success, result.ToString() + output);
                Assert.Equal("ScriptLan", read.ServiceName);
                Assert.Equal(new[] { Port(1, 1), Port(2, 1) }, read.SelectedPorts);
            }
            finally
            {
                Console.SetOut(console);
                Console.WriteLine(output.ToString());
            }
        }

        /// <summary>
        /// A packet size the script misspells is reported and leaves the preset set before it.
        /// </summary>
        [Fact]
        public void UnknownPacketSizeKeepsThePresetSetBefore()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                MethodResult result = MethodResult.OK;
                PythonTXCare.CreateService("ScriptPackets", "Ethernet", "240", ref result);
                Assert.True(result.Success, result.ToString() + output);

                PythonTXCare.SetPacketSize("Large", "", "", "", "");
                PythonTXCare.SetPacketSize("Mediun", "", "", "", "");

                var handler = (BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler)PythonTXCare.Context.DataHandler;
                Assert.Equal(BELROBEX.NetworkConfigurator.Service.PacketSizePreset.LargePackets, handler.PacketSize);
                Assert.Contains("Mediun", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
                Console.WriteLine(output.ToString());
            }
        }

        /// <summary>
        /// Reading a ring that does not exist fails with the ring not found, and no commit step runs on the empty data.
        /// </summary>
        [Fact]
        public void ReadingAnUnknownRingFailsWithTheRingNotFound()
        {
            MethodResult result = MethodResult.OK;
            PythonTXCare.RetrieveMRPInstance(Address.FromString("PROTOCOL://MRP/NoRing/"), ref result);
            Assert.False(result.Success);
            Assert.All(result.Errors, e => Assert.Contains("PROTOCOL://MRP/NoRing/", e.Parameters));
        }

        /// <summary>
        /// Modifying a VRRP instance that does not exist fails with the instance not found.
        /// </summary>
        [Fact]
        public void ModifyingAnUnknownVrrpInstanceFails()
        {
            MethodResult result;
            PythonTXCare.ModifyVRRP("PROTOCOL://VRRP/NoVr/", nc.Client, out result);
            Assert.False(result.Success);
        }

        /// <summary>
        /// User QoS settings printed to a file name without a folder are written to that file in the working directory.
        /// </summary>
        [Fact]
        public void UserQosSettingsPrintedToAPlainFileNameAreWrittenToIt()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                PythonTXCare.PrintUserQosSettings("ScriptUserQos.csv");
                Assert.True(File.Exists("ScriptUserQos.csv"), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
                Console.WriteLine(output.ToString());
                File.Delete("ScriptUserQos.csv");
            }
        }

        /// <summary>
        /// The user QoS settings a script stored are the ones its print shows.
        /// </summary>
        [Fact]
        public void PrintedUserQosSettingsAreTheStoredOnes()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                MethodResult result = MethodResult.OK;
                PythonTXCare.ModifyUserQosSettings(ref result);
                PythonTXCare.SetDefaultCoS(Port(1, 2).ToString(), "5");
                PythonTXCare.Finish();

                PythonTXCare.PrintUserQosSettings("ScriptUserQosStored.csv");
                Assert.Contains(File.ReadAllLines("ScriptUserQosStored.csv"), line => line.StartsWith(Port(1, 2) + ", 5,"));
            }
            finally
            {
                Console.SetOut(console);
                Console.WriteLine(output.ToString());
                File.Delete("ScriptUserQosStored.csv");
            }
        }
    }
}
