/*
 * Gives the IP ACL wizard typed access to its data. CreatedProtocol, SelectedService and
 * AvailableServices go through the base involved-element storage. Port configuration, the port
 * lists and the combined rules are held on the IpAclWizardData stored as WizardData. Each
 * rule-editing method fetches PortConfiguration, finds or creates the port's entry, edits its
 * rules and assigns the list back. Address strings are checked by IsValidNetworkAddress, which
 * adds error codes to the caller's MethodResult instead of throwing.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.AclIpXtran;
    using BELROBEX.NetworkConfigurator.Wizard.DAO;
    using System.Collections.Generic;
    using System.Linq;

    #endregion Using Directives

    public class IpAclDataHandler : WizardDataHandler
    {
        #region Public Constructors

        public IpAclDataHandler()
        {
            // The data is created through the override of CreateWizardDataForType below, so it is
            // an IpAclWizardData and TheWizardData is usable from the start.
            this.WizardData = this.CreateWizardDataForType(IpAclWizard.WizardType);
        }

        public IpAclDataHandler(WCFWizardData data)
            : base(data)
        {
        }

        public IpAclDataHandler(string wizardType) : base(wizardType)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public Address CreatedProtocol
        {
            get
            {
                return this.GetSingleInvolvedElement<Address>("CreatedProtocol");
            }

            set
            {
                this.SetSingleInvolvedElement("CreatedProtocol", value);
            }
        }

        /// <summary>
        /// The result is exactly what CreatedProtocol holds, so it is null after any step that
        /// clears CreatedProtocol.
        /// </summary>
        public override Address ResultingAddress
        {
            get
            {
                return this.CreatedProtocol;
            }
        }

        public Dictionary<Address, Dictionary<IpAclRule, List<Address>>> CombinedRules
        {
            get { return this.TheWizardData.CombinedRules; }
            set { this.TheWizardData.CombinedRules = value; }
        }

        public List<Address> AvailableServices
        {
            get
            {
                return this.WizardData.GetInvolvedElements<Address>("AvailableServices");
            }

            set
            {
                this.WizardData.SetInvolvedElementList("AvailableServices", value);
            }
        }

        public Address SelectedService
        {
            get
            {
                return this.GetSingleInvolvedElement<Address>("SelectedService");
            }

            set
            {
                this.SetSingleInvolvedElement("SelectedService", value);
            }
        }

        public List<IpAclPort> PortConfiguration
        {
            get { return this.TheWizardData.PortConfiguration; }
            set { this.TheWizardData.PortConfiguration = value; }
        }

        public List<Address> SwitchPortsInService
        {
            get { return this.TheWizardData.SwitchPortsInService; }
            set { this.TheWizardData.SwitchPortsInService = value; }
        }

        public List<Address> CSMPortsInService
        {
            get { return this.TheWizardData.CSMPortsInService; }
            set { this.TheWizardData.CSMPortsInService = value; }
        }

        /// <summary>
        /// Built anew from PortConfiguration on every get, in list order, so changes to the
        /// returned list are not kept. Ports whose ACL is disabled are included too.
        /// </summary>
        public List<Address> ConfiguredPorts
        {
            get
            {
                var list = new List<Address>();
                foreach (IpAclPort config in this.PortConfiguration)
                {
                    list.Add(config.PortAddress);
                }

                return list;
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new IpAclWizardData(type);
        }
        
        /// <summary>
        /// WizardStep stores these members as ints 0 to 5 in declaration order. Reordering them
        /// changes the meaning of step values that are already stored.
        /// </summary>
        public enum IpAclWizardStep
        {
            GetAvailableVlans,
            GetDefaultSettings,
            RetrieveIpAcl,
            CreateIpAcl,
            ModifyIpAcl,
            CheckLimits
        }

        public IpAclWizardStep WizardStep
        {
            get
            {
                return (IpAclWizardStep)this.WizardData.WizardStep;
            }

            set
            {
                this.WizardData.WizardStep = (int)value;
            }
        }

        /// <summary>
        /// Returns null when no entry has this port address. Unlike the editing methods, it never
        /// creates an entry.
        /// </summary>
        public IpAclPort GetPortConfiguration(Address portAddress)
        {
            return this.GetDao(this.PortConfiguration, portAddress);
        }

        /// <summary>
        /// Linear search that returns the first entry whose PortAddress is equal. With create set,
        /// a missing port is appended with an empty rule list, so the result is then never null.
        /// </summary>
        private IpAclPort GetDao(List<IpAclPort> list, Address address, bool create = false)
        {
            IpAclPort port = null;

            foreach (IpAclPort p in list)
            {
                if (p.PortAddress.Equals(address))
                {
                    port = p;
                    break;
                }
            }

            if (port == null)
            {
                if (create)
                {
                    port = new IpAclPort();
                    port.PortAddress = address;
                    port.Rules = new List<IpAclRule>();
                    list.Add(port);
                }
            }
            return port;
        }

        public void SetPortEnabled(Address portAddress, bool enabled)
        {
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                port.EnableIpAcl = enabled;
            }
            this.PortConfiguration = dao;
        }

        public void SetPortSourceAddress(Address portAddress, string ipAddress, ref MethodResult result)
        {
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                // An invalid address adds its error to result and leaves the rules unchanged. The
                // port entry created by GetDao stays in the list even so.
                if (IsValidNetworkAddress(ipAddress, true, ref result))
                { 
                    // Only the first rule's source is replaced. A port without rules gets a new
                    // permit rule with an empty destination and priority 4.
                    if (port.Rules.Any())
                    {
                        port.Rules.First().SourceNetworkAddress = ipAddress;
                    }
                    else
                    {
                        IpAclRule rule = new IpAclRule(ipAddress, string.Empty, IPACL.Filter.Permit, 4);
                        port.Rules.Add(rule);
                    }
                }
            }
            this.PortConfiguration = dao;
        }

        public void SetPortDestinationAddress(Address portAddress, string ipAddress, ref MethodResult result)
        {            
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                if (IsValidNetworkAddress(ipAddress, false, ref result))
                { 
                    // Mirrors the source setter: the first rule's destination is replaced, or a
                    // permit rule with an empty source and priority 4 is created.
                    if (port.Rules.Any())
                    {
                        port.Rules.First().DestinationNetworkAddress = ipAddress;
                    }
                    else
                    {
                        IpAclRule rule = new IpAclRule(string.Empty, ipAddress, IPACL.Filter.Permit, 4);
                        port.Rules.Add(rule);
                    }
                }
            }
            this.PortConfiguration = dao;
        }

        public void AddRule(Address portAddress, string sourceIP, string destinationIP, IPACL.Filter filter, int prio, ref MethodResult result)
        {
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                // Both addresses are validated before the check below, so errors for both sides
                // can be reported together. The returned bools are ignored, and any error already
                // in result, even one from before this call, stops the rule from being added.
                this.IsValidNetworkAddress(sourceIP, true, ref result);
                this.IsValidNetworkAddress(destinationIP, false, ref result);

                if (!result.Success)
                {
                    return;
                }

                // Rules are matched on the exact source and destination strings. A matching rule
                // is removed and the new one is appended at the end, so adding the same pair again
                // with another filter or priority replaces it.
                IpAclRule existing = port.Rules.FirstOrDefault(r => r.SourceNetworkAddress.Equals(sourceIP) && r.DestinationNetworkAddress.Equals(destinationIP));
                if (existing != null)
                {
                    port.Rules.Remove(existing);
                }
                IpAclRule rule = new IpAclRule(sourceIP, destinationIP, filter, prio);
                port.Rules.Add(rule);
            }
            this.PortConfiguration = dao;
        }

        public void RemoveRule(Address portAddress, string sourceIP, string destinationIP, ref MethodResult result)
        {
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                // With no match, existing is null and List.Remove finds nothing, so the rules are
                // unchanged and no error is reported.
                var existing = port.Rules.FirstOrDefault(r => r.SourceNetworkAddress.Equals(sourceIP) && r.DestinationNetworkAddress.Equals(destinationIP));
                port.Rules.Remove(existing);
            }
            this.PortConfiguration = dao;
        }

        public void SetRulePermission(Address portAddress, string sourceIP, string destinationIP, BELROBEX.NetworkConfigurator.AclIpXtran.IPACL.Filter filter, ref MethodResult result)
        {
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                // Only a rule matching both strings exactly is changed. Without a match nothing
                // happens and result is left untouched.
                IpAclRule existing = port.Rules.FirstOrDefault(r => r.SourceNetworkAddress.Equals(sourceIP) && r.DestinationNetworkAddress.Equals(destinationIP));
                if (existing != null)
                {
                    existing.Filter = filter;
                }            
            }
            this.PortConfiguration = dao;
        }

        public void SetRulePriority(Address portAddress, string sourceIP, string destinationIP, int prio, ref MethodResult result)
        {
            List<IpAclPort> dao = this.PortConfiguration;
            IpAclPort port = this.GetDao(dao, portAddress, true);
            if (port != null)
            {
                // Same lookup as SetRulePermission. The priority is stored without any range
                // check.
                IpAclRule existing = port.Rules.FirstOrDefault(r => r.SourceNetworkAddress.Equals(sourceIP) && r.DestinationNetworkAddress.Equals(destinationIP));
                if (existing != null)
                {
                    existing.Priority = prio;
                }
            }
            this.PortConfiguration = dao;
        }

        public bool IsValidNetworkAddress(string ipAddress, bool source, ref MethodResult result)
        {
            bool isValid = false;

            // An empty string is accepted without parsing. This is how the setters above create a
            // rule with only one side given.
            if (ipAddress == string.Empty)
            {
                isValid = true;
            }
            else
            {
                // Parsing uses a separate MethodResult, so the parser's own errors never reach
                // result. A failure is reported only as the side-specific code below.
                MethodResult mr = BELROBEX.Common.MethodResult.OK;
                IPAddressHelper addr = IPAddressHelper.FromString(ipAddress, ref mr);
                if ((mr.Success) && (addr != null))
                {
                    // A parsed address must carry a subnet mask and be a network address.
                    // Otherwise the source or destination illegal-address code is added.
                    if ((!addr.HasSubnetmask) || (!addr.IsNetworkAdress))
                    {
                        NCErrorCode errorCode = source ? NCErrorCode.IPACLillegalSourceIPAddress : NCErrorCode.IPACLillegalDestinationIPAddress;
                        result.AddErrorCode(new NCMethodResult(errorCode, ipAddress));
                    }
                    else if (addr.NetworkAddress.ToString() == "0.0.0.0")
                    {
                        NCErrorCode errorCode = source ? NCErrorCode.IPACLIPSourceAddressWouldResultInAny : NCErrorCode.IPACLIPDestinationAddressWouldResultInAny;
                        result.AddErrorCode(new NCMethodResult(errorCode, ipAddress));
                    }
                    else
                    {
                        isValid = true;
                    }
                }
                else
                {
                    // A parse failure or a null helper produces the same illegal-address code as a
                    // missing mask.
                    NCErrorCode errorCode = source ? NCErrorCode.IPACLillegalSourceIPAddress : NCErrorCode.IPACLillegalDestinationIPAddress;
                    result.AddErrorCode(new NCMethodResult(errorCode, ipAddress));
                }
            }

            return isValid;
        }

        /// <summary>
        /// Uses an as cast, so this is null when WizardData is of another type, for example when
        /// the WCFWizardData constructor receives different data.
        /// </summary>
        private IpAclWizardData TheWizardData
        {
            get
            {
                return this.WizardData as IpAclWizardData;
            }
        }
        #endregion Public Methods
   }
}
