namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// The values give the link bandwidth in Mbit, so the numeric value can be used as the rate
    /// directly.
    /// </summary>
    public enum LinkDcnBandwidthProfile
    {
        /// <summary>
        /// Ultra low bandwidth profile for DCn links (1 Mbit)
        /// </summary>
        UltraLow = 1,
        /// <summary>
        /// Low bandwidth profile for DCn links (5 Mbit)
        /// </summary>
        Low = 5,
        /// <summary>
        /// Medium bandwidth profile for DCn links (20 Mbit)
        /// </summary>
        Medium = 20,
        /// <summary>
        /// Normal bandwidth profile for DCn links (40 Mbit)
        /// </summary>
        Normal = 40
    }
}
