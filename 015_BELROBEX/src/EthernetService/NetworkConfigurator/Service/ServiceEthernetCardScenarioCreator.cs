/*
 * Builds network-configuration scenarios for an Ethernet service on one L2 card. Loading the card,
 * or putting its ports in service, adds the card's ports to the service VLAN. Unloading first runs
 * the port-down step and then removes the ports from the VLAN; taking ports out of service only
 * removes them. Each public method creates a Scenario and combines sub-scenarios into it in call
 * order. Ports are always chosen as the service's inserted physical ports whose LoadOwner equals
 * the given card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.Layer2.ExternalLan;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

namespace EthernetService.NetworkConfigurator.Service
{
    public class ServiceEthernetCardScenarioCreator : L3ServiceScenarioCreator<IServiceEthernet>, IL3ServiceEthernetScenarioCreator
    {
        public ServiceEthernetCardScenarioCreator(IServiceEthernet service)
            : base(service)
        {
        }

        #region _IServiceScenarioCreator_

        public override Scenario Load(IL2Card il2Card)
        {
            var scenario = new Scenario(il2Card.Address, true);

            scenario.Combine(this.AddAllPortsToVlan(il2Card));

            return scenario;
        }

        public override Scenario UnLoad(IL2Card il2Card, INetworkConfigurator nc)
        {
            // Same construction as Load. The combine order below places the port-down steps ahead
            // of the VLAN removal steps in the returned scenario.
            var scenario = new Scenario(il2Card.Address, true);

            scenario.Combine(this.SetAllPortsDown(il2Card, nc));

            scenario.Combine(this.RemoveAllPortsFromVlan(il2Card));

            return scenario;
        }

        public override Scenario SetPortsNotInService(IL2Card il2Card)
        {
            // Unlike Load and UnLoad, the in-service methods address the scenario with
            // GetScenarioAddress rather than the card's Address.
            var scenario = new Scenario(il2Card.GetScenarioAddress(), true);

            scenario.Combine(this.RemoveAllPortsFromVlan(il2Card));

            return scenario;
        }

        public override Scenario SetPortsInService(IL2Card il2Card)
        {
            var scenario = new Scenario(il2Card.GetScenarioAddress(), true);

            scenario.Combine(this.AddAllPortsToVlan(il2Card));

            return scenario;
        }

        #endregion

        #region Vlan >

        private Scenario AddAllPortsToVlan(IL2Card il2Card)
        {
            var scenario = new Scenario(il2Card.Address, true);
            var vlanPortConfigPerPort = this.Service.VlanTagUntagConfigPerPortAddress;

            // A card that owns none of the inserted physical ports yields an empty scenario.
            foreach (var port in this.Service.GetInsertedPhysicalPorts().Where(port => port.LoadOwner.Equals(il2Card)))
            {

                // The VLAN id depends only on the card, so every port of this card gets the same
                // id.
                var vlanId = this.Service.GetVlanIdForElement(il2Card);

                scenario.AddComment("LOAD: Adding port {0} to VLAN {1}", port, vlanId);

                // Every selected port needs an entry in the per-address map under its own address.
                var vlanPortConfig = vlanPortConfigPerPort[port.Address];

                // The port's tag settings are refreshed for disabled options before the values
                // below are read.
                this.Service.VlanTagUntagUpdateForDisabledOptions(port, vlanPortConfig);

                // The raw ingress and egress settings are passed through unchanged here, whereas
                // RemoveAllPortsFromVlan first reduces them to booleans.
                var checkTaggedFrames = vlanPortConfig.IngressUntagConversion;
                var addVlanTag = vlanPortConfig.EgressTagConversionMode;
                // The untagged PVID is kept only when the service has a parent service.
                var untaggedPerstPvid = this.Service.ParentService != null;

                scenario.Combine(il2Card.LoadPortToVLan(
                    port,
                    vlanId,
                    checkTaggedFrames,
                    addVlanTag,
                    untaggedPerstPvid));
                
            }

            return scenario;
        }

        public Scenario RemoveAllPortsFromVlan(IElementNc element)
        {
            var scenario = new Scenario(element.Address, true);

            // Anything that is not an IL2Card, or a service that is not VLAN based, yields an
            // empty scenario.
            var l3card = element as IL2Card;
            if (l3card != null)
            {
                var vlanPortConfigPerPort = this.Service.VlanTagUntagConfigPerPortAddress;

                if (this.Service.IsVlanBased)
                {
                    foreach (var port in this.Service.GetInsertedPhysicalPorts().Where(port => port.LoadOwner.Equals(l3card)))
                    {
                        var vlanPortConfig = vlanPortConfigPerPort[port.Address];

                        this.Service.VlanTagUntagUpdateForDisabledOptions(port, vlanPortConfig);

                        // Tagged-frame checking is true only for ingress mode Tag, and the egress
                        // tag is added only when the egress mode is 0.
                        var checkTaggedFrames = vlanPortConfig.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag;
                        var addVlanTag = vlanPortConfig.EgressTagConversionMode == 0;

                        scenario.Combine(l3card.UnloadPortFromVLan(
                            port, 
                            this.Service.GetVlanIdForElement(l3card),
                            checkTaggedFrames,
                            addVlanTag));
                    }
                }
            }

            return scenario;
        }
        #endregion

        #region Port >

        public override Scenario SetAllPortsUp(IL2Card il2Card)
        {


            var scenario = new Scenario(il2Card.GetScenarioAddress(), true);

            foreach (var port in this.Service.GetInsertedPhysicalPorts().Where(p => p.LoadOwner.Equals(il2Card)))
            {
                scenario.AddComment("LOAD: Set port {0} Up", port);
                scenario.Combine(port.SetPortUp());
            }

            return scenario;
        }

        /// <summary>
        /// Does not combine an explicit port-down command; for each qualifying port it only
        /// restricts the acceptable frame types to untagged and priority-tagged.
        /// </summary>
        public override Scenario SetAllPortsDown(IL2Card il2Card, BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator nc)
        {
            var scenario = new Scenario(il2Card.GetScenarioAddress(), true);

            // The card is looked up in the configurator by address. When it is not found, the LAG
            // list stays empty and no port is skipped as a LAG member.
            var element = nc.FindElement<IL2Card>(il2Card.Address);

            var oldPorts = new List<INCPort>();

            if (element != null)
            {
                oldPorts = element.LoadOwner.PortList.Where(p => p.IsLag).ToList();
            }

            foreach (var port in this.Service.GetInsertedPhysicalPorts().Where(p => p.LoadOwner.Equals(il2Card)))
            {
                var incPort = nc.FindElement<INCPort>(port.Address);

                // Ports are matched to LAG members by port number. For example, port 3 is skipped
                // when an existing LAG aggregates ports 3 and 4.
                if (!oldPorts.Any(l => l.AggregatedPorts.Any(ap => ap.PortNumber == port.PortNumber)))
                {
                    // The frame type is changed only when the configurator has no port at this
                    // address or that port carries no services.
                    if (incPort == null || incPort.Services.Count == 0)
                    {
                        scenario.Combine(port.SetAcceptableFrameType(TrunkingMode.AdmitOnlyUntaggedAndPriorityTagged));
                    }
                }
            }

            return scenario;
        }

        #endregion
    }
}
