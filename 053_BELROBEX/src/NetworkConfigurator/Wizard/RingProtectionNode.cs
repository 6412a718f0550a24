using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Information of the nodes in the ring protection protocols.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    [KnownType(typeof(MRPNode))]
    [KnownType(typeof(RGERPNode))]
    public abstract class RingProtectionNode
    {
        #region Data properties

        /// <summary>
        /// Gets or sets the address of the node.
        /// </summary>
        [DataMember]
        public Address Address { get; set; }

        #endregion

        /// <summary>
        /// Creates the information class for the nodes in the ring protection protocols.
        /// </summary>
        /// <param name="address">The address of the Ring Protection protocol.</param>
        public RingProtectionNode(Address address)
        {
            // The address is stored as given; no null check is made here, so a node with a null
            // address can be built and serialized.
            Address = address;
        }
    }
}
