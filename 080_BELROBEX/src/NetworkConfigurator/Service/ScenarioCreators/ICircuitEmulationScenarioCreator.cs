namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// The scenario creator of a circuit emulation (TDM) service (resolved by CircuitEmulation.GetScenarioCreator).
    /// </summary>
    public interface ICircuitEmulationScenarioCreator : IServiceScenarioCreator
    {
    }
}
