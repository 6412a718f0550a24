/*
 * Holds the static MAC table wizard's state as a WCF data contract, so that only the members
 * marked DataMember are serialized. The state covers the candidate services and ports, the chosen
 * service and port, the address used when probing for ports, the edited table, the tables read
 * back from a device, and counts of static MACs per port, service and node. ClearAllData first
 * runs the base reset. It then gives every collection a fresh empty instance, sets the three
 * addresses to null and sets OtherMacsOnNode to 0.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class StaticMacTableWizardData : WCFWizardData
    {
        public StaticMacTableWizardData(string wizardType)
            : base(wizardType)
        {
        }

        public StaticMacTableWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
        }

        /// <summary>
        /// New empty collections are assigned rather than existing ones cleared. This makes the
        /// collections non-null after a reset, so later Clear, Add or AddRange calls on them cannot
        /// fail on null.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            AvailableServices = new List<Address>();
            AvailablePorts = new List<Address>();
            StaticMacTable = new List<StaticMacAddress>();
            RetrievedcMacTable = new List<StaticMacAddress>();
            NewRetrievedMacTable = new List<StaticMacAddress>();
            StaticMacsPerPort = new Dictionary<Address, int>();
            StaticMacsPerService = new Dictionary<Address, int>();
            StaticMacsPerNode = new Dictionary<Address, int>();

            SelectedPortAddress = null;
            SelectedServiceAddress = null;
            ProbePortsServiceAddress = null;
            OtherMacsOnNode = 0;
        }

        [DataMember]
        public List<Address> AvailableServices { get; set; }

        [DataMember]
        public Address ProbePortsServiceAddress { get; set; }

        [DataMember]
        public List<Address> AvailablePorts { get; set; }

        [DataMember]
        public Address SelectedServiceAddress { get; set; }

        [DataMember]
        public Address SelectedPortAddress { get; set; }

        [DataMember]
        public List<StaticMacAddress> StaticMacTable { get; set; }

        [DataMember]
        public List<StaticMacAddress> RetrievedcMacTable { get; set; }

        [DataMember]
        public List<StaticMacAddress> NewRetrievedMacTable { get; set; }

        [DataMember]
        public Dictionary<Address, int> StaticMacsPerService { get; set; }

        [DataMember]
        public Dictionary<Address, int> StaticMacsPerPort { get; set; }

        [DataMember]
        public Dictionary<Address, int> StaticMacsPerNode { get; set; }

        [DataMember]
        public int OtherMacsOnNode { get; set; }

    }
}
