namespace BELROBEX.NetworkConfigurator.Wizard
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The abr type.
    /// </summary>
    [DataContract]
    public enum ABRType
    {
        /// <summary>
        /// standard
        /// </summary>
        [EnumMember]
        Standard = 1,

        /// <summary>
        /// Cisco
        /// </summary>
        [EnumMember]
        Cisco = 2,

        /// <summary>
        /// IBM
        /// </summary>
        [EnumMember]
        IBM = 3
    }
}
