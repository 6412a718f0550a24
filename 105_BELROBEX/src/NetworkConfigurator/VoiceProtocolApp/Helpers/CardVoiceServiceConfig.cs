namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers
{
    /// <summary>
    /// Represents the WMC configuration of an FXS card
    /// </summary>
    public class CardVoiceServiceConfig
    {
        /// <summary>
        /// Pairs a service instance number with the configuration applied to one FXS card.
        /// </summary>
        public int ServiceInstance { get; set; }
        public VoiceServiceConfig Config { get; set; }
    }
}
