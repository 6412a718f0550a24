using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>An MRP capable switch for the tests (no device of the core is one); it loads nothing.</summary>
    public class TestMrpSwitch : BELROBEX.GenericDevice.NetworkConfigurator.GenericDevice, IMRPNode
    {
        public TestMrpSwitch(INetworkConfigurator owner, NetworkElementData data, INetworkElement parent) : base(owner, data, parent) { }

        public Scenario LoadMSTPRingProtection(List<INCPort> lanPorts, List<PortLabels> wanPorts) => new Scenario(Address, true);
        public Scenario UnloadMSTPRingProtection(List<INCPort> lanPorts, List<PortLabels> wanPorts) => new Scenario(Address, true);
    }

    public class TestMrpSwitchTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorNode:
                    return new Dictionary<string, Type> { { "TestMrpSwitch", typeof(TestMrpSwitch) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>>();
        }

        public Dictionary<string, System.Resources.ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, System.Resources.ResourceManager>();
        }
    }

    /// <summary>The configurator of two MRP test switches NE1 and NE2.</summary>
    public class TestMrpSwitchFixture : NetworkConfiguratorFixture
    {
        public TestMrpSwitchFixture() : base("TestMrpSwitch", "TestSwitchPort") { }
    }

    /// <summary>
    /// The MRP wizard (053) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class MrpWizardTests : IClassFixture<TestMrpSwitchFixture>
    {
        private readonly TestMrpSwitchFixture nc;

        public MrpWizardTests(TestMrpSwitchFixture nc)
        {
            this.nc = nc;
        }

        private MRPDataHandler Step(RingProtectionWizardStep step, Action<MRPDataHandler> fill, out MethodResult result)
        {
            var data = new MRPDataHandler();
            data.WizardStep = step;
            fill(data);
            return new MRPDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A monitored link between two MRP switches is offered as a ring's port pair; a ring over a
        /// service that is not a VLAN service (a virtual LAN) is refused.
        /// </summary>
        [Fact]
        public void OffersTheLinkedPortsOfTwoSwitchesAsARingAndRefusesARingOverAVirtualLan()
        {
            MethodResult result;
            nc.Client.CreateLink(new LinkAddress(Port(1, 1), Port(2, 1)), "MonitoredLink", nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            var offered = Step(RingProtectionWizardStep.GetAvailablePortCombinations, d => { }, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(new[] { Tuple.Create(Port(1, 1), Port(2, 1)) }, offered.AvailablePortCombinations);

            Address lan = nc.Client.CreateVirtualLan("RingLan", null, null, 500, nc.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Step(RingProtectionWizardStep.VerifyRingProtection, d =>
            {
                d.Name = "Ring1";
                d.SelectedServiceAddress = lan;
                d.InsertedPorts = new List<Address> { Port(1, 1), Port(2, 1) };
            }, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
        }

        /// <summary>A single selected ring port is refused as a port combination.</summary>
        [Fact]
        public void RefusesASinglePortAsARingPortCombination()
        {
            MethodResult result;
            Step(RingProtectionWizardStep.VerifyProtocolsOnPort, d => d.InsertedPorts = new List<Address> { Port(1, 1) }, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("RingProtectionInvalidDataServicePorts"));
            Assert.DoesNotContain(result.Errors, e => e.ToString().Contains("unknownException"));
        }
    }
}
