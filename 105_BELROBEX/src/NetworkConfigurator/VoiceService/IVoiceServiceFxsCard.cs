using BELROBEX.Common;

using BELROBEX.NetworkConfigurator.Protocol;

using BELROBEX.NetworkConfigurator.VoiceService.Helpers;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Interface for the Voice Service on Fxs Card. 
    /// </summary>
    public interface IVoiceServiceFxsCard : IFirstBackendPortCard
    {

        /// <summary>
        /// Loads the global voice service configuration for this card into the card.
        /// These settings will only take effect the next time the voice service is loadedonto a port of this card.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to load the configuration</returns>
        Scenario LoadVoiceServiceToCard(VoiceServiceFxsCardIpConfig config);

        /// <summary>
        /// Unloads the global voice service configuration for this card from the card.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to unload the configuration</returns>
        Scenario UnLoadVoiceServiceFromCard(VoiceServiceFxsCardIpConfig config);


        /// <summary>
        /// Modifies the global voice service configuration for this card in the card.
        /// These settings will only take effect the next time the voice service is loadedonto a port of this card.
        /// </summary>
        /// <param name="configuredConfig">the new desired configuration</param>
        /// <param name="measuredConfig">The current/old configuration</param>
        Scenario ModifyVoiceServiceOnCard(VoiceServiceFxsCardIpConfig configuredConfig, VoiceServiceFxsCardIpConfig measuredConfig);


        /// <summary>
        /// Loads the global voice service parameters related to the Voice Applications on this card to the card.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to load the configuration</returns>
        Scenario LoadVoiceApplicationServiceParametersToCard(CardVoiceServiceConfig config);

        /// <summary>
        /// Unoads the global voice service parameters related to the Voice Applications on this card from the card.
        /// </summary>
        /// <param name="config">the configuration to use to build up the configuration scenario</param>
        /// <returns>the Scenario to unload the configuration</returns>
        Scenario UnLoadVoiceApplicationServiceParametersFromCard(CardVoiceServiceConfig config);


        /// <summary>
        /// Modifies the global voice service parameters related to the Voice Applications on this card in the card.
        /// </summary>
        Scenario ModifyVoiceApplicationServiceParametersOnCard(CardVoiceServiceConfig configuredConfig, CardVoiceServiceConfig measuredConfig);

        /// <summary>
        /// Commits the global voice service changes relatd to the Voice Applications of this card to the card.
        /// </summary>
        /// <returns>the Scenario to load the configuration</returns>
        Scenario CommitVoiceApplicationChangesToCard();

        /// <summary>
        /// Gets the monitoring property for the VLAN of the given serviceInstance 
        /// </summary>
        FullPropertyIdentifier GetVlanIdMonitoringProperty(int serviceInstance);

        /// <summary>
        /// Gets the monitoring property for the IP address of the given serviceInstance 
        /// </summary>
        FullPropertyIdentifier GetIpAddressMonitoringProperty(int serviceInstance);

        /// <summary>
        /// Gets the monitoring property for the gateway IP of the given serviceInstance 
        /// </summary>
        FullPropertyIdentifier GetGatwayIpAddressMonitoringProperty(int serviceInstance);

        /// <summary>
        /// Gets the monitoring property for the in service of the given serviceInstance 
        /// </summary>
        FullPropertyIdentifier GetInServiceMonitoringProperty(int serviceInstance);
    }
}
