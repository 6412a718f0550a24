using BELROBEX.NetworkConfigurator.VoiceService.Helpers;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Interface for the Voice Service on Fxs Port.
    /// </summary>
    public interface INCVoiceServiceFxsPort : INCVoiceServicePort, Service.INCPortServiceEthernetBase { 
        /// <summary>
        /// The Port index.
        /// </summary>
        int LinePortId { get; }

        /// <summary>
        /// Loads the Voice Application configuration for this Fxs Port to/from the network.
        /// These settings will only take effect the next time the voice account is configured.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to load the configuration</returns>
        Scenario LoadVoiceApplicationToPort(VoiceServiceLinePortConfig config);

        /// <summary>
        /// Unloads the Voice Application configuration for this Fxs Port to/from the network.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to unload the configuration</returns>
        Scenario UnLoadVoiceApplicationFromPort(VoiceServiceLinePortConfig config);


        /// <summary>
        /// Modifies the Voice Application configuration for this Fxs Port in the network.
        /// These settings will only take effect the next time the voice account is configured.
        /// </summary>
        /// <param name="configured">the new desired configuration</param>
        /// <param name="measured">The current/old configuration</param>
        Scenario ModifyVoiceApplicationOnPort(VoiceServiceLinePortConfig configured, VoiceServiceLinePortConfig measured);

        /// <summary>
        /// Loads the Voice Application account specific configuration for this Fxs Port to/from the network.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to load the configuration</returns>
        Scenario LoadVoiceApplicationToPort(VoiceServiceLineAccountConfig config);

        /// <summary>
        /// Unloads the Voice Application account specific configuration for this Fxs Port to/from the network.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to unload the configuration</returns>
        Scenario UnLoadVoiceApplicationFromPort(VoiceServiceLineAccountConfig config);


        /// <summary>
        /// Modifies the Voice Application account specific configuration for this Fxs Port in the network.
        /// </summary>
        /// <param name="configured">the new desired configuration</param>
        /// <param name="measured">The current/old configuration</param>
        Scenario ModifyVoiceApplicationOnPort(VoiceServiceLineAccountConfig configured, VoiceServiceLineAccountConfig measured);

        /// <summary>
        /// Gets the monitoring property for the account status of the given serviceInstance 
        /// </summary>
        FullPropertyIdentifier GetAccountStatusMonitoringProperty(int serviceInstance);
    }
}
