namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    /// <summary>
    /// The scenario creator of an optical low speed serial service (resolved by OpticalLowSpeedSerial.GetScenarioCreator).
    /// </summary>
    public interface IServiceOpticalLowSpeedSerialScenarioCreator : IServiceScenarioCreator
    {
    }
}
