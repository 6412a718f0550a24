/*
 * Carries the DHCP relay wizard's state between steps as a WCF data contract. It holds the relay
 * name, DHCP servers, relay information option, the chosen and available routers, per-interface
 * reforward policies and interface address text. Every constructor and ClearAllData run Init, so
 * the collections start out non-null, and the copy constructor then takes over another
 * DHCPRelayWizardData's values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using ReforwardPolicy = BELROBEX.NetworkConfigurator.DHCPRelay.DHCPRelay.ReforwardPolicy;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
	/// <summary>
	/// DHCPRelayWizardData
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
	public class DHCPRelayWizardData : WCFWizardData
	{
        #region Constructors

        public DHCPRelayWizardData(string wizardType) : base(wizardType)
        {
            Init();
        }

        public DHCPRelayWizardData() : base(DHCPRelayWizard.WizardType)
        {
            Init();
        }

        public DHCPRelayWizardData(WCFWizardData sourceData) : base(sourceData)
        {
            Init();

            // When sourceData is some other WCFWizardData, only the base part is copied and these
            // properties keep their Init defaults.
            DHCPRelayWizardData data = sourceData as DHCPRelayWizardData;

            if (data != null)
            {
                // These assignments share the source's list and dictionary instances rather than
                // duplicating them, so changing one object's collection changes the other's.
                DHCPServers = data.DHCPServers;
                Name = data.Name;
                RelayInformationOption = data.RelayInformationOption;
                LoadOwner = data.LoadOwner;
                SelectedRouter = data.SelectedRouter;
                CreatedProtocol = data.CreatedProtocol;
                AvailableRouters = data.AvailableRouters;
                ReforwardPolicy = data.ReforwardPolicy;
                VRFInterfaces = data.VRFInterfaces;
            }
        }

        #endregion

        /// <summary>
        /// Clears data from data handler.
        /// </summary>
        public override void ClearAllData()
	    {
            base.ClearAllData();
            Init();
	    }

        [DataMember]
	    public string Name { get; set; }

        [DataMember]
	    public List<DHCPRelayServer> DHCPServers { get; set; }

        [DataMember]
        public bool RelayInformationOption { get; set; }

        [DataMember]
        public Address CreatedProtocol { get; set; }

        [DataMember]
        public Address SelectedRouter { get; set; }

        [DataMember]
        public Address LoadOwner { get; set; }

        [DataMember]
        public List<Address> AvailableRouters { get; set; }

        [DataMember]
	    public Dictionary<Address, ReforwardPolicy> ReforwardPolicy { get; set; }

        [DataMember]
        public Dictionary<Address, string> VRFInterfaces { get; set; }

        /// <summary>
        /// Gives fresh empty collections and default values. CreatedProtocol and LoadOwner are not
        /// touched here.
        /// </summary>
        private void Init()
        {
            DHCPServers = new List<DHCPRelayServer>();
            Name = string.Empty;
            AvailableRouters = new List<Address>();
            ReforwardPolicy = new Dictionary<Address, ReforwardPolicy>();
            VRFInterfaces = new Dictionary<Address, string>();
            SelectedRouter = null;
            RelayInformationOption = false;
        }
	}
}
