/*
 * Serializable state of the VRRP wizard, carried between steps as a WCFWizardData subclass. Each
 * constructor calls InitLists, so the node, interface, VRF, detail and table-index collections
 * start empty, while AvailableVRRPIds is left for ClearAllData or copying to set. The converting
 * constructor takes over the VRRP members of a source that is already VRRPWizardData. ClearAllData
 * returns everything to that starting state and adds an empty id list.
 */
using BELROBEX.Common;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class VRRPWizardData : WCFWizardData
    {
        /// <summary>
        /// Starts at 1, and ClearAllData resets it to 1.
        /// </summary>
        [DataMember]
        public int VRRPId { get; set; } = 1;

        /// <summary>
        /// Only call this constructor when deserializing!
        /// </summary>
        public VRRPWizardData(string wizardType) : base(wizardType)
        {
            this.InitLists();
        }

        /// <summary>
        /// This constructor should be used when serializing the data in constructor and must be called when subclassing!
        /// </summary>
        /// <param name="sourceData">The WCFWizardData that is converted into a VRRP Wizard Data.</param>
        public VRRPWizardData(WCFWizardData sourceData) : base(sourceData)
        {
            this.InitLists();
            // For a plain WCFWizardData source only the base copy happens, and the VRRP members
            // keep their InitLists values.
            var data = sourceData as VRRPWizardData;
            if (data != null)
            {
                // References are assigned, not cloned, so the new object shares its lists and
                // dictionaries with the source. A null member on the source replaces the empty
                // collection created by InitLists.
                InterfacesIpAddresses = data.InterfacesIpAddresses;
                OldNodes = data.OldNodes;
                VRRPId = data.VRRPId;
                ProtocolName = data.ProtocolName;
                SelectedInterfaces = data.SelectedInterfaces;
                VRFs = data.VRFs;
                VRRPDetails = data.VRRPDetails;
                AvailableVRRPIds = data.AvailableVRRPIds;
                TableIndexes = data.TableIndexes;
            }
        }


        /// <summary>
        /// Always use this constructor when use WizardType.VRRP!
        /// </summary>
        public VRRPWizardData() : base(VRRPWizard.WizardType)
        {
            this.InitLists();
        }

        [DataMember]
        public List<int> AvailableVRRPIds { get; set; }
        [DataMember]
        public List<Address> OldNodes { get; set; }
        [DataMember]
        public string ProtocolName { get; set; }
        [DataMember]
        public List<SelectedInterface> SelectedInterfaces { get; set; }
        [DataMember]
        public List<VRFData> VRFs { get; set; }
        [DataMember]
        public List<VRRPDetail> VRRPDetails { get; set; }
        [DataMember]
        public Dictionary<Address,InterfaceIpAdressList> InterfacesIpAddresses { get; set; }
        [DataMember]
        public Dictionary<Address, Dictionary<string,int>> TableIndexes { get; set; }

        private void InitLists()
        {
            this.OldNodes = new List<Address>();
            this.SelectedInterfaces = new List<SelectedInterface>();
            this.VRFs = new List<VRFData>();
            this.VRRPDetails = new List<VRRPDetail>();
            this.InterfacesIpAddresses = new Dictionary<Address, InterfaceIpAdressList>();
            this.TableIndexes = new Dictionary<Address,Dictionary<string,int>>();
        }

        public override void ClearAllData()
        {
            // The base is cleared first, and then the lists are recreated rather than emptied, so
            // collections still shared with other objects are left untouched.
            base.ClearAllData();
            this.InitLists();
            this.AvailableVRRPIds = new List<int>();
            this.ProtocolName = string.Empty;
            this.VRRPId = 1;
        }
    }
}
