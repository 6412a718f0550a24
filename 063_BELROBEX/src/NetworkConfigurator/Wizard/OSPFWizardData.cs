/*
 * Carries the OSPF wizard's state between calls as a data contract on top of WCFWizardData:
 * selected interfaces and VRFs, autonomous systems, used router IDs and area numbers, available
 * VRFs, interface IP addresses and modules that may not be inserted. Every constructor calls
 * InitLists, so no collection starts null. The copy constructor, given an OSPFWizardData, then
 * takes the source's collections by reference. Both objects share the same dictionaries and lists
 * until one of them replaces them.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.OSPF;


namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class OSPFWizardData : WCFWizardData
    {
        #region Public functions

        public OSPFWizardData(string wizardType)
            : base(wizardType)
        {
            InitLists();
        }

        public OSPFWizardData()
            : base(typeof(OSPFWizardData).Name)
        {
            InitLists();
        }

        public OSPFWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
            InitLists();

            OSPFWizardData ospfSourceData = sourceData as OSPFWizardData;
            // Any other WCFWizardData passes only through the base constructor, and the OSPF
            // collections stay empty.
            if (ospfSourceData != null)
            {
                this.SelectedInterfaces = ospfSourceData.SelectedInterfaces;
                this.AutonomousSystems = ospfSourceData.AutonomousSystems;
                this.SelectedVRFs = ospfSourceData.SelectedVRFs;
                this.UsedRouterIds = ospfSourceData.UsedRouterIds;
                this.UsedAreaNumbers = ospfSourceData.UsedAreaNumbers;
                this.AutonomousSystemsWithBackbone = ospfSourceData.AutonomousSystemsWithBackbone;
                this.AvailableVRFs = ospfSourceData.AvailableVRFs;
                this.InterfaceIPAddresses = ospfSourceData.InterfaceIPAddresses;
                this.ForbiddenModulesToInsert = ospfSourceData.ForbiddenModulesToInsert;
            }
        }

        /// <summary>
        /// Clears the base data first, then gives this object new empty collections. The old
        /// collections are not emptied, so an object that shared them through the copy constructor
        /// keeps their contents.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            this.InitLists();
        }
        #endregion


        #region Parameters
        
         [DataMember]
        public Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> SelectedInterfaces { get; set; }

        [DataMember]
        public List<String> AutonomousSystems { get; set; }

        /// <summary>
        /// Keyed by VRF address; VRFDetail itself also compares by address alone.
        /// </summary>
        [DataMember]
        public Dictionary<Address, VRFDetail> SelectedVRFs { get; set; }

        [DataMember]
        public Dictionary<Address, VRFDetail> UsedRouterIds { get; set; }

        [DataMember]
        public Dictionary<string, List<string>> UsedAreaNumbers { get; set; }

        [DataMember]
        public List<string> AutonomousSystemsWithBackbone { get; set; }

        [DataMember]
        public List<VRFData> AvailableVRFs { get; set; }

        [DataMember]
        public Dictionary<Address, MethodResult> ForbiddenModulesToInsert { get; set; }

        [DataMember]
        public Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> InterfaceIPAddresses { get; set; }
        #endregion

        #region Private functions

        /// <summary>
        /// Replaces each collection with a new empty one rather than clearing the existing
        /// instance.
        /// </summary>
        private void InitLists()
        {
            this.SelectedInterfaces = new Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail>();
            this.AutonomousSystems = new List<string>();
            this.SelectedVRFs = new Dictionary<Address, VRFDetail>();
            this.UsedRouterIds = new Dictionary<Address, VRFDetail>();
            this.UsedAreaNumbers = new Dictionary<string, List<string>>();
            AutonomousSystemsWithBackbone = new List<string>();
            this.AvailableVRFs = new List<VRFData>();
            this.InterfaceIPAddresses = new Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail>();
            this.ForbiddenModulesToInsert = new Dictionary<Address, MethodResult>();
        }
        #endregion
    }
}
