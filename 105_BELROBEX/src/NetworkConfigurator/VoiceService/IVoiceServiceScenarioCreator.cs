using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// The scenario creator of a Voice Service (resolved by VoiceService.GetScenarioCreator).
    /// </summary>
    public interface IVoiceServiceScenarioCreator : IServiceScenarioCreator
    {
    }
}
