/*
 * Declares a service's address and type, each marked for data contract and data table
 * serialization.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX
{
    public interface IServiceBasicInfo
    {
        [SerializeInDataTable]
        [DataMember]
        Address Address { get; set; }

        [SerializeInDataTable]
        [DataMember]
        string ServiceType { get; set; }
    }
}
