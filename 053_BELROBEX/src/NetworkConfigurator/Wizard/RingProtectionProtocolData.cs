using System.Runtime.Serialization;

using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Information of the ring protection protocols.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    [KnownType(typeof(MRPProtocolData))]
    [KnownType(typeof(RGERPProtocolData))]
    public abstract class RingProtectionProtocolData
    {
        #region Data properties

        /// <summary>
        /// Gets or sets the address of the ring protection protocol.
        /// </summary>
        [DataMember]
        public Address Address { get; set; }

        #endregion

        /// <summary>
        /// Creates the information class for the ring protection protocols.
        /// </summary>
        /// <param name="address">The address of the Ring Protection protocol.</param>
        public RingProtectionProtocolData (Address address)
        {
            // The address is stored as given; no null check or copy is made here, so the caller
            // owns its validity.
            Address = address;
        }
    }
}
