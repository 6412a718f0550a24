/*
 * Serializable wizard state passed between the client and the IGMP snooping wizard steps. It holds
 * cards, ports, the VLAN-wide properties to show and the available VLANs. The parameterless
 * constructor and ClearAllData both leave all four collections new and empty. The copy constructor
 * shares the source's collection instances instead of copying them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    [DataContract(Namespace = "BELROBEX")]
    public class IgmpSnoopingWizardData : WCFWizardData
    {
        /// <summary>
        /// The base receives the wizard's class name, which is the same string
        /// IgmpSnoopingWizard.WizardType returns.
        /// </summary>
        public IgmpSnoopingWizardData()
            : base(typeof(IgmpSnoopingWizard).Name)
        {
            InitLists();
        }

        /// <summary>
        /// With null data each collection is new and empty. Otherwise the same instances as data's
        /// are reused, so a change made through one object is seen through the other.
        /// </summary>
        void InitLists(IgmpSnoopingWizardData data = null)
        {
            IGMPSnoopingCards = data != null ? data.IGMPSnoopingCards : new Dictionary<Address, IGMPSnoopingCardProperty>();
            IGMPSnoopingPorts = data != null ? data.IGMPSnoopingPorts : new Dictionary<Address, IGMPSnoopingPortProperty>();
            VlanWidePropertiesToShow = data != null ? data.VlanWidePropertiesToShow : new List<IGMPSnoopingVlanWideProperty>();
            AvailableVLans = data != null ? data.AvailableVLans : new Dictionary<Address, AvailableVLan>();
        }

        public override void ClearAllData()
        {
            base.ClearAllData();
            // Called after the base clear so that none of the four collections is left null.
            InitLists();
        }

        public IgmpSnoopingWizardData(IgmpSnoopingWizardData sourceData)
            : base(sourceData)
        {
            InitLists(sourceData);
        }

        [DataMember]
        public Dictionary<Address, IGMPSnoopingCardProperty> IGMPSnoopingCards { get; set; }
        [DataMember]
        public Dictionary<Address, IGMPSnoopingPortProperty> IGMPSnoopingPorts { get; set; }
        [DataMember]
        public List<IGMPSnoopingVlanWideProperty> VlanWidePropertiesToShow { get; set; }
        [DataMember]
        public Dictionary<Address, AvailableVLan> AvailableVLans { get; set; }
    }
}
