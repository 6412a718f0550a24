using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.LanWan
{
    /// <summary>
    /// The LAN/WAN value of one port as the wizard data carries it (LanWanValue as an int).
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class LanWanValueDao
    {
        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public int LanWanValue { get; set; }
    }
}
