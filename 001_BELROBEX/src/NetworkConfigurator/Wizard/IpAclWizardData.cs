/*
 * Holds the IP ACL wizard's data as a WCF data contract. It carries port configurations, switch
 * and CSM port lists, and combined rules, each exposed as a DataMember. Every constructor and
 * ClearAllData first set these to new empty collections.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Wizard.DAO;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #endregion Using Directives

    /// <summary>
    /// Contains common handling for composite IP-ACLs wizards.
    /// Needed to make usage of TaskManager possible.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class IpAclWizardData : WCFWizardData
    {
        #region Public Constructors

        public IpAclWizardData(string wizardType) : base(wizardType)
        {
            this.InitLists();
        }

        public IpAclWizardData()
            : base(typeof(IpAclWizardData).Name)
        {
            this.InitLists();
        }

        public IpAclWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
            this.InitLists();
            IpAclWizardData source = sourceData as IpAclWizardData;
            if (source != null)
            {               
                // Only PortConfiguration is taken over from a source of the same type. The list
                // itself is shared, not copied, so edits made through either object appear in
                // both. The other three collections stay empty.
                this.PortConfiguration = source.PortConfiguration;
            }
        }
        #endregion

        #region Public Methods

        public override void ClearAllData()
        {
            base.ClearAllData();
            // Base data is cleared first. The lists are then replaced with new empty ones rather
            // than emptied, so any references held elsewhere keep their old entries.
            this.InitLists();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the lists to set.
        /// </summary>
        private void InitLists()
        {
            this.PortConfiguration = new List<IpAclPort>();
            this.SwitchPortsInService = new List<Address>();
            this.CSMPortsInService = new List<Address>();
            this.CombinedRules = new Dictionary<Address, Dictionary<IpAclRule, List<Address>>>();
        }
        #endregion

        [DataMember]
        public List<IpAclPort> PortConfiguration { get; set; }

        [DataMember]
        public List<Address> SwitchPortsInService { get; set; }

        [DataMember]
        public List<Address> CSMPortsInService { get; set; }

        [DataMember]
        public Dictionary<Address, Dictionary<IpAclRule, List<Address>>> CombinedRules { get; set; }
    }
}
