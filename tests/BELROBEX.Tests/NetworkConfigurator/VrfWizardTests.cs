using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GenericDevice.NetworkConfigurator;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using Xunit;
using static BELROBEX.Tests.NetworkConfigurator.NetworkConfiguratorFixture;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The VRF wizard (106) through the network configurator's service.
    /// </summary>
    [Collection("Database")]
    public class VrfWizardTests : IClassFixture<Nx0SwitchFixture>
    {
        private readonly Nx0SwitchFixture nc;

        public VrfWizardTests(Nx0SwitchFixture nc)
        {
            this.nc = nc;
        }

        private VrfDataHandler Step(VrfDataHandler.VrfWizardStep step, Action<VrfDataHandler> fill, out MethodResult result)
        {
            var data = new VrfDataHandler(VRFWizard.WizardType);
            data.WizardStep = step;
            fill(data);
            return new VrfDataHandler(nc.Client.TakeWizardStep(data.WizardData, nc.Cookie, out result));
        }

        /// <summary>
        /// A virtual router on each router, each with its first port as router port, read back; one
        /// without any interface is refused.
        /// </summary>
        [Fact]
        public void CreatesVirtualRoutersOnTwoRoutersAndReadsThemBack()
        {
            MethodResult result;
            var created = new List<Address>();
            foreach (int node in new[] { 1, 2 })
            {
                var answer = Step(VrfDataHandler.VrfWizardStep.createVrfInstance, d =>
                {
                    d.SelectedOwner = Node(node);
                    d.InstanceName = "Red" + node;
                    d.PortData = new List<VRFPort> { new VRFPort(Port(node, 1), "10.0.12." + node + "/24", null) };
                }, out result);
                Assert.True(result.Success, result.ToString());
                Assert.Equal(1, answer.VRFId);
                created.Add(answer.CreatedVRFInstance);
            }

            var read = Step(VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration, d => d.CreatedVRFInstance = created[1], out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("Red2", read.InstanceName);
            Assert.Equal(Node(2), read.SelectedOwner);
            Assert.Equal("10.0.12.2/24", read.RouterPortSettings[Port(2, 1)]);

            Step(VrfDataHandler.VrfWizardStep.createVrfInstance, d =>
            {
                d.SelectedOwner = Node(1);
                d.InstanceName = "Empty";
            }, out result);
            Assert.False(result.Success);
            Assert.Contains(result.Errors, e => e.ToString().Contains("vrfIllegalConfigurationNoInterfaces"));
        }
    }
}
