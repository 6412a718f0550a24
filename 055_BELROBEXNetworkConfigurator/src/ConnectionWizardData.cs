/*
 * Holds the serializable state of a connection wizard: nodes, topologies, chosen links, protection
 * settings per LSP, connection records, labels, pseudowires and WAN port QoS indexes. Every
 * collection is created empty by InitLists, both when the object is built and when ClearAllData
 * resets it. Because of that, none of these properties is null after construction or a reset. The
 * copy constructor first runs the base copy, then takes the collections from a source of the same
 * type. Any other source type leaves them empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator
{
    [DataContract(Namespace = "BELROBEX")]
    public class ConnectionWizardData : WCFWizardData
    {
        public ConnectionWizardData(string wizardType) : base(wizardType)
        {
            this.InitLists();
        }

        public ConnectionWizardData(WCFWizardData sourceData) : base(sourceData)
        {
            // InitLists runs before the type check, so a source that is a plain WCFWizardData, or
            // null after the cast, still leaves every collection as a new empty instance rather
            // than null.
            this.InitLists();

            ConnectionWizardData data = sourceData as ConnectionWizardData;
            if (data != null)
            {
                // Each assignment copies only the reference, so the new object and the source
                // share the same list and dictionary instances, and a change made through one is
                // seen through the other.
                this.AvailableNodes = data.AvailableNodes;
                this.AvailableTopologies = data.AvailableTopologies;
                this.SelectedLinks = data.SelectedLinks;
                this.SelectedProtectionModes = data.SelectedProtectionModes;
                this.SelectedProtectionLinks = data.SelectedProtectionLinks;
                this.ConnectionInfoList = data.ConnectionInfoList;
                this.LabelInformation = data.LabelInformation;
                this.AvailableLabels = data.AvailableLabels;
                this.PseudoWires = data.PseudoWires;
                this.WanPortQosIndexes = data.WanPortQosIndexes;
            }
        }

        /// <summary>
        /// The base data is cleared first and the collections are then replaced with new empty
        /// ones. Lists handed out earlier keep their old contents.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();
            InitLists();
        }

        [DataMember]
        public List<Address> AvailableNodes { get; set; }

        [DataMember]
        public List<int> AvailableTopologies { get; set; }

        [DataMember]
        public List<Address> SelectedLinks { get; set; }

        [DataMember]
        public Dictionary<LSPInfo, PathProtectionType> SelectedProtectionModes { get; set; }

        [DataMember]
        public Dictionary<LSPInfo, List<Address>> SelectedProtectionLinks { get; set; }

        [DataMember]
        public List<ConnectionInfo> ConnectionInfoList { get; set; }

        [DataMember]
        public List<LinkLabels> LabelInformation { get; set; }

        [DataMember]
        public List<LinkLabels> AvailableLabels { get; set; }

        [DataMember]
        public List<PseudowireInfo> PseudoWires { get; set; }

        [DataMember]
        public IList<KeyValuePair<Address, int>> WanPortQosIndexes { get; set; } //port - qosListindex

        private void InitLists()
        {
            this.AvailableNodes = new List<Address>();
            this.AvailableTopologies = new List<int>();
            this.SelectedLinks = new List<Address>();
            this.SelectedProtectionModes = new Dictionary<LSPInfo, PathProtectionType>();
            this.SelectedProtectionLinks = new Dictionary<LSPInfo, List<Address>>();
            this.ConnectionInfoList = new List<ConnectionInfo>();
            this.LabelInformation = new List<LinkLabels>();
            this.AvailableLabels = new List<LinkLabels>();
            this.PseudoWires = new List<PseudowireInfo>();
            this.WanPortQosIndexes = new List<KeyValuePair<Address, int>>();
        }
    }
}
