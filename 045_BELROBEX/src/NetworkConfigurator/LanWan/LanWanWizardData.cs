using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.LanWan
{
    /// <summary>
    /// The LAN/WAN wizard's data: the LAN or WAN value per port, and the ports that carry links.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class LanWanWizardData : WCFWizardData
    {
        public LanWanWizardData()
            : base(typeof(LanWanWizard).Name)
        {
            LanWanValuesDao = new List<LanWanValueDao>();
            LinkPorts = new List<Address>();
        }

        [DataMember]
        public List<LanWanValueDao> LanWanValuesDao { get; set; }

        [DataMember]
        public List<Address> LinkPorts { get; set; }
    }
}
