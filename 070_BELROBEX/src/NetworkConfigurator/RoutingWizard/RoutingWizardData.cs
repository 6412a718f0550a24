/*
 * Holds the state that the static routing wizard carries between steps, serialized through
 * DataContract and DataMember attributes along with the base wizard data. Each property is a plain
 * auto-property with no logic of its own, and ClearAllData resets every one of them before handing
 * off to the base reset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Routing;

namespace BELROBEX.NetworkConfigurator.RoutingWizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class RoutingWizardData : WCFWizardData
    {
        protected internal RoutingWizardData(string wizardType) : base(wizardType)
        {

        }

        protected internal RoutingWizardData(WCFWizardData sourceData) : base(sourceData)
        {

        }

        public override void ClearAllData()
        {
            // Each list is replaced with a new empty one rather than set to null, so callers can
            // read Count or iterate right after a reset. With MaxAllowedRules at 0, the handler's
            // AddRoutingRule rejects every new rule until a limit is set.
            KnownVias = new List<StaticRoutingAddress>();
            AvailableNetworkAddresses = new List<StaticRoutingAddress>();
            AvailableDestinations = new List<StaticRoutingAddress>();
            AvailableVRF = new List<Address>();
            RoutingRules = new List<StaticRoutingRule>();
            SelectedVRFInstance = null;
            CreatedProtocol = null;
            MaxAllowedRules = 0;

            base.ClearAllData();
        }

        [DataMember]
        public Address SelectedVRFInstance { get; set; }

        [DataMember]
        public List<Address> AvailableVRF { get; set; }

        [DataMember]
        public Address CreatedProtocol { get; set; }

        [DataMember]
        public List<StaticRoutingRule> RoutingRules { get; set; }
        
        [DataMember]
        public List<StaticRoutingAddress> KnownVias { get; set; }

        [DataMember]
        public List<StaticRoutingAddress> AvailableNetworkAddresses { get; set; }

        [DataMember]
        public List<StaticRoutingAddress> AvailableDestinations { get; set; }

        [DataMember]
        public int MaxAllowedRules { get; set; }
    }
}
