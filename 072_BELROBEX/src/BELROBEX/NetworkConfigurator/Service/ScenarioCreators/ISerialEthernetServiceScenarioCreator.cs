namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// The scenario creator of a serial Ethernet service (resolved by SerialEthernet.GetScenarioCreator).
    /// </summary>
    public interface ISerialEthernetServiceScenarioCreator : IServiceScenarioCreator
    {
    }
}
