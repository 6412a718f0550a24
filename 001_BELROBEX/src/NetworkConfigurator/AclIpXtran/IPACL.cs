/*
 * Manages an IP access-control-list protocol bound to one service: the service, its eligible ports
 * and the devices that own those ports are held as dependent elements. Each port carries two
 * properties, an enable flag and a list of rules stored as JSON strings, and rule IDs are reserved
 * on the owning device. SetPortConfiguration writes those properties and reserves IDs, Deserialize
 * reserves them again after loading, and Unserialize releases them. CombinedRules groups the rules
 * of enabled ports per device, and the scenario methods use it or per-port rule lists to build
 * device load, unload and modify steps against the measured model. Domain events keep another
 * protocol from enabling ACL on the same port, flag services that must be recreated, and block LAG
 * creation over enabled ports.
 */
using Newtonsoft.Json;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.AclIpXtran
{
    /// <summary>
    /// Encapuslates the implementation of the IP ACL protocol services 
    /// </summary>
    public class IPACL : NCProtocol, IDomainEventHandler<BELROBEX.DomainEvents.AclCrossCheck>, IDomainEventHandler<INeedToRecreateServiceDomainEvent>, IDomainEventHandler<IIsLagAffectingExistingProtocols>
    {
        /// <summary>
        /// Gets the name for the type of the protocol.
        /// </summary>
        /// <value>
        /// The name of the type of the protocol.
        /// </value>
        public static string ProtocolTypeName
        {
            get
            {
                // Taken from the class's own type name, so renaming the class changes the type
                // name handed to the base constructor.
                return typeof(IPACL).Name;
            }
        }

        public IPACL(INetworkElementContainer owner, IService service, ref MethodResult result)
              : base(owner, service.ServiceName, ProtocolTypeName, ref result, true)
        {
            // Attaches the service and its eligible ports as dependent elements, each port
            // starting with ACL disabled.
            this.InitializeService(service);
        }

        /// <summary>
        /// real time constructor
        /// </summary>
        public IPACL(INetworkElementContainer owner, int databaseId)
            : base(owner, databaseId)
        {
            this.ConfiguringState = Protocol.ConfiguringState.Done;//this element will be loaded only if its state is configured
        }

        /// <summary>
        /// frame constructor
        /// </summary>
        public IPACL(INetworkElementContainer owner, string name, Guid guid)
            : base(owner, name, ProtocolTypeName, guid)
        {
        }

        /// <summary>
        /// Returns the first dependent element with a service address, or null when none is
        /// attached yet.
        /// </summary>
        public IService Service
        {
            get
            {
                IService ret = null;
                var services = GetDependentNetworkElements<IService>(AddressType.ServiceAddress);
                if (services.Count > 0)
                {
                    ret = services[0];
                }

                return ret;
            }

            // Only adds the value when no service is attached, so a second assignment is silently
            // ignored and the first service stays.
            private set
            {
                if (GetDependentNetworkElements<IService>(AddressType.ServiceAddress).Count == 0)
                {
                    AddProtocolDependentElement(value);
                }
            }
        }

        /// <summary>
        /// Read from the dependent elements on every access, so callers always see ports added or
        /// removed since the last read.
        /// </summary>
        public List<INCPort> PortList
        {
            get
            {
                return GetDependentNetworkElements<INCPort>(AddressType.PortAddress);
            }
        }

        /// <summary>
        /// Reads the port's IPAclRule list property and turns each stored JSON string into an
        /// IpAclRule, keeping the stored order. Callers must check result for read failures.
        /// </summary>
        private List<IpAclRule> GetAclRules(INCPort port, ref MethodResult result)
        {
            List<IpAclRule> ret = new List<IpAclRule>();

            var xmlSettings = GetPropertyValueList<string>(port, "IPAclRule", ref result);

            foreach (var x in xmlSettings)
            {
                // A string that is not valid JSON makes JsonConvert throw, and nothing here
                // catches it.
                ret.Add(JsonConvert.DeserializeObject<IpAclRule>(x));
            }

            return ret;
        }

        /// <summary>
        /// Keeps only the ports whose enable flag is true, in PortList order.
        /// </summary>
        public List<INCPort> GetEnabledPorts()
        {
            List<INCPort> ret = new List<INCPort>();

            foreach (var p in PortList)
            {
                if (GetPortEnabled(p))
                {
                    ret.Add(p);
                }
            }

            return ret;
        }


        public bool GetPortEnabled(INCPort port)
        {
            // This local result is never inspected, so the caller only gets the boolean. An unset
            // flag falls back to PortIpAclEnabledProperty's default of false.
            var result = MethodResult.OK;

            return this.GetPropertyValue<bool>(port, typeof(PortIpAclEnabledProperty).Name, ref result);
        }

        /// <summary>
        /// Enabling first raises AclCrossCheck. If another IPACL registered for the same service
        /// already has this port enabled, an aclCannotUseDifferentAclsOnOneAc error is added and
        /// the flag is left unchanged. Disabling skips the check.
        /// </summary>
        private void SetPortEnabled(INCPort port, bool newValue, ref MethodResult result)
        {
            if (newValue)
            {
                var domainEvent = new AclCrossCheck(port, this.Service);
                BELROBEX.Common.DomainEvents.Raise(domainEvent);
                // Example: protocol A has port P enabled on service S, and protocol B tries to
                // enable P. A's Handle sets EnabledAclProtocol to A, which differs from B, so B
                // gets the error.
                if (domainEvent.EnabledAclProtocol != null && domainEvent.EnabledAclProtocol != this)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.aclCannotUseDifferentAclsOnOneAc, port, domainEvent.EnabledAclProtocol.Address));
                }
            }
            // Checks the accumulated result, so an error already in result before the call also
            // stops the write.
            if (result.Success)
            {
                this.SetPropertyValue<bool>(port, typeof(PortIpAclEnabledProperty).Name, newValue, ref result);
            }
        }

        /// <summary>
        /// Builds a per-port view for this protocol: whether ACL is enabled, whether it could be
        /// enabled without clashing with another IPACL, and the stored rules. A cross-check event
        /// is raised for every port on each read.
        /// </summary>
        public List<IpAclPort> Configuration
        {
            get
            {
                List<IpAclPort> configuration = new List<IpAclPort>();

                foreach (INCPort port in GetDependentNetworkElements<INCPort>(AddressType.PortAddress))
                {
                    // A fresh result per port means one port's read failure cannot drop the
                    // others.
                    var result = MethodResult.OK;
                    var isEnabled = this.GetPortEnabled(port);
                    var domainEvent = new AclCrossCheck(port, this.Service);
                    BELROBEX.Common.DomainEvents.Raise(domainEvent);
                    // canEnabled is true when no protocol claimed the port or when this protocol
                    // itself claimed it.
                    var canEnabled = domainEvent.EnabledAclProtocol == null || domainEvent.EnabledAclProtocol == this;
                    var portConfiguration = new IpAclPort(port, canEnabled, isEnabled, null);
                    var rules = this.GetAclRules(port, ref result);
                    // Ports whose rules fail to load are left out of the list instead of failing
                    // the whole property.
                    if (result.Success)
                    {
                        configuration.Add(new IpAclPort(port, canEnabled, isEnabled, rules));
                    }
                }

                return configuration;
            }
        }

        /// <summary>
        /// Applies a per-port configuration. For each ACL-capable port it sets the enable flag,
        /// gives every rule an ID and stores the rules as JSON. Equal rules on one device share an
        /// ID. Afterwards it releases IDs that no enabled port on a device uses any more.
        /// </summary>
        internal void SetPortConfiguration(List<IpAclPort> configuration, ref MethodResult result)
        {
            var currentCombinedRules = this.CombinedRules;
            // Copies the rule keys into new lists so the later additions to currentCombinedRules
            // at 197 and 208 do not change this record of previously used rules.
            var previousRulesToProperty = currentCombinedRules.ToDictionary(r => r.Key, r => new List<IpAclRule>(r.Value.Keys));
            foreach (IpAclPort cfg in configuration)
            {
                // An enabled port without rules adds an error and returns at once, so later
                // entries in the list are not applied.
                if (cfg.EnableIpAcl && !(cfg.Rules.Any()))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.ipAclNoRulesDefinedForPort, cfg.PortAddress));
                    return;
                }

                var port = this.Owner.FindElement<INCPort>(cfg.PortAddress);

                // Entries for unknown ports, ports not attached to this protocol, or devices that
                // cannot hold IP ACLs are skipped without an error.
                if (port != null && this.IsDependentElement(port) && port.LoadOwner is IIpAclEnabledElement)
                {
                    var currentRulesForPort = new List<string>();

                    // result is shared across the loop, so once it holds an error no later port is
                    // enabled or written.
                    this.SetPortEnabled(port, cfg.EnableIpAcl, ref result);
                    if (result.Success)
                    {
                        Dictionary<IpAclRule, List<INCPort>> combination;
                        // Devices that had no entry in the snapshot get an empty combination, so
                        // rules from their first port can be shared by later ports on the same
                        // device.
                        if (!currentCombinedRules.TryGetValue(port.LoadOwner, out combination))
                        {
                            combination = new Dictionary<IpAclRule, List<INCPort>>();
                            currentCombinedRules.Add(port.LoadOwner, combination);
                        }
                        // Maps rules already present on this device to their IDs, matched by
                        // IpAclRule equality. Example: ports 1 and 2 on device D both carry rule
                        // R. Port 1 reserves ID 5 and adds R to the combination, so port 2 finds R
                        // and reuses 5.
                        Dictionary<IpAclRule, int> ruleDictionary = combination.ToDictionary(r => r.Key, r => r.Key.ID);
                        foreach (var rule in cfg.Rules)
                        {
                            int id;
                            if (!ruleDictionary.TryGetValue(rule, out id))
                            {
                                // A rule not yet seen on the device gets a newly reserved ID from
                                // the device. Adding it to combination lets later ports on the
                                // same device find it.
                                id = (port.LoadOwner as IIpAclEnabledElement).ReserveLowestIPAclRuleId(ref result);
                                rule.ID = id;
                                ruleDictionary.Add(rule, id);
                                combination.Add(rule, new List<INCPort>());
                            }
                            else
                            {
                                rule.ID = id;
                            }

                            // The rule is serialized after its ID is set, so the stored JSON
                            // carries the ID.
                            currentRulesForPort.Add(JsonConvert.SerializeObject(rule));
                        }

                        // Replaces the port's whole rule list. The nested IPAclRule type name
                        // matches the "IPAclRule" key that GetAclRules reads. Rules are stored
                        // even when the port is disabled.
                        this.SetPropertyValueList<string>(port, typeof(IPAclRule).Name, currentRulesForPort, ref result);
                    }
                }
            }

            // Recomputed after all writes. It only reflects ports that are now enabled.
            var newCombinedRules = this.CombinedRules;
            foreach (var rule in previousRulesToProperty)
            {
                var element = rule.Key as IIpAclEnabledElement;
                var ruleIds = rule.Value.Select(r => r.ID);
                Dictionary<IpAclRule, List<INCPort>> newCombination;
                if (newCombinedRules.TryGetValue(rule.Key, out newCombination))
                {
                    //this means we already had this rule assigned to some elements so we need to prevent
                    //the deletion of those rules
                    ruleIds = ruleIds.Except(newCombination.Select(r => r.Key.ID)).ToList();
                }
                // Example: device D used IDs 3 and 5 before, and after the update only rules with
                // ID 5 remain on enabled ports, so only 3 is released. A device with no entry in
                // the new map releases all of its former IDs.
                foreach (int id in ruleIds)
                {
                    element.UnReserveIPAclRuleId(id, ref result);
                }
            }
        }

        /// <summary>
        /// Determines whether configuration is valid (at least one port must have rules)
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>
        /// <c>true</c> if [is valid configuration] [the specified result]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValidConfiguration(ref MethodResult result)
        {
            // Rebuilds Configuration, raising a cross-check per port. The configuration is valid
            // as soon as any listed port has at least one rule, enabled or not.
            if (!Configuration.Any(c => c.Rules.Any()))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.ipAclIllegalConfigurationNoRulesAreCreated));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Initializes from service.
        /// </summary>
        /// <param name="service">The service.</param>
        private void InitializeService(IService service)
        {
            // Only runs while no service is attached, so ports are taken from the first service
            // only.
            if (GetDependentNetworkElements<IService>(AddressType.ServiceAddress).Count == 0)
            {
                this.Service = service;
                if (!this.Service.IsParentService)
                {
                    foreach (var port in service.InsertedPorts)
                    {
                        this.AddPort(port);
                    }
                }
                else
                {
                    // For a parent service, switch ports are left out and only the remaining
                    // inserted ports are considered.
                    foreach (var port in service.InsertedPorts.Where(p => p.IsSwitchPort == false))
                    {
                        this.AddPort(port);
                    }
                }
            }
        }

        /// <summary>
        /// Ports that fail CanBeUsedForIpAcl are ignored. For accepted ports, the owning device is
        /// attached first (once, even when several of its ports are added), then the port.
        /// </summary>
        private void AddPort(INCPort port)
        {
            if (port.CanBeUsedForIpAcl() == true)
            {
                if (this.IsDependentElement(port.LoadOwner) == false)
                {
                    this.AddProtocolDependentElement(port.LoadOwner);
                }

                this.AddProtocolDependentElement(port);

                var result = MethodResult.OK;
                this.SetPortEnabled(port, false, ref result); //set IPACL enabled = false, customer have to enable it
            }
        }

        /// <summary>
        /// After the base load succeeds, the rule IDs of the loaded rules are reserved again on
        /// their devices so the devices' ID bookkeeping matches the stored rules.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            result.ExecuteIfSucces(() => ReserveRuleIDs());
        }

        /// <summary>
        /// Walks CombinedRules, so only rules on enabled ports are reserved, once per distinct rule
        /// per device. Failures are logged and do not stop the loop.
        /// </summary>
        private void ReserveRuleIDs()
        {
            MethodResult result = MethodResult.OK;
            foreach (var element in this.CombinedRules)
            {
                IIpAclEnabledElement el = element.Key as IIpAclEnabledElement;
                if (el != null)
                {
                    foreach (var rule in element.Value)
                    {
                        el.ReserveIPAclRuleId(rule.Key.ID, ref result);
                        if (!result.Success)
                        {
                            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Reserving id for rule {0}: {1}", rule.Key.ID, result.ToString());
                            // Reset after logging so the next check reflects only the next rule.
                            result = MethodResult.OK;
                        }
                    }
                }
            }
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            base.Unserialize(database, transactionId, ref result);
            // Runs only if the base unserialization succeeded. It releases, once per device, the
            // IDs of the rules stored on the enabled ports in Configuration.
            result.ExecuteIfSucces(() => UnreserveRuleIDs());
        }

        /// <summary>
        /// Releases rule IDs for enabled ports listed in Configuration. The per-device HashSet
        /// makes sure an ID shared by several ports is released only once.
        /// </summary>
        private void UnreserveRuleIDs()
        {
            MethodResult result = MethodResult.OK;
            var releasedIds = new Dictionary<IIpAclEnabledElement, HashSet<int>>();
            foreach (var ipAclPort in this.Configuration.Where(p => p.EnableIpAcl))
            {
                var element = this.Owner.FindElement<INCPort>(ipAclPort.PortAddress).LoadOwner;
                IIpAclEnabledElement el = element as IIpAclEnabledElement;
                if (el != null)
                {
                    HashSet<int> ids;
                    if (!releasedIds.TryGetValue(el, out ids))
                    {
                        ids = new HashSet<int>();
                        releasedIds.Add(el, ids);
                    }
                    foreach (var rule in ipAclPort.Rules)
                    {
                        // HashSet.Add returns false for an ID already released on this device.
                        // Example: ports 1 and 2 on device D both hold ID 5, so only port 1's pass
                        // releases it.
                        if (!ids.Add(rule.ID))
                        {
                            continue;
                        }
                        el.UnReserveIPAclRuleId(rule.ID, ref result);
                        if (!result.Success)
                        {
                            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Unreserving id for rule {0}: {1}", rule.ID, result.ToString());
                            result = MethodResult.OK;
                        }
                    }
                }
            }
        }

        protected override IElementNc GetElementForProtocolName()
        {
            // The protocol name is taken from the service.
            return this.Service;
        }

        /// <summary>
        /// Property type for the per-port rule list. Its type name is used as the property key when
        /// reading and writing rules.
        /// </summary>
        public class IPAclRule : NCPropertyImplementation<string> { }

        public class PortIpAclEnabledProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                // New ports start with ACL disabled until a configuration enables them.
                return false;
            }
        }

        /// <summary>
        /// Only a single port element gets properties: the enable flag and a sequential list of
        /// JSON rule strings. Services, devices and element groups get none.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            List<IProperty> properties = new List<IProperty>();
            if (elementList.Count == 1 && elementList[0].AddressType == AddressType.PortAddress)
            {
                properties.Add(new GenericNCProperty<bool>(null, new PortIpAclEnabledProperty(), false));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new IPAclRule()));
            }
            return properties;
        }

        //there is no physical element as the service is the parent of this protocol
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            // Nothing is sent for the element itself. Rule loading is built in
            // GetPDEModificationScenarios.
            var ret = new Scenario(element.Address);
            return ret;
        }

        /// <summary>
        /// Serialized by data contract. Permit is 0 and Deny follows as 1.
        /// </summary>
        [DataContract]
        public enum Filter
        {
            [EnumMember]Permit = 0,
            [EnumMember]Deny,            
        }

        /// <summary>
        /// For each involved device, maps each distinct rule on its enabled ports to the ports that
        /// carry it. Example: ports 1 and 2 on device D are enabled and both store rule R with ID
        /// 5, giving { D: { R: [1, 2] } }. Rebuilt on every access.
        /// </summary>
        public Dictionary<IElementNc, Dictionary<IpAclRule, List<INCPort>>> CombinedRules
        {
            get
            {
                var vlanDictionary = new Dictionary<IElementNc, int>();
                var combinedList = new Dictionary<IElementNc, Dictionary<IpAclRule, List<INCPort>>>();

                foreach (var loadOwner in this.GetAllInvolvedLoadOwners())
                {
                    // Every involved device gets an entry up front, even with no enabled ports, so
                    // callers can index the result by device.
                    combinedList.Add(loadOwner, new Dictionary<IpAclRule, List<INCPort>>());
                }

                foreach (var port in this.PortList)
                {
                    int? vlanId = null;
                    // Disabled ports add no rules, so their device keeps an empty entry.
                    if (this.GetPortEnabled(port) == true)
                    {
                        var loadOwner = port.LoadOwner;
                        if (this.Service.IsVlanBased)
                        {
                            int tmpVlanId;
                            // The VLAN ID is looked up once per device and cached for the
                            // remaining ports of this call.
                            if (!vlanDictionary.TryGetValue(loadOwner, out tmpVlanId))
                            {
                                vlanDictionary[loadOwner] = this.Service.GetVlanIdForElement(loadOwner);
                            }
                            vlanId = vlanDictionary[loadOwner];
                        }
                        foreach (var oldRule in this.GetRulesForPort(port, vlanId))
                        {
                            // Rebuilt from the helper's fields, ID included, so equal rules from
                            // different ports of one device collapse into one key.
                            var r = new IpAclRule(oldRule.SourceAddress, oldRule.DestinationAddress, oldRule.Filter, oldRule.Priority) { ID = oldRule.ID };
                            if (!combinedList[loadOwner].ContainsKey(r))
                            {
                                // The first port carrying a rule creates its list. Later ports
                                // with an equal rule are appended to the same list.
                                combinedList[loadOwner].Add(r, new List<INCPort>());
                            }
                            combinedList[loadOwner][r].Add(port);
                        }
                    }
                }

                return combinedList;
            }
        }

        /// <summary>
        /// Collects the rules of all enabled ports on one device into a helper with this service.
        /// Each rule is tagged with the device's VLAN ID when the service is a VLAN-based
        /// VlanService.
        /// </summary>
        private CreateIpAclHelper GetCreateHelper(IIpAclEnabledElement element)
        {
            var creationHelper = new CreateIpAclHelper();
            creationHelper.Service = this.Service;

            var ipAclSettings = new List<IpAclRuleHelper>();

            int? vlanId = null;

            {
                VlanService vlanService = this.Service as VlanService;
                if (vlanService != null && vlanService.IsVlanBased)
                {
                    vlanId = vlanService.GetVlanIdForElement(element);
                }
            }

            foreach (var port in this.PortList)
            {
                if (port.LoadOwner == element && this.GetPortEnabled(port))
                {
                    // Rules are appended per port without merging, unlike CombinedRules, so an
                    // equal rule on two ports appears twice.
                    ipAclSettings.AddRange(this.GetRulesForPort(port, vlanId));
                }
            }

            creationHelper.Rules = ipAclSettings;

            return creationHelper;
        }

        /// <summary>
        /// Converts a port's stored rules into helpers carrying the port, the VLAN ID, addresses,
        /// priority, filter and ID. A read failure is not reported to the caller.
        /// </summary>
        private List<IpAclRuleHelper> GetRulesForPort(INCPort port, int? vlanId)
        {
            var result = MethodResult.OK;
            var rules = new List<IpAclRuleHelper>();
            var portRules = this.GetAclRules(port, ref result);

            foreach (var rule in portRules)
            {
                rules.Add(new IpAclRuleHelper
                {
                    DestinationAddress = rule.DestinationNetworkAddress,
                    SourceAddress = rule.SourceNetworkAddress,
                    Port = port,
                    VlanId = vlanId,
                    Priority = rule.Priority,
                    Filter = rule.Filter,
                    ID = rule.ID
                });
            }
            return rules;
        }

        /// <summary>
        /// Builds the unload steps for an ACL-capable device. A device without port-bitmap support
        /// gets its full per-port rule list. A bitmap device gets its combined rules and is
        /// expected to implement IIpAclEnabledElementWithPortBitmapSupport. Other elements get an
        /// empty scenario.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var ret = new Scenario(element.Address);
            var ipAclEnabledElement = element as IIpAclEnabledElement;
            if (ipAclEnabledElement != null)
            {
                if (!ipAclEnabledElement.SupportPortBitmap)
                {
                    var unloadHelper = this.GetCreateHelper(ipAclEnabledElement);
                    ret.Combine(ipAclEnabledElement.UnloadIpAcl(unloadHelper));
                }
                else
                {
                    ret.Combine((ipAclEnabledElement as IIpAclEnabledElementWithPortBitmapSupport).UnLoadIpACLWithPortBitmap(this.CombinedRules[ipAclEnabledElement]));
                }
            }

            return ret;
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            Scenario ret = new Scenario(element.Address);
            // there nit need to do anything for modification of the service properties (VlanBased)
            return ret;
        }

        /// <summary>
        /// Dispatches by device capability. Elements that cannot hold IP ACLs get an empty
        /// scenario.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var ipAclEnabledElement = element as IIpAclEnabledElement;
            if (ipAclEnabledElement != null)
            {
                if (!ipAclEnabledElement.SupportPortBitmap)
                {
                    return this.GetLoadScenariosForElementWithoutPortBitmap(element, pdesToLoad, pdesToUnload, pdesToModify, measuredModel, ipAclEnabledElement);
                }
                else
                {
                    return this.GetLoadScenariosForElementWithPortBitmap(element, pdesToLoad, pdesToUnload, pdesToModify, measuredModel, ipAclEnabledElement as IIpAclEnabledElementWithPortBitmapSupport);
                }
            }
            else
            {
                return new Scenario(element.Address);
            }
        }

        /// <summary>
        /// Compares this protocol's combined rules for the device with those of the measured
        /// protocol that has the same Guid. Whole rules are unloaded or loaded as needed, and a
        /// rule present in both is modified when its port set changed.
        /// </summary>
        private Scenario GetLoadScenariosForElementWithPortBitmap(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel, IIpAclEnabledElementWithPortBitmapSupport ipAclEnabledElement)
        {
            Scenario ret = new Scenario(element.Address);
            var measuredElement = measuredModel.FindElement<IIpAclEnabledElement>(element.Address);
            Dictionary<IpAclRule, List<INCPort>> newCombination = this.CombinedRules[ipAclEnabledElement];

            IPACL measuredIPAcl = measuredModel.ProtocolList.FirstOrDefault(p => p.Guid.Equals(this.Guid)) as IPACL;
            // With no measured device, no measured protocol, or no measured rules on the device,
            // the whole expected combination is loaded in one step.
            if (measuredElement == null || measuredIPAcl == null || !measuredIPAcl.CombinedRules[measuredElement].Any())
            {
                ret.Combine(ipAclEnabledElement.LoadIpACLWithPortBitmap(newCombination));
                return ret;
            }

            var measuredCombination = measuredIPAcl.CombinedRules[measuredElement];
            var deleteRules = measuredCombination.Except(newCombination);
            if (deleteRules.Any())
            {
                ret.Combine(ipAclEnabledElement.UnLoadIpACLWithPortBitmap(deleteRules));
            }

            var addRules = newCombination.Except(measuredCombination);
            if (addRules.Any())
            {
                ret.Combine(ipAclEnabledElement.LoadIpACLWithPortBitmap(addRules));
            }

            // Ports are matched by Address rather than by object, since the two lists come from
            // the expected and the measured protocol. Example: rule R measured on ports {1, 2} and
            // expected on {2, 3} gives port 3 to load and port 1 to unload, so R is modified.
            var modifyingRules = newCombination.Intersect(measuredCombination).Keys();
            foreach (var rule in modifyingRules)
            {
                var normalPorts = newCombination[rule];
                var normalAddresses = normalPorts.Select(p => p.Address).ToList();
                var withPortBitmapPorts = measuredCombination[rule];
                var withPortBitmapAddresses = withPortBitmapPorts.Select(p => p.Address).ToList();
                var portsToLoad = normalPorts.Where(r => !withPortBitmapAddresses.Contains(r.Address));
                var portsToUnLoad = withPortBitmapPorts.Where(r => !normalAddresses.Contains(r.Address));

                if ((portsToLoad.Any() || portsToUnLoad.Any()))
                {
                    // The modify step receives the full expected port list, not just the ports
                    // that changed.
                    ret.Combine(ipAclEnabledElement.ModifyIpACLWithPortBitmap(rule, normalPorts));
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds one modify request for a device without port-bitmap support. Rules are collected
        /// from ports being added, removed and modified, and the rules of untouched enabled ports
        /// on the device are passed along as unchanged.
        /// </summary>
        private Scenario GetLoadScenariosForElementWithoutPortBitmap(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel, IIpAclEnabledElement ipAclEnabledElement)
        {
            Scenario ret = new Scenario(element.Address);
            var measuredElement = measuredModel.FindElement<IIpAclEnabledElement>(element.Address);
            if (ipAclEnabledElement != null)
            {
                int? vlanId = null;

                {
                    VlanService vlanService = this.Service as VlanService;
                    if (vlanService != null && vlanService.IsVlanBased)
                    {
                        vlanId = vlanService.GetVlanIdForElement(ipAclEnabledElement);
                    }
                }

                var ipAclSettingList = new ModifyIpAclHelper();
                ipAclSettingList.Service = this.Service;
                var rulesToAdd = new List<IpAclRuleHelper>();
                var rulesToRemove = new List<IpAclRuleHelper>();
                var rulesToModify = new List<IpAclRuleHelper>();
                var unchangedRules = new List<IpAclRuleHelper>();

                // Newly attached ports on this device add their rules only when ACL is enabled on
                // them.
                foreach (IProtocolDependentElement pde in pdesToLoad)
                {
                    INCPort port = pde.NcElement as INCPort;
                    if (port != null && port.LoadOwner == ipAclEnabledElement && this.GetPortEnabled(port))
                    {
                        rulesToAdd.AddRange(this.GetRulesForPort(port, vlanId));
                    }
                }

                // Removed ports are read through the measured protocol that owns them, and only
                // when that protocol had ACL enabled on the port.
                foreach (IProtocolDependentElement pde in pdesToUnload)
                {
                    INCPort port = pde.NcElement as INCPort;
                    IPACL protocol = pde.OwnerProtocol as IPACL;
                    if (port != null && port.LoadOwner == measuredElement && protocol != null && protocol.GetPortEnabled(port))
                    {
                        rulesToRemove.AddRange(protocol.GetRulesForPort(port, vlanId));
                    }
                }

                foreach (PDEModificationInfo pdeMod in pdesToModify)
                {
                    INCPort expectedPort = pdeMod.ExpectedPDE.NcElement as INCPort;
                    INCPort measuredPort = pdeMod.MeasuredPDE.NcElement as INCPort;
                    IPACL measuredProtocol = pdeMod.MeasuredPDE.OwnerProtocol as IPACL;

                    if (expectedPort != null && expectedPort.LoadOwner == ipAclEnabledElement && measuredPort != null && measuredProtocol != null)
                    {
                        var expectedRules = this.GetRulesForPort(expectedPort, vlanId);
                        var measuredRules = measuredProtocol.GetRulesForPort(expectedPort, vlanId);
                        bool expectedEnabled = this.GetPortEnabled(expectedPort);
                        bool measuredEnabled = measuredProtocol.GetPortEnabled(measuredPort);

                        // Compares the port's enable flag in the expected and the measured
                        // protocol. When both flags are false, nothing is added or removed.
                        if (measuredEnabled && !expectedEnabled)
                        {
                            //port got disabled: unload the measured rules
                            rulesToRemove.AddRange(measuredRules);
                        }
                        else if (expectedEnabled && !measuredEnabled)
                        {
                            //port got enabled: load the expected rules
                            rulesToAdd.AddRange(expectedRules);
                        }
                        else if (expectedEnabled && measuredEnabled)
                        {
                            //update: unload measured rule, load expected rule
                            rulesToAdd.AddRange(expectedRules.Except(measuredRules));
                            // When the port is enabled on both sides, only the rules that differ
                            // under IpAclRuleHelper equality are added or removed.
                            rulesToRemove.AddRange(measuredRules.Except(expectedRules));
                        }
                    }
                }

                // Every dependent port not being loaded or modified counts as unchanged when it
                // sits on this device and is enabled. Matching against pdesToModify uses
                // ExpectedPDE.
                foreach (var pde in this.GetDependentElements(AddressType.PortAddress))
                {
                    if (!pdesToModify.Any(p => p.ExpectedPDE == pde) && !pdesToLoad.Contains(pde))
                    {
                        INCPort port = pde.NcElement as INCPort;
                        if (port != null && port.LoadOwner == ipAclEnabledElement && this.GetPortEnabled(port))
                        {
                            unchangedRules.AddRange(this.GetRulesForPort(port, vlanId));
                        }
                    }
                }

                ipAclSettingList.RulesToAdd = rulesToAdd;
                ipAclSettingList.RulesToDelete = rulesToRemove;
                ipAclSettingList.RulesToModify = rulesToModify;
                ipAclSettingList.UnchangedRules = unchangedRules;

                // All lists go to the device in a single ModifyIpAcl call.
                ret.Combine(ipAclEnabledElement.ModifyIpAcl(ipAclSettingList));
            }
            return ret;
        }

        /// <summary>
        /// Ports, generic elements and links may carry any number of IPACL protocols. Any other
        /// element type, such as a service or device, allows only one.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            if (element.AddressType != AddressType.PortAddress &&
                element.AddressType != AddressType.GenericAddress && element.AddressType != AddressType.LinkAddress)
            {
                return 1;
            }
            else
            {
                return int.MaxValue;
            }
        }

        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            // Elements cannot be added by hand: the call always reports cannotAddElementToProtocol
            // and changes nothing.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            // Removes the element from the dependents without checking whether it is a port,
            // device or the service.
            DeleteProtocolDependentElement(element);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // No protocol-specific property names are reported.
            List<string> specPropertyNames = new List<string>();
            return specPropertyNames;
        }

        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            // Always refuses automatic removal and reports that enabled protocols must be removed
            // first.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
            return false;
        }

        protected internal override void EnableProtocol(ref MethodResult result)
        {
            base.EnableProtocol(ref result);
            // Only protocols outside the measured model register, so measured copies never answer
            // cross-checks or LAG and recreate events.
            if (!this.MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }
        }

        protected internal override void DisableProtocol()
        {
            base.DisableProtocol();
            if (!this.MeasuredModel)
            {
                // Unregisters under the same condition as EnableProtocol registers.
                BELROBEX.Common.DomainEvents.Unregister(this);
            }
        }

        public bool Handle(BELROBEX.DomainEvents.AclCrossCheck domainEvent)
        {
            // Claims the port only when it is one of this protocol's ports, belongs to the same
            // service, has ACL enabled and is not a switch port.
            if (this.PortList.Contains(domainEvent.Port) && this.Service == domainEvent.Service && this.GetPortEnabled(domainEvent.Port) && !domainEvent.Port.IsSwitchPort)
            {
                domainEvent.EnabledAclProtocol = this;
            }
            return true;
        }

        public bool Handle(INeedToRecreateServiceDomainEvent domainEvent)
        {
            // Asks for the service to be recreated only when a port-touching change hits an
            // enabled ACL port of this service. Returns true only in that case.
            if (domainEvent.Modification == ModificationType.TouchingPort && this.Service == domainEvent.Service && this.PortList.Contains(domainEvent.Port) && this.GetPortEnabled(domainEvent.Port))
            {
                domainEvent.RecreateNeeded = true;
                return true;
            }
            return false;
        }

        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            base.NotifyDependentElementChildAdded(dependentElement, addedChild);
            if (dependentElement.AddressType == AddressType.ServiceAddress && addedChild.AddressType == AddressType.PortAddress)
            {
                var portAdded = addedChild as INCPort;
                // A port newly inserted into the service goes through the same eligibility check
                // as at construction and starts disabled.
                AddPort(portAdded);
            }
        }

        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            base.NotifyDependentElementChildRemoved(dependentElement, removedChild);
            // After any child removal, the protocol deletes itself through the network
            // configurator once none of its ports has ACL enabled. The result of the deletion is
            // not checked.
            if (!this.HasEnabledPorts)
            {
                var nc = this.Owner as INetworkConfigurator;
                if (nc != null)
                {
                    var result = MethodResult.OK;
                    nc.DeleteProtocol(this, ref result);
                }
            }
        }

        public bool HasEnabledPorts
        {
            get
            {
                // False for an empty port list.
                return PortList.Any(p => this.GetPortEnabled(p));
            }
        }

        public bool Handle(IIsLagAffectingExistingProtocols domainEvent)
        {
            //this raises an error if setting a port as enabled will break something because of LAG
            var interSection = domainEvent.AddedPorts.ToAddressList().Intersect(this.GetEnabledPorts().ToAddressList()).ToList();
            // Example: a LAG is being created with ports 1 and 2 while port 2 has ACL enabled
            // here, so one error listing port 2's address is added. The method returns true either
            // way.
            if (interSection.Any())
            {
                var ports = interSection.ToCommaSeparatedString();
                domainEvent.RaisedErrors.Add(new NCMethodResult(NCErrorCode.lagCreationFailedCannotUsePortUsedInACLProtocol, ports, this));
            }

            return true;
        }
    }
}
