/*
 * Data contract pairing an integer VrfId with two lists of static routing rules, one of rules to
 * delete and one of rules to add.
 */
namespace BELROBEX.NetworkConfigurator.Routing
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "BELROBEX")]
    public class StaticRoutingLoadInformation
    {
        [DataMember]
        public int VrfId { get; set; }
        [DataMember]
        public List<StaticRoutingRule> RulesToDelete { get; set; }
        [DataMember]
        public List<StaticRoutingRule> RulesToAdd { get; set; }
    }
}
