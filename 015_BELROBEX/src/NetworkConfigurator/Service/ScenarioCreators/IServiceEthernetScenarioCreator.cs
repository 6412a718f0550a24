namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// The scenario creator of an Ethernet service (resolved by Ethernet.GetScenarioCreator).
    /// </summary>
    public interface IServiceEthernetScenarioCreator : IServiceScenarioCreator
    {
    }

    /// <summary>
    /// The scenario creator of an Ethernet service on a layer 3 card (resolved by Ethernet.GetL3ScenarioCreator).
    /// </summary>
    public interface IL3ServiceEthernetScenarioCreator : IL3ServiceScenarioCreator
    {
    }
}
