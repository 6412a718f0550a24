/*
 * Produces scenarios for a layer-3 service on an IL2Card: loading, unloading with the network
 * configurator, and switching port service states and port status.
 */
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    public interface IL3ServiceScenarioCreator
    {
        Scenario Load(IL2Card il2Card);

        Scenario UnLoad(IL2Card il2Card, INetworkConfigurator nc);

        Scenario SetPortsNotInService(IL2Card il2Card);

        Scenario SetPortsInService(IL2Card il2Card);

        Scenario SetAllPortsUp(IL2Card il2Card);
    }
}
