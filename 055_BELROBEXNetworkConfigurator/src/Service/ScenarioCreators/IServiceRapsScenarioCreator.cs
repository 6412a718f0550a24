namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// The scenario creator of a RAPS service (resolved by ServiceRaps.GetScenarioCreator).
    /// </summary>
    public interface IServiceRapsScenarioCreator : IServiceScenarioCreator
    {
    }
}
