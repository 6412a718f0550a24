/*
 * Holds the Ethernet service wizard's serializable state: VLAN IDs per node and port, tag/untag
 * settings, E-Tree modes per port, backend ports per card, mixed VLAN IDs, and links from numbered
 * child services to addresses. InitLists gives every collection property declared here an empty
 * instance, and both constructors and ClearAllData call it. ImportData is the single copy path.
 * The copy constructor reaches it through LoadWizardData, and Clone calls it on a fresh instance.
 * Each copy goes through the CopyToList, CopyToDictionary, CopyDictionaryOfList and
 * CopyDictionaryOfDictionary helpers rather than by assigning the source's reference.
 */
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;


namespace BELROBEX.NetworkConfigurator
{
    [DataContract(Namespace = "BELROBEX")]
    public class ServiceWizardEthernetWizardData : ServiceWizardData
    {
        public ServiceWizardEthernetWizardData(string wizardType)
            : base(wizardType)
        {
            InitLists();
        }

        /// <summary>
        /// If sourceData is not a ServiceWizardEthernetWizardData, the cast yields null,
        /// LoadWizardData does nothing, and this class's collections stay empty from InitLists.
        /// </summary>
        public ServiceWizardEthernetWizardData(WCFWizardData sourceData) :  base(sourceData)
        {
            InitLists();
            this.LoadWizardData(sourceData as ServiceWizardEthernetWizardData);
        }

        protected void LoadWizardData(ServiceWizardEthernetWizardData data)
        {
            if (data != null)
            {
                ImportData(data);
            }
        }

        /// <summary>
        /// Calls base.ImportData first so the inherited part is taken over before this class's
        /// properties. A source of another type only affects that inherited part.
        /// </summary>
        public override void ImportData(WCFWizardData source)
        {
            base.ImportData(source);

            ServiceWizardEthernetWizardData data = source as ServiceWizardEthernetWizardData;
            if (data != null)
            {
                // With the null-conditional call, a null collection in the source makes this
                // property null as well, overwriting the empty instance InitLists created.
                this.AvailableVids = data.AvailableVids?.CopyToList();
                this.NodeVlansList = data.NodeVlansList?.CopyToList();

                this.SelectedPortVlanTagUntag = data.SelectedPortVlanTagUntag?.CopyToList();
                this.SelectedSwitchPortVlanTagUntag = data.SelectedSwitchPortVlanTagUntag.CopyDictionaryOfDictionary();
                this.PortsETreeModes = data.PortsETreeModes?.CopyToDictionary();
                this.SelectedMixedVlanIDsAndNames = data.SelectedMixedVlanIDsAndNames?.CopyToDictionary();

                this.PortVlanIdList = data.PortVlanIdList.CopyDictionaryOfList();
                this.CreatedChildServices = data.CreatedChildServices?.CopyToDictionary();
                this.AvailableBackendPortsPerCard = data.AvailableBackendPortsPerCard.CopyDictionaryOfList();
                this.AvailableMixedVlanIds = data.AvailableMixedVlanIds.CopyDictionaryOfList();
                this.UsedMixedVlanIds = data.UsedMixedVlanIds.CopyDictionaryOfDictionary();
                // ExtensionCardParents and ParentService are never set by InitLists, so both are
                // taken from the source as they are.
                this.ExtensionCardParents = data.ExtensionCardParents?.CopyToDictionary();
                this.ParentService = data.ParentService;
            }
        }

        /// <summary>
        /// Resets the inherited data and then recreates every collection InitLists covers,
        /// including any that an import from a source with null collections had set to null.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();
            InitLists();
        }

        [DataMember]
        public List<int> AvailableVids { get; set; }

        [DataMember]
        public List<DatahandlerServiceWizardEthernet.NodeVlanData> NodeVlansList { get; set; }

        [DataMember]
        public List<EthernetPortVlanTagUntagConfig> SelectedPortVlanTagUntag { get; set; }

        [DataMember]
        public Dictionary<Address, PortETreeMode> PortsETreeModes { get; set; }

        [DataMember]
        public Dictionary<Address, List<int>> PortVlanIdList { get; set; }

        [DataMember]
        public Dictionary<Address, List<Address>> AvailableBackendPortsPerCard { get; set; }

        [DataMember]
        public Dictionary<Address, List<int>> AvailableMixedVlanIds { get; set; }

        [DataMember]
        public Dictionary<Address, Dictionary<int, string>> UsedMixedVlanIds { get; set; }

        [DataMember]
        public Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>> SelectedSwitchPortVlanTagUntag { get; set; }

        [DataMember]
        public Address ParentService { get; set; }

        [DataMember]
        public Dictionary<int, string> SelectedMixedVlanIDsAndNames { get; set; }

        [DataMember]
        public Dictionary<int, Address> CreatedChildServices { get; set; }

        private void InitLists()
        {
            this.AvailableVids = new List<int>();
            this.NodeVlansList = new List<DatahandlerServiceWizardEthernet.NodeVlanData>();

            this.SelectedPortVlanTagUntag = new List<EthernetPortVlanTagUntagConfig>();
            this.SelectedSwitchPortVlanTagUntag = new Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>>();
            this.PortsETreeModes = new Dictionary<Address, PortETreeMode>();
            this.PortVlanIdList = new Dictionary<Address, List<int>>();
            this.SelectedMixedVlanIDsAndNames = new Dictionary<int, string>();

            this.CreatedChildServices = new Dictionary<int, Address>();
            this.AvailableBackendPortsPerCard = new Dictionary<Address, List<Address>>();
            this.AvailableMixedVlanIds = new Dictionary<Address, List<int>>();
            this.UsedMixedVlanIds = new Dictionary<Address, Dictionary<int, string>>();
        }

        /// <summary>
        /// Builds a new instance with the same WizardType, whose constructor starts it with empty
        /// collections, then fills it from this object through ImportData.
        /// </summary>
        public override WCFWizardData Clone()
        {
            ServiceWizardEthernetWizardData data = new ServiceWizardEthernetWizardData(this.WizardType);
            data.ImportData(this);
            return data;
        }
    }
}
