/*
 * Holds one routing rule of a VRF instance as a data contract in the BELROBEX namespace:
 * destination address, via address, VRF id, rule type and cost. This lets it travel inside wizard
 * and monitoring data.
 */
using System.Runtime.Serialization;
using System.Net.Sockets;
using System.Windows;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Interface;
using static BELROBEX.NCDefinitions;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.VRF
{
    #region RoutingRule
    [DataContract(Namespace = "BELROBEX")]
    public class RoutingRule
    {
        /// <summary>
        /// Takes the VRF id first, ahead of destination and via. No argument is checked, so null
        /// addresses or any cost are stored as given.
        /// </summary>
        public RoutingRule(int vrfId, string dest, string via, RuleTypes ruleType, int cost)
        {
            DestinationAddress = dest;
            ViaAddress = via;
            VRFId = vrfId;
            RuleType = ruleType;
            Cost = cost;
        }

        public RoutingRule() { }

        [DataMember]
        public string DestinationAddress { get; set; }

        [DataMember]
        public string ViaAddress { get; set; }

        [DataMember]
        public int VRFId { get; set; }

        [DataMember]
        public RuleTypes RuleType { get; set; }

        [DataMember]
        public int Cost { get; set; }
    }
    #endregion
}
