/*
 * Declares a connection's address and topology type, each marked for both data contract and data
 * table serialization.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX
{
    public interface IConnectionBasicInfo
    {
        [SerializeInDataTable]
        [DataMember]
        Address Address { get; set; }

        [SerializeInDataTable]
        [DataMember]
        string TopologyType { get; set; }
    }
}
