namespace BELROBEX
{
    using System.Runtime.Serialization;

    using BELROBEX.Common;

    /// <summary>
    /// Basic information about a service.
    /// </summary>
    [DataContract]
    public class ServiceBasicInfo : IServiceBasicInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets an <see cref="Address"/> to this service.
        /// </summary>
        [DataMember]
        [SerializeInDataTable]
        public Address Address { get; set; }

        /// <summary>
        /// Gets or sets the service type.
        /// </summary>
        [DataMember]
        [SerializeInDataTable]
        public string ServiceType { get; set; }
        #endregion Public Properties
    }
}
