using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using static BELROBEX.NetworkConfigurator.Service.TdmDefines;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Card able to carry TDM services; exposes bandwidth, buffer limits and the card type that
    /// TdmHelper uses for rounding and timeouts.
    /// </summary>
    public interface ITdmServiceCard : IFirstBackendPortCard
    {
        /// <summary>
        /// Returns the allowed TDM services with regard to the already used bandwidth.
        /// </summary>
        /// <returns></returns>
        AllowedService AllowedServicesWithinCardLimit();
        /// <summary>
        /// Returns the card's bandwidth limit
        /// </summary>
        /// <returns></returns>
        int GetBandwidthLimit();

        /// <summary>
        /// Number of allowed hitless switching buffers for the chassis. Dependent on installed fabric cards.
        /// Maximum values:
        /// 1-port-slot cards (e.g. front panel cards) 10
        /// backpanel (e.g. 10xTDM, 8xTDM, 20xFE) 10 / maximum of 200 
        /// </summary>
        int NumHitless { get; }

        /// <summary>
        /// Number of allowed non hitless switching buffers for the chassis. Dependent on installed fabric cards.
        /// Maximum values:
        /// 1-port-slot cards (e.g. front panel cards) 10
        /// backpanel (e.g. 10xTDM, 8xTDM, 20xFE) 24 / maximum of 200
        /// </summary>
        int NumNonHitless { get; }

        /// <summary>
        /// Limit on hitless switching buffers, kept apart from the NumHitless count.
        /// </summary>
        int MaxHitlessSwitchingBuffers { get; }

        /// <summary>
        /// Reports through the result whether the jitter buffer stays within the card limit;
        /// returns no value.
        /// </summary>
        void WithinJitterBufferLimit(ITdmService service, int jitterbuffer, ref MethodResult result);

        /// <summary>
        /// Front panel card or backpanel card.
        /// </summary>
        CardType CardType { get; }

        /// <summary>
        /// In special cards only. The CESoP service needs the activation of circuit emulation on the port, enable it.
        /// </summary>
        /// <param name="port">to enable or diasble the circuit emulation.</param>
        /// <param name="enable"></param>
        /// <param name="result"></param>
        void EnableCircuitEmulation(INCPort port, bool enable, ref MethodResult result);
    }
}
