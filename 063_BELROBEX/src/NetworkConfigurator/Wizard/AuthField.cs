namespace BELROBEX.NetworkConfigurator.Wizard
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Type of authentication field.
    /// </summary>
    [DataContract]
    public enum AuthField
    {
        /// <summary>
        /// Using no password.
        /// </summary>
        [EnumMember]
        None = 1,

        /// <summary>
        /// Plain text authentication.
        /// </summary>
        [EnumMember]
        AuthText = 2,

        /// <summary>
        /// Message digest authentication.
        /// </summary>
        [EnumMember]
        MessageDigest = 3,
    }
}
