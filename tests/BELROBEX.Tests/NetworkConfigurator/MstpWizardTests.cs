using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// A switch that takes part in MSTP for the tests (no device of the core does): it offers itself
    /// to every MSTP region as an L2CP element.
    /// </summary>
    public class TestMstpSwitch : BELROBEX.GenericDevice.NetworkConfigurator.GenericDevice, IMstpParticipatingElement
    {
        public TestMstpSwitch(INetworkConfigurator owner, NetworkElementData data, INetworkElement parent) : base(owner, data, parent) { }

        public List<MstpServiceElement> GetMstpParticipatingElements(IService service, List<BELROBEX.NetworkConfigurator.MSTP.MSTP> instancesInSameRegion, List<BELROBEX.NetworkConfigurator.MSTP.MSTP> instancesOutsideOfRegion)
            => new List<MstpServiceElement> { new MstpServiceElement(Address, true, RingProtectionProtocolType.L2CP) };
    }

    public class TestMstpSwitchTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorNode:
                    return new Dictionary<string, Type> { { "TestMstpSwitch", typeof(TestMstpSwitch) } };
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

    /// <summary>The configurator of two MSTP test switches NE1 and NE2.</summary>
    public class TestMstpSwitchFixture : NetworkConfiguratorFixture
    {
        public TestMstpSwitchFixture() : base("TestMstpSwitch", "TestSwitchPort") { }
    }

    /// <summary>
    /// The MSTP wizard (054) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class MstpWizardTests : IClassFixture<TestMstpSwitchFixture>
    {
        private readonly TestMstpSwitchFixture nc;

        public MstpWizardTests(TestMstpSwitchFixture nc)
        {
            this.nc = nc;
        }

        private MstpDataHandler Step(MstpDataHandler.WizardSteps step, Action<MstpDataHandler> fill, out MethodResult result)
        {
            var data = new MstpDataHandler(MstpWizard.WizardType);
            data.WizardStep = step;
            fill(data);
            return new MstpDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A region is refused without services; the region's CIST made over a port of each switch
        /// takes both as L2CP ports, is listed among the regions and read back; a second CIST in
        /// the same region is refused.
        /// </summary>
        [Fact]
        public void CreatesARegionsCistOverTwoSwitchesAndReadsItBack()
        {
            MethodResult result;
            Action<MstpDataHandler> cist = d =>
            {
                d.Name = "IST - Plant";
                d.CIST = true;
                d.InstanceId = 0;
                d.RegionName = "Plant";
                d.SelectedL2CPPorts = new List<Address> { Port(1, 1), Port(2, 1) };
            };
            Step(MstpDataHandler.WizardSteps.VerifyRegionStep, cist, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("MstpRegionNoServicesSelected"));

            var created = Step(MstpDataHandler.WizardSteps.CreateMstpInstance, cist, out result);
            Assert.True(result.Success, result.ToString());

            var regions = Step(MstpDataHandler.WizardSteps.GetRegions, d => { }, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(new[] { "Plant" }, regions.Regions.Select(r => r.Name));

            var read = Step(MstpDataHandler.WizardSteps.RetrieveRegionInstance, d => d.RegionName = "PLANT", out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(created.CreatedProtocol, read.CreatedProtocol);
            Assert.Equal("IST - Plant", read.Name);
            Assert.Equal(new[] { Port(1, 1), Port(2, 1) }, read.SelectedL2CPPorts);

            Step(MstpDataHandler.WizardSteps.CreateMstpInstance, d => { cist(d); d.Name = "Second"; }, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("MstpOnlyOneCistAllowedPerRegion"));
        }

        /// <summary>Modifying an instance that is not found reports it as not found.</summary>
        [Fact]
        public void ReportsAMissingInstanceOnModify()
        {
            MethodResult result;
            Step(MstpDataHandler.WizardSteps.ModifyMstpInstance, d => d.CreatedProtocol = Address.CreateProtocolAddress("MSTP", "Gone"), out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("elementNotFound"));
            Assert.DoesNotContain(result.Errors, e => e.ToString().Contains("unknownException"));
        }
    }
}
