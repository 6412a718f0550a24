/*
 * Serializable state of the VRF wizard, passed as WCFWizardData between wizard steps and read
 * through VrfDataHandler's typed properties. Every property is a DataMember. ClearAllData puts
 * each one back to an empty value or a VirtualRouter default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
	/// <summary> Wizard data containing all Vlans from a device, which are not a router port.
	/// 
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
	public class VrfWizardData : BELROBEX.WCFWizardData
	{
        #region declarations
		[DataMember]
		public Address SelectedOwner { get; set; }
		[DataMember]
		public Dictionary<Address, int> AvailableVirtualLans { get; set; }
		[DataMember]
		public Dictionary<Address, string> VirtualLanSettings { get; set; }
		[DataMember]
		public Dictionary<Address, Address> AvailableRouterPorts { get; set; }
		/// <summary>
		/// Not what VrfDataHandler.RouterPortSettings returns; the handler builds that dictionary
		/// from PortData.
		/// </summary>
		[DataMember]
		public Dictionary<Address, string> RouterPortSettings { get; set; }
		[DataMember]
		public Address CreatedVRFInstance { get; set; }
		[DataMember]
		public string InstanceName { get; set; }
        [DataMember]
        public bool IPRedirects { get; set; }
        [DataMember]
        public bool IPUnreachables { get; set; }
        [DataMember]
        public bool IPMaskReply { get; set; }
        [DataMember]
        public bool IPEchoReply { get; set; }
        [DataMember]
        public int IPDefaultTTL { get; set; }
        [DataMember]
        public int ARPTimeout { get; set; }
        [DataMember]
        public int ARPRetries { get; set; }

        [DataMember]
        public List<Address> ProtocolsThatNeedWarning { get; set; }

        /// <summary>
        /// Holds a MethodResult per candidate node; VrfDataHandler.AvailableNodes lists its keys.
        /// </summary>
        [DataMember]
        public Dictionary<Address, MethodResult> AvailableForVRF { get; set; }

        [DataMember]
        public Dictionary<string, string> AffectedProtocols { get; set; }
		/// <summary>
		/// The per-port records the handler edits; its router-port and external-LAN dictionaries
		/// are derived from this list.
		/// </summary>
		[DataMember]
		public List<VRFPort> PortData { get; set; }
		[DataMember]
		public Dictionary<Address, L3Vrf> L3View { get; set; }
        
        [DataMember]
        public List<RoutingRule> RetrievedRoutingRules { get; set; }
		[DataMember]
		public int VRFId { get; set; }
		[DataMember]
		public Dictionary<string, string> TableIndexes { get; set; }
		[DataMember]
		public Dictionary<Address, string> DependentProtocolsForService { get; set; }
		[DataMember]
		public Address SelectedService { get; set; }
        #endregion

		/// <summary>
		/// Constructors are protected internal, so outside this assembly only subclasses can call
		/// them. VrfDataHandler.CreateWizardDataForType is one path that creates instances.
		/// </summary>
		protected internal VrfWizardData(string wizardType) : base(wizardType)
		{ }

		protected internal VrfWizardData(WCFWizardData sourceData) : base(sourceData)
		{ }

        /// <summary>
        /// Resets all data fields to its initial value.
        /// NOTICE add here any new field to clear after gui data are no more required (eg. after configuration).
        /// </summary>
		public override void ClearAllData()
		{
			// Base fields are cleared first, then every property declared here.
			base.ClearAllData();
			// SelectedOwner and CreatedVRFInstance go to null, while SelectedService gets an empty
			// Address. Only the latter can be read after clearing without a null check.
			this.SelectedOwner = null;
			this.AvailableVirtualLans = new Dictionary<Address, int>();
			this.VirtualLanSettings = new Dictionary<Address, string>();
			this.AvailableRouterPorts = new Dictionary<Address, Address>();
			this.RouterPortSettings = new Dictionary<Address, string>();
			this.CreatedVRFInstance = null;
			this.InstanceName = string.Empty;
			this.AvailableForVRF = new Dictionary<Address, MethodResult>();
			this.AffectedProtocols = new Dictionary<string, string>();
			// PortData has to be a list, not null, because the handler's InsertPort and
			// RouterPortSettings iterate it and add to it directly.
			this.PortData = new List<VRFPort>();
			this.L3View = new Dictionary<Address, L3Vrf>();
			// The IP and ARP options are reset from VirtualRouter's DEFAULT_ constants rather than
			// to zero or false.
			this.IPRedirects = VRF.VirtualRouter.DEFAULT_IPREDIRECTS;
			this.IPUnreachables = VRF.VirtualRouter.DEFAULT_IPUNREACHABLES;
			this.IPMaskReply = VRF.VirtualRouter.DEFAULT_IPMASKREPLY;
			this.IPEchoReply = VRF.VirtualRouter.DEFAULT_IPECHOREPLY;
            this.IPDefaultTTL = VRF.VirtualRouter.DEFAULT_DEFAULTTTL;
			this.ARPTimeout = VRF.VirtualRouter.DEFAULT_ARPTIMEOUT;
			this.ARPRetries = VRF.VirtualRouter.DEFAULT_ARPRETRIES;
			this.RetrievedRoutingRules = new List<RoutingRule>();
			// VRFId restarts at 1, not 0.
			this.VRFId = 1;
			this.TableIndexes = new Dictionary<string, string>();
			this.ProtocolsThatNeedWarning = new List<Address>();
			this.DependentProtocolsForService = new Dictionary<Address, string>();
			this.SelectedService = new Address();
		}
	}
}
