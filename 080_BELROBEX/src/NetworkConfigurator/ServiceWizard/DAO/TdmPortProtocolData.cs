/*
 * Serializable data-contract record that pairs a port address with the TDM protocol chosen for
 * that port.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;
using static BELROBEX.NetworkConfigurator.Service.TdmDefines;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    public class TdmPortProtocolData
    {
        /// <summary>
        /// Leaves both properties at their defaults, for callers that assign them afterwards.
        /// </summary>
        public TdmPortProtocolData()
        {
        }

        public TdmPortProtocolData(Address portAddress, TdmProtocol tdmProtocol)
        {
            PortAddress = portAddress;
            TdmProtocolType = tdmProtocol;
        }

        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public TdmProtocol TdmProtocolType { get; set; }
    }
}
