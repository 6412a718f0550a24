/*
 * Produces per-node scenarios for each stage of loading, modifying and unloading a service. These
 * stages cover steps before and after pseudowires, VFI creation and deletion, connections, VLAN
 * interfaces, QoS, external service parts and port states. IService.GetScenarioCreator returns an
 * instance.
 */
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    public interface IServiceScenarioCreator
    {
        Scenario PrePseudowireLoad(INode node);

        
        Scenario CreateVfi(INode node);

        Scenario DeleteVfi(INode node);

        Scenario LoadConnections(INode node);

        /// <summary>
        /// The modify methods here and below receive the measured or old service alongside the
        /// node.
        /// </summary>
        Scenario ModifyConnections(INode node, IService measuredService);

        Scenario UnloadConnections(INode node);

        Scenario SetVlanInterfaces(INode node);

        Scenario PostPseudowireLoad(INode node);


        Scenario PrePseudowireUnload(INode node, INetworkConfigurator nc);

        Scenario ExternalServiceLoad(INode node);

        Scenario ExternalServiceUnload(INode node);


        Scenario PostPseudowireUnload(INode node, INetworkConfigurator nc);

        Scenario LoadQoS(INode node);

        Scenario ModifyQos(INode node, IService oldService);

        Scenario UnloadQoS(INode node);

        Scenario SetAllPortsUp(INode node, bool afterErpsLoad);

        Scenario SetAllPortsDown(INode node, INetworkConfigurator nc);

        Scenario ModifyServiceParameters(INode node, IService oldService);


        Scenario SetPortsNotInService(INode node);




    }
}
