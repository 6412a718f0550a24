namespace BELROBEX
{
    using System.Runtime.Serialization;

    using BELROBEX.Common;

    /// <summary>
    /// Basic information about a connection.
    /// All fields of this type are marked SerializeInDataTable since this type of token is returned in the UI directly
    /// via data table.
    /// </summary>
    [DataContract]
    public class ConnectionBasicInfo : IConnectionBasicInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets an <see cref="Address"/> to the connection.
        /// </summary>
        [DataMember]
        [SerializeInDataTable]
        public Address Address { get; set; }

        /// <summary>
        /// Gets or sets the topology type of the connection.
        /// </summary>
        [DataMember]
        [SerializeInDataTable]
        public string TopologyType { get; set; }
        #endregion Public Properties
    }
}
