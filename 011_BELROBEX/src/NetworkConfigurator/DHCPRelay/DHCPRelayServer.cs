using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    /// <summary>
    /// A small class for holding information about a DHCP server address.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class DHCPRelayServer
    {
        #region Fields
        /// <summary>
        /// The ip address of the server.
        /// </summary>
        private string ipAddress;
        #endregion

        #region Constructors
        /// <summary>
        /// Empty constructor needed by WCF.
        /// </summary>
        public DHCPRelayServer()
        {
        }

        /// <summary>
        /// Constructor for a new server. Chops down the ip to only contain the address, leave the network bits.
        /// </summary>
        /// <param name="ipAddress"></param>
        public DHCPRelayServer(string ipAddress)
        {
            IpAddress = ipAddress.Split('/')[0];
        }
        #endregion

        #region Properties
        /// <summary>
        /// The ip address of the server. This is a public property.
        /// </summary>
        [DataMember]
        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }
        #endregion

        #region Object overrides
        /// <summary>
        /// Compares dataobjects based on content.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>true if the given object has the same content as this instance; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            var data = obj as DHCPRelayServer;

            if (data == null)
                return false;

            return data.IpAddress.Equals(IpAddress);
        }

        /// <summary>
        /// Compares two servers by their ip address.
        /// </summary>
        /// <param name="other">The DHCPRelay that you want to compare</param>
        /// <returns>true if the values are the same; otherwise, false.</returns>
        protected bool Equals(DHCPRelayServer other)
        {
            return string.Equals(ipAddress, other.ipAddress);
        }

        /// <summary>
        /// GetHashCode based on data contents
        /// </summary>
        /// <returns>A hash code for the current DHCPRelayServer. If the ipAddress is null, zero will be returned.</returns>
        public override int GetHashCode()
        {
            // Uses the same field as Equals, so equal servers get equal hashes. A null address
            // hashes to 0.
            return ipAddress == null ? 0 : ipAddress.GetHashCode();
        }
        #endregion
    }
}
