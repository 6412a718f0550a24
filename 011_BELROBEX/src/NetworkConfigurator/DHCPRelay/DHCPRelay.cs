/*
 * Models a DHCP relay protocol bound to one virtual router. Its settings are stored as properties
 * on the elements it depends on, and it produces load, unload and modify scenarios. The creating
 * constructor registers the router, its load owner and each VLAN interface of that router as
 * dependent elements. CreatePropertiesForDependentElement gives the load owner a sequential list
 * of server addresses plus a relay-information flag, and each VRF-enabled interface a reforward
 * policy string; the public properties read and write exactly those values. Unload and
 * dependent-element modification hand the protocol, the measured protocol and the change sets to a
 * DHCPRelayLoadHelper, run its preparation step, then let the element build the scenario from that
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class DHCPRelay : NCProtocol, IDHCPRelay
    {
        /// <summary>
        /// The getter of ReforwardPolicies turns stored strings back into these members with a
        /// case-insensitive Enum.Parse, so every stored policy string has to spell one of these
        /// three names.
        /// </summary>
        [DataContract]
        public enum ReforwardPolicy
        {
            [EnumMember] Drop,
            [EnumMember] Keep,
            [EnumMember] Replace
        }

        /// <summary>
        /// Resolves to "DHCPRelay" and is used as the protocol type string both by the base
        /// constructor here and by DHCPRelayType.
        /// </summary>
        public static string ProtocolTypeName
        {
            get { return typeof(DHCPRelay).Name; }
        }

        public const string DEFAULT_PROPNAME_IPV4 = "";
        public const bool DEFAULT_RELAYINFORMATIONOPTION = false;

        /// <summary>
        /// Property keys come from the nested class names via typeof(...).Name, so renaming one of
        /// these classes changes the key under which its values are stored and looked up.
        /// </summary>
        public class DHCPRelayIPAddress : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_PROPNAME_IPV4;
            }
        }

        public class RelayInformationOptionProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_RELAYINFORMATIONOPTION;
            }
        }

        /// <summary>
        /// The default is upper-case text; because parsing ignores case it still maps to
        /// ReforwardPolicy.Replace, while the setter writes back the enum's own spelling, for
        /// example "Replace".
        /// </summary>
        public class ReforwardPolicyProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "REPLACE";
            }
        }

        /// <summary>
        /// Creation path: sets the configuring state to Creation, then registers the router, its
        /// load owner and every VLAN of the router as dependent elements, so each can carry the
        /// properties that CreatePropertiesForDependentElement assigns to its kind.
        /// </summary>
        public DHCPRelay(INetworkElementContainer nc, string name,
            VRF.IVirtualRouter selectedRouter, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result, true)
        {
            Initialize(ref result);

            AddProtocolDependentElement(selectedRouter, false);
            AddProtocolDependentElement(selectedRouter.LoadOwner, false);

            foreach (IVrfEnabledInterface itf in selectedRouter.VlanList)
            {
                AddProtocolDependentElement(itf, false);
            }
        }

        /// <summary>
        /// Restoring constructors, by database id or by name and GUID; they neither call Initialize
        /// nor add dependent elements.
        /// </summary>
        public DHCPRelay(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
        }

        public DHCPRelay(INetworkElementContainer nc, string name, Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
        }

        /// <summary>
        /// Only the configuring state is changed; result is left as it was passed in.
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            ConfiguringState = Protocol.ConfiguringState.Creation;
        }

        /// <summary>
        /// Takes the first involved load owner, so at least one has to exist; every relay-wide
        /// property below is read and written against this element.
        /// </summary>
        public ILoadableElementNC LoadOwner => GetAllInvolvedLoadOwners()[0];

        public VRF.IVirtualRouter SelectedRouter
        {
            // Returns the first dependent element that wraps a virtual router, or null when there
            // is none.
            get { return DependentElements.FirstOrDefault(e => e.NcElement is VRF.IVirtualRouter)?.NcElement as VRF.IVirtualRouter; }
        }

        public bool RelayInformationOption
        {
            get
            {
                MethodResult result = new MethodResult();
                var value = GetPropertyValue<bool>(LoadOwner, typeof(RelayInformationOptionProperty).Name, ref result);
                // A failed read returns the default (false) instead of reporting the error to the
                // caller.
                return result.Success ? value : DEFAULT_RELAYINFORMATIONOPTION;
            }
            set
            {
                MethodResult result = new MethodResult();
                SetPropertyValue(LoadOwner, typeof(RelayInformationOptionProperty).Name, value, ref result);
            }
        }

        public List<DHCPRelayServer> DHCPServers
        {
            get
            {
                var dhcpServers = new List<DHCPRelayServer>();
                MethodResult result = new MethodResult();
                // The address list lives on the load owner; a failed read or an empty list gives
                // an empty server list.
                var addresses = GetPropertyValueList<string>(LoadOwner,
                    typeof(DHCPRelayIPAddress).Name, ref result);
                if (result.Success && addresses.Any())
                {
                    foreach (var addr in addresses)
                    {
                        // Empty entries are skipped, so stored entries ["a", "", "b"] produce two
                        // servers.
                        if (addr.Length > 0)
                        {
                            dhcpServers.Add(new DHCPRelayServer(addr));
                        }
                    }
                }
                return dhcpServers;
            }
            set
            {
                MethodResult result = new MethodResult();
                // Writes the whole list at once, in the order of the given servers.
                var addr = value.Select(v => v.IpAddress).ToList();
                SetPropertyValueList(LoadOwner, typeof(DHCPRelayIPAddress).Name,
                    addr, ref result);
            }
        }

        public Dictionary<IVrfEnabledInterface, ReforwardPolicy> ReforwardPolicies
        {
            get
            {
                var result = MethodResult.OK;

                var dic = new Dictionary<IVrfEnabledInterface, ReforwardPolicy>();
                // Produces one entry per router VLAN whose policy can be read; interfaces whose
                // read fails are left out of the dictionary.
                foreach (IVrfEnabledInterface itf in SelectedRouter.VlanList)
                {
                    // A fresh result for each interface keeps one failed read from marking the
                    // following ones as failed.
                    result = new MethodResult();
                    var rfp = GetPropertyValue<string>(itf, typeof(ReforwardPolicyProperty).Name, ref result);
                    if (!result.Success)
                    {
                        continue; // just skip this itf
                    }
                    // Parsing ignores case, so "REPLACE" becomes Replace; a string matching no
                    // member makes Enum.Parse throw.
                    var policy = (ReforwardPolicy)Enum.Parse(typeof(ReforwardPolicy), rfp, true);
                    dic.Add(itf, policy);
                }

                return dic;
            }
            set
            {
                MethodResult result = new MethodResult();
                // Only interfaces present in the dictionary are written, and each policy is stored
                // as its enum name, for example "Keep".
                foreach (var pair in value)
                {
                    SetPropertyValue(pair.Key, typeof(ReforwardPolicyProperty).Name, pair.Value.ToString(), ref result);
                }
            }
        }

        /// <summary>
        /// Reads one address string from the given element and appends a server for it; unlike the
        /// DHCPServers getter it neither filters empty values nor looks at the read result.
        /// </summary>
        public static void AddToList(List<DHCPRelayServer> dhcpServers, IProtocolDependentElement pde)
        {
            MethodResult result = new MethodResult();
            var value = pde.GetPropertyValue<string>(typeof(DHCPRelayIPAddress).Name, ref result);
            dhcpServers.Add(new DHCPRelayServer(value));
        }

        /// <summary>
        /// Properties are created only when exactly one element is passed. A load owner gets the
        /// address list and the relay-information flag, a VRF-enabled interface gets the reforward
        /// policy, and an element that is both gets all three.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();
            if (elementList.Count != 1) return properties;

            IElementNc element = elementList[0];
            if (element is ILoadableElementNC)
            {
                properties.Add(new GenericNCSequentialListProperty<string>(null,
                    new DHCPRelayIPAddress()));
                properties.Add(new GenericNCProperty<bool>(null, new RelayInformationOptionProperty(), false));
            }
            if (element is IVrfEnabledInterface)
            {
                properties.Add(new GenericNCProperty<string>(null, new ReforwardPolicyProperty(), false));
            }

            return properties;
        }

        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            // Allows at most one DHCP relay per virtual router; any other element imposes no
            // limit.
            if (element is IVirtualRouter)
            {
                return 1;
            }
            return Int32.MaxValue;
        }

        /// <summary>
        /// Both add and remove only delegate to the dependent-element bookkeeping and never set
        /// result.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            AddProtocolDependentElement(element, false);
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            DeleteProtocolDependentElement(element);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // Reports only the two load-owner properties; the reforward policy is not part of this
            // list.
            List<string> propertyList = new List<string> { typeof(DHCPRelayIPAddress).Name, typeof(RelayInformationOptionProperty).Name };
            return propertyList;
        }

        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            // Unknown names yield default(T); T has to be convertible from the stored type, for
            // example bool for the relay-information option.
            T result = default(T);

            if (propertyName == typeof(RelayInformationOptionProperty).Name)
                result = (T)Convert.ChangeType(DEFAULT_RELAYINFORMATIONOPTION, typeof(T));
            else if (propertyName == typeof(DHCPRelayIPAddress).Name)
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_IPV4, typeof(T));

            return result;
        }

        public override bool CanBeAutoRemoved(IElementNc networkElement, ref MethodResult result)
        {
            // Auto-removal is always refused, recording an error saying enabled protocols must be
            // removed first.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, networkElement, this));
            return false;
        }

        protected internal override void DisableProtocol()
        {
            // For each dependent element, disables this protocol on every network element it wraps
            // before detaching it; licenses are released only after all elements are processed.
            foreach (IProtocolDependentElement pde in DependentElements)
            {
                foreach (IElementNc element in pde.NetworkElements)
                {
                    element.DisableProtocol(this);
                }
                pde.RemoveProtocol(this);
            }
            DisableLicenses();
        }

        /// <summary>
        /// Load and modify give a plain scenario at the element's address; the actual configuration
        /// work happens in the unload and dependent-element modification paths.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario(element.Address, true);
        }

        protected internal override Scenario GetUnloadNCElementScenarios
            (ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            // This plain scenario is kept when the element is not DHCP-relay capable or the
            // measured model has no protocol with this protocol's address.
            var scenario = new Scenario(element.Address, true);

            var dhcpElem = element as IDHCPRelayEnabledElement;
            if (dhcpElem != null)
            {
                // The measured counterpart is found by address equality, not by type or name.
                var dhcp = measuredModel.ProtocolList.FirstOrDefault(p => p.Address.Equals(Address)) as IDHCPRelay;
                if (dhcp != null)
                {
                    //remove data from ncdb
                    var helper = new DHCPRelayLoadHelper(dhcpElem, SelectedRouter.VRFId);
                    helper.Protocol = this;
                    helper.MeasuredProtocol = dhcp;
                    helper.DoUnloadPreparations();

                    scenario = dhcpElem.GenerateUnloadScenario(helper);
                }
            }
            return scenario;
        }

        public override Scenario GetModifyNCElementScenarios
            (ILoadableElementNC element,
            ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address, true);
        }

        public override Scenario GetPDEModificationScenarios
            (ILoadableElementNC element,
            ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload,
            ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address, true);

            var dhcpElem = element as IDHCPRelayEnabledElement;
            if (dhcpElem != null)
            {
                // Here a missing measured protocol does not stop the work: dhcp may be null and is
                // still passed to the helper.
                var dhcp = measuredModel.ProtocolList.FirstOrDefault(p => p.Address.Equals(Address)) as IDHCPRelay;
                // The helper carries the sets of dependent elements to load, unload and modify;
                // its preparation runs before the element generates the scenario from the same
                // helper.
                var helper = new DHCPRelayLoadHelper(dhcpElem, SelectedRouter.VRFId);
                helper.Protocol = this;
                helper.MeasuredProtocol = dhcp;
                helper.PdesToLoad = pdesToLoad;
                helper.PdesToUnload = pdesToUnload;
                helper.PdesToModify = pdesToModify;

                //store LIC, IFOP, data into ncdb
                helper.DoPreparations();

                // create scenario
                scenario = dhcpElem.GenerateScenario(helper);
            }
            return scenario;
        }

    }
}
