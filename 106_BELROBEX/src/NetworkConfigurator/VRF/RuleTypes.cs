using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.VRF
{
    /// <summary>
    /// Origin of a routing rule.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public enum RuleTypes
    {
        [EnumMember]
        Local = 2,
        [EnumMember]
        StaticRouting = 3,
        [EnumMember]
        OSPF = 13
    }
}
