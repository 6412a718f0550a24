using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Data class that is used by the DHCP Server wizard
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class DHCPServerWizardData : WCFWizardData
    {
        #region Convenience constructors
        /// <summary>
        /// Constructor that uses DHCPServer as type
        /// </summary>
        public DHCPServerWizardData()
            : base("DHCPServer")
        {
            // Init supplies the defaults that IsValid relies on.
            Init();
        }
        #endregion

        #region Construction
        /// <summary>
        /// Create a new instance from existing wizard data
        /// </summary>
        public DHCPServerWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
            // Init runs before copying, so the values taken from a DHCP server source replace
            // its defaults.
            Init();
            DHCPServerWizardData dhcpServerWizardData = sourceData as DHCPServerWizardData;
            // A source of another wizard data type contributes only what the base constructor
            // copies.
            if (dhcpServerWizardData != null)
            {
                Name = dhcpServerWizardData.Name;
                LoadOwner = dhcpServerWizardData.LoadOwner;
                CreatedProtocol = dhcpServerWizardData.CreatedProtocol;
                DHCPPools = dhcpServerWizardData.DHCPPools;
                ServerPingPackets = dhcpServerWizardData.ServerPingPackets;
                BootServer = dhcpServerWizardData.BootServer;
                BootFile = dhcpServerWizardData.BootFile;
                OfferReuseTimeout = dhcpServerWizardData.OfferReuseTimeout;
                AvailableLoadOwners = dhcpServerWizardData.AvailableLoadOwners;
            }
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        public DHCPServerWizardData(string wizardType)
            : base(wizardType)
        {
            Init();
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// ClearAllData
        /// </summary>
        public override void ClearAllData()
        {
            // Init does not set LoadOwner, CreatedProtocol, AvailableLoadOwners or
            // ServerPingPackets.
            base.ClearAllData();
            Init();
        }
        #endregion

        #region Data for DataMembers

        /// <summary>
        /// Get or set the ProtocolName. This data is stored in the serialized object.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }
                
        /// <summary>
        /// Gets or sets the Address of the protocol that was created last. This is used when a step must be performed twice
        /// (e.g. a validation first time and then create). This way it can be verified that we are taking the right protocol
        /// (verify that the address is the same instead of the name).
        /// </summary>
        [DataMember]
        public Address CreatedProtocol
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get or set the LoadOwner. This data is stored in the serialized object.
        /// </summary>
        [DataMember]
        public Address LoadOwner
        {
            get;
            set;
        }

		/// <summary>
		/// Get or set the DHCPPools. This data is stored in the serialized object.
		/// </summary>
		[DataMember]
		public List<DHCPPool> DHCPPools
		{
			get;
			set;
		}

		/// <summary>
		/// Get or set the ServerPingPackets. This data is stored in the serialized object.
		/// </summary>
		[DataMember]
		public bool ServerPingPackets
		{
            get;
            set;
		}

		/// <summary>
		/// Get or set the BootServer. This data is stored in the serialized object.
		/// </summary>
		[DataMember]
		public string BootServer
		{
            get;
            set;
		}

		/// <summary>
		/// Get or set the BootFile. This data is stored in the serialized object.
		/// </summary>
		[DataMember]
		public string BootFile
		{
            get;
            set;
		}

		/// <summary>
		/// Get or set the OfferReuseTimeout. This data is stored in the serialized object.
		/// </summary>
		[DataMember]
		public int OfferReuseTimeout
		{
            get;
            set;
		}

		/// <summary>
		/// Get or set the AvailableLoadOwners. This data is stored in the serialized object.
		/// </summary>
		[DataMember]
		public List<Address> AvailableLoadOwners
		{
            get;
            set;
		}
		#endregion

		#region Private helper methods

		/// <summary>
		/// Initialize the object
		/// </summary>
		private void Init()
		{
            // DataContractSerializer does not run constructors, so these defaults apply only to
            // instances built in code. The empty strings keep the BootFile.Length check in IsValid
            // from meeting null, and a timeout of 5 lies inside the required 1–120.
            Name = string.Empty;
			DHCPPools = new List<DHCPPool>();
			BootFile = String.Empty;
			BootServer = String.Empty;
			OfferReuseTimeout = 5;
		}
		#endregion
	}
}
