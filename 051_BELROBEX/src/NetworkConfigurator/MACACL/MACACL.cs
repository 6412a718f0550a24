#region Using directives

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

using System;
using System.Collections.Generic;
using System.Linq;

#endregion


//! @file "NetworkConfigurator/MACACL/MACACL.cs"
//! @brief Contains the MACACL Protocol Base Class and its implementation

namespace BELROBEX.NetworkConfigurator.MACACL
{
    /// <summary>
    /// Defines the MACACL Protocol Base Class.
    /// </summary>
    ///
    /// The MACACL contains the relationships between:
    /// - Nodes, Cards and Ports
    ///     This three domains main configuration is the ACL settings on ports.
    ///     The Node and Card domains are needed for performance and readability reasons
    /// - Virtual LAN domain:
    ///     This domain contains one element only, the virtual LAN service,
    ///     and the Nodes and Ports of this Virtual Lan that are involved in the MACACL.

    public class MACACL : NCProtocol, IMACACL,
        IDomainEventHandler<AclCrossCheck>,
        IDomainEventHandler<IHasConflictingQoSSettings>,
        IDomainEventHandler<INeedToRecreateServiceDomainEvent>,
        IDomainEventHandler<IIsLagAffectingExistingProtocols>
    {
        public const string DenyAllMacAddress = "00-00-00-00-00-00";

        /// <summary>
        /// Cache of used rule numbers per element address, filled on first request by
        /// GetUsedAclRuleNumbers from every enabled MACACL on that element and extended by
        /// GetFreeNumberAfterOffset; it is kept apart from the id reservations held on the load
        /// owners themselves.
        /// </summary>
        private Dictionary<Address, List<int>> ruleNumbers = new Dictionary<Address, List<int>>();
        /// <summary>
        /// Guards the lookup and seeding of ruleNumbers; callers receive the cached list itself, so
        /// their additions to it persist for later calls.
        /// </summary>
        private object ruleNumberLock = new object();
        /// <summary>
        /// Default for the per-port enable flag, so a port added to the protocol starts with ACL
        /// off until it is set otherwise.
        /// </summary>
        private const bool DEFAULT_ACL_ENABLED = false;
        /// <summary>
        /// Default returned for both MAC list properties by GetDefaultDDMibPropertyValue.
        /// </summary>
        private const string DEFAULT_MAC_ADDRESSES = "";

        /// <summary>
        /// Initializes a new instance of the MACACL class.
        /// </summary>
        public MACACL(INetworkElementContainer nc, string name, IMacAclService virtualLan, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result, true)
        {
            // With a null service the protocol is created without dependent elements and keeps the
            // configuring state the base constructor left; AddElementAndInitialize can be called
            // later with a service.
            if (virtualLan != null)
            {
                AddElementAndInitialize(virtualLan, ref result);
            }
        }

        /// <summary>
        /// Initializes a new instance of the MACACL class.
        /// </summary>
        public MACACL(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            // No service initialization runs on this path; the protocol is marked Done straight
            // away, and its stored rule numbers are reserved again later in Deserialize.
            ConfiguringState = Protocol.ConfiguringState.Done;
        }

        /// <summary>
        /// Initializes a new instance of the MACACL class.
        /// </summary>
        public MACACL(INetworkElementContainer nc, string name, Guid guid) : base(nc, name, ProtocolTypeName, guid)
        {
            // As with the database constructor, the protocol is marked Done without adding a
            // service or discovering ports.
            ConfiguringState = Protocol.ConfiguringState.Done;
        }

        /// <summary>
        /// Runs port and connection discovery for the current Service; exactly one service must
        /// already be dependent, because Service is null otherwise and InitializeService reads its
        /// members when result is successful.
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            InitializeService(Service, ref result);
        }

        /// <summary>
        /// Makes each suitable port of the service a dependent element, turns its enable flag off
        /// where another ACL protocol owns it or where it is a connecting port outside
        /// InsertedPorts, adds the port's node and card, and finally adds the service's
        /// connections. Ports that are already dependent are skipped, so a repeated call only picks
        /// up ports not seen before.
        /// </summary>
        private void InitializeService(IMacAclService service, ref MethodResult result)
        {
            if (result.Success)
            {
                // Read once before the loop; a port that belongs to a connection keeps its flag
                // only if it appears in this list.
                var insertedPorts = service.InsertedPorts;

                foreach (var involvedPort in service.AllInvolvedPorts)
                {
                    // 1: Parent element means Node for Switches
                    // 2: Filter Switches. Switches do not want the port
                    if (service.IsParentService && involvedPort.IsSwitchPort) continue;

                    var port = involvedPort as IMACACLPort;

                    // Not every port type is logical for the MacAcl, exclude them then
                    if (port == null || !port.CanAddToMacAcl || IsDependentElement(involvedPort)) continue;

                    // Added before the cross-check so the port has properties this protocol can
                    // set; at this point its flag holds the default false.
                    AddProtocolDependentElement(involvedPort);
                    // Each registered MACACL handles this event, and one that has the port as a
                    // dependent in the same service with ACL enabled sets itself as
                    // EnabledAclProtocol.
                    var macAclCheck = new AclCrossCheck(involvedPort, service);
                    BELROBEX.Common.DomainEvents.Raise(macAclCheck);

                    // When another protocol already has ACL enabled on this port, the flag here is
                    // forced off so the two protocols do not both enable it.
                    if (macAclCheck.EnabledAclProtocol != null && macAclCheck.EnabledAclProtocol != this)
                        SetPropertyValue(involvedPort, typeof(ACLEnabledProperty).Name, false, ref result);

                    // Connecting LAG ports may not be enabled
                    if (!insertedPorts.Contains(involvedPort) && IsConnectingPort(service, involvedPort))
                        SetPropertyValue(involvedPort, typeof(ACLEnabledProperty).Name, false, ref result);

                    // On failure the loop stops before this port's parents are added, leaving the
                    // error in result for the caller.
                    if (!result.Success) break;

                    AddPortParentsToProtocol(involvedPort);
                }

                // Connections are added whether or not any of their ports qualified above.
                foreach (var connection in service.ConnectionList)
                {
                    AddProtocolDependentElement(connection);
                }
            }
        }

        /// <summary>
        /// True as soon as any connection of the service lists the port; a service without
        /// connections always gives false.
        /// </summary>
        private static bool IsConnectingPort(IService service, INCPort port)
        {
            var isConnectingPort = false;
            foreach (var connection in service.ConnectionList)
            {
                if (!connection.PortList.Contains(port))
                    continue;
                isConnectingPort = true;
                break;
            }
            return isConnectingPort;
        }

        /// <summary>
        /// The node and the card are added only when they implement IMacAclEnabledElement, the type
        /// that reserves rule ids and builds the scenarios; parents that are already dependent are
        /// left as they are.
        /// </summary>
        private void AddPortParentsToProtocol(INCPort port)
        {
            // Add the Node of the port if it's not there already
            if (port.Node != null && !IsDependentElement(port.Node) && port.Node is IMacAclEnabledElement)
            {
                AddProtocolDependentElement((IMacAclEnabledElement) port.Node);
            }
            
            if (port.Card != null && !IsDependentElement(port.Card))
            {
                // Old service ports wont have a Mac ACL capable card (enabled), so it should not show up
                var macAclEnabledElement = port.Card as IMacAclEnabledElement;
                if (macAclEnabledElement != null)
                {
                    AddProtocolDependentElement(macAclEnabledElement);
                }
            }
        }

        /// <summary>
        /// Used to initialize the MACACL after constructing it.
        /// </summary>
        /// <param name="virtualLan">The enabling virtual LAN</param>
        /// <param name="result">Result information</param>
        public virtual void AddElementAndInitialize( IMacAclService virtualLan, ref MethodResult result)
        {
            // Adding the service may already run InitializeService when ConfiguringState is not
            // Unknown; the Initialize call below then finds only ports not yet dependent.
            AddElementToProtocol(virtualLan, ref result);

            if (result.Success)
            {
                Initialize(ref result);
            }

            if (result.Success)
            {
                // Done is set only when both the add and the initialization succeed, so a failed
                // add leaves the earlier state in place.
                ConfiguringState = Protocol.ConfiguringState.Done;
            }
        }

        /// <summary>
        /// Retrieves the enabled ports
        /// </summary>
        public List<Address> EnabledPorts
        {
            get
            {
                // Derived from PortProperties, so ports whose flag could not be read are left out;
                // the list is rebuilt on every access.
                var port = new List<Address>();

                foreach (var p in PortProperties)
                {
                    if (p.Value.MACACLEnabled)
                        port.Add(p.Value.Address);
                }

                return port;
            }
        }

        /// <summary>
        /// Gets the enabled ports for a specific load owner element.
        /// </summary>
        /// <param name="element">The element that has load owner ports to search in.</param>
        /// <returns>The list of enabled ports</returns>
        public List<INCPort> GetEnabledPorts(IMacAclEnabledElement element)
        {
            // Keeps enabled ports whose LoadOwner is the given element by reference; for example,
            // two enabled ports on one card and one on another card give two entries when the
            // first card is passed.
            var port = new List<INCPort>();

            foreach (var p in PortProperties)
            {
                if (p.Value.MACACLEnabled)
                {
                    var incPort = GetDependentNetworkElement<INCPort>(p.Value.Address, false);
                    if (incPort.LoadOwner == element)
                        port.Add(incPort);
                }
            }

            return port;

        }

        /// <summary>
        /// Retrieves the currently selected Virtual Lan
        /// </summary>
        public IMacAclService Service
        {
            get
            {
                // The protocol is meant to hold one service: with none, or with more than one,
                // this returns null, and callers that read Service.Address or GetVlanIdForElement
                // depend on exactly one being present.
                var services = GetDependentNetworkElements<IMacAclService>(AddressType.ServiceAddress);
                return services.Count == 1 ? services[0] : null;
            }
        }

        /// <summary>
        /// Returns the protocol type name.
        /// </summary>
        public static string ProtocolTypeName { get { return typeof(MACACL).Name; } }

        /// <summary>
        /// Returns the details of ports associated with MACACL protocol.
        /// </summary>
        public Dictionary<Address, MACACLPortDetailedProperty> PortDetailedProperties
        {
            get
            {
                // A fresh dictionary is built on every read, so changing an entry has no effect
                // until the whole dictionary is assigned back through the setter.
                var connectedPorts = new Dictionary<Address, MACACLPortDetailedProperty>();
                var methodResult = MethodResult.OK;

                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    var p = pde.NcElement as IMACACLPort;
                    var isEnabled = pde.GetPropertyValue<bool>(typeof(ACLEnabledProperty).Name, ref methodResult);

                    // The cross-check decides whether the port may be enabled here: true when no
                    // protocol has claimed it or when this protocol has.
                    var macAclCheck = new AclCrossCheck(p, Service);
                    BELROBEX.Common.DomainEvents.Raise(macAclCheck);
                    var portCanBeEnabled = macAclCheck.EnabledAclProtocol == null || macAclCheck.EnabledAclProtocol == this;

                    // Carried into the detailed entry together with the node address, the claim
                    // state and the current flag.
                    var maxNumberOfMACAddresses = p.GetMaxNumberOfMACAddresses();
                    
                    if (methodResult.Success)
                    {
                        var nodeAddress = p.NodeAddress;

                        connectedPorts.Add(pde.NcElement.Address, new MACACLPortDetailedProperty(pde.NcElement.Address, nodeAddress, portCanBeEnabled, isEnabled, maxNumberOfMACAddresses));
                    }
                }

                return connectedPorts;
            }

            set
            {
                // Only the MACACLEnabled flag of each entry is written; addresses, limits and
                // claim state held in the value are not used.
                foreach (var port in value)
                {
                    var incPort = GetDependentNetworkElement<INCPort>(port.Value.Address, false);
                    // Each entry gets its own result, so one failed write does not stop the
                    // others, and errors are not passed back to the caller.
                    var methodResult = MethodResult.OK;
                    SetPropertyValue(incPort, typeof(ACLEnabledProperty).Name, port.Value.MACACLEnabled, ref methodResult);
                }
            }
        }

        /// <summary>
        /// Returns the ports that are associated with the MACACL protocol and their Parent.
        /// </summary>
        public Dictionary<Address, MACACLPortEnabledProperty> PortProperties
        {
            get
            {
                // Only ports implementing IMACACLPort whose flag read succeeds are included, keyed
                // by the port address.
                var connectedPorts = new Dictionary<Address, MACACLPortEnabledProperty>();
                var methodResult = MethodResult.OK;
                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    var p = pde.NcElement as IMACACLPort;
                    var isEnabled = pde.GetPropertyValue<bool>(typeof(ACLEnabledProperty).Name, ref methodResult);

                    if (p != null && methodResult.Success)
                    {
                        var nodeAddress = p.NodeAddress;

                        connectedPorts.Add(pde.NcElement.Address, new MACACLPortEnabledProperty(pde.NcElement.Address, nodeAddress, isEnabled));
                    }
                }

                return connectedPorts;

            }

        }

        /// <summary>
        /// Returns the nodes
        /// </summary>
        public List<MACACLNode> MACACLNodes
        {
            get
            {
                // One MACACLNode per node dependent element, in the order GetDependentElements
                // returns them.
                var nodes = new List<MACACLNode>();

                foreach (var p in GetDependentElements(AddressType.NodeAddress))
                {
                    nodes.Add(new MACACLNode(p.NcElement.Address));
                }

                return nodes;
            }

        }

        /// <summary>
        /// Gets all allowed rules for elements. If the supplied element does not have a port on the filtered list or a load owner, the result will be empty.
        /// </summary>
        /// <param name="element">The INode or ICard</param>
        /// <returns>A Dictionairy containing the rules</returns>
        public Dictionary<string, MACACLRule> GetAllowedAclRulesForElement(IMacAclEnabledElement element)
        {
            // Rules come from enabled ports only, and a rule is kept when its port's LoadOwner is
            // the element, so an element with no enabled ports gets an empty dictionary.
            var rules = new Dictionary<string, MACACLRule>();
            foreach (var entry in GetAllowedAclRules(true))
            {
                if (entry.Value.Port.LoadOwner == element)
                    rules.Add(entry.Key, entry.Value);
            }

            return rules;
        }

        /// <summary>
        /// Counts distinct MAC addresses among rules on enabled ports and compares that count with
        /// the element's limit for this service and number of enabled ports. Example: rules A on
        /// p1, A on p2 and B on p3, with only p1 and p2 enabled, count 1 (just A), so a limit of 0
        /// adds macAclTooManyRulesDefinedForCard. Errors are appended to result, which is never
        /// reset here.
        /// </summary>
        public static void CheckRuleLimitsForCard(
            IMacAclEnabledElement element,
            Address serviceAddress,
            List<INCPort> enabledPorts,
            List<MACACLRule> allRules,
            ref MethodResult result)
        {
            //get entries that are actually used -> equal mac address and enabled port
            var allRulesForEnabledPorts =
                allRules.Where(r => enabledPorts.Contains(r.Port)).Select(r => r.MacAddress).Distinct().ToList().Count;
            var maxNumberMacAddresses = element.GetMaxNumberOfMACAddresses(serviceAddress, enabledPorts.Count);
            if (allRulesForEnabledPorts > maxNumberMacAddresses)
            {
                var elementAddress = element.Address;
                result.AddErrorCode(new NCMethodResult(NCErrorCode.macAclTooManyRulesDefinedForCard, elementAddress,
                    maxNumberMacAddresses));
            }
        }

        /// <summary>
        /// Counts the rules aimed at this port by reference, then adds an error when another ACL
        /// protocol has ACL enabled on a port that has rules here, and another when the count
        /// exceeds the port's MAC limit; both errors can be raised for the same port.
        /// </summary>
        private void CheckValidRulesForPort(IMACACLPort port, Dictionary<string, MACACLRule> allRules, ref MethodResult result)
        {
            var numberOfRulesForPort = 0;
            var maxNumberOfMACAddresss = port.GetMaxNumberOfMACAddresses();

            foreach (var entry in allRules)
            {
                if (entry.Value.Port == port)
                    numberOfRulesForPort++;
            }

            // there are rules for the port, check if ACL is enabled for port
            if (numberOfRulesForPort > 0)
            {
                var macAclCheck = new AclCrossCheck(port, Service);
                BELROBEX.Common.DomainEvents.Raise(macAclCheck);
                if (macAclCheck.EnabledAclProtocol != null && macAclCheck.EnabledAclProtocol != this)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.aclCannotUseDifferentAclsOnOneAc, port, macAclCheck.EnabledAclProtocol));
                }
            }

            if (numberOfRulesForPort > maxNumberOfMACAddresss)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.macAclTooManyRulesDefinedForPort, port.Address,
                    maxNumberOfMACAddresss));
            }
        }

        /// <summary>
        /// Groups enabled-port allow rules by load owner, merging rules that the dictionary treats
        /// as equal into one key whose list holds every port using it. Each load owner from
        /// GetAllInvolvedLoadOwners gets an entry, empty when it has no rules. Example: if two
        /// ports carry rules that compare equal, one key is stored and its list holds both ports.
        /// </summary>
        public Dictionary<IElementNc, Dictionary<MACACLRule, List<INCPort>>> CombinedRules
        {
            get
            {
                var result = new Dictionary<IElementNc, Dictionary<MACACLRule, List<INCPort>>>();

                foreach (var loadOwner in GetAllInvolvedLoadOwners())
                {
                    result.Add(loadOwner, new Dictionary<MACACLRule, List<INCPort>>());
                }

                foreach (var rule in GetAllowedAclRules(true).Values)
                {
                    var loadOwner = rule.Port.LoadOwner;

                    // A copy is used as the key, so it is a separate object from the rule returned
                    // by GetAllowedAclRules.
                    var copyRule = new MACACLRule(rule.Port, rule.MacAddress, rule.RuleNumber, rule.Allow);
                    if (!result[loadOwner].ContainsKey(copyRule))
                    {
                        result[loadOwner].Add(copyRule, new List<INCPort>());
                    }

                    result[loadOwner][copyRule].Add(rule.Port);
                }

                return result;
            }
        }

        /// <summary>
        /// Reads each port element's allowed list, whose entries have the form number,mac, and
        /// builds one MACACLRule per entry with Allow set to true. Example: the entry
        /// "7,AA-BB-CC-DD-EE-FF" gives rule number 7 for that MAC on that port. Empty entries are
        /// skipped, and with filterOnEnabledPorts only ports whose flag is on are read.
        /// </summary>
        public Dictionary<string, MACACLRule> GetAllowedAclRules(bool filterOnEnabledPorts = false)
        {
            var rules = new Dictionary<string, MACACLRule>();

            var methodResult = MethodResult.OK;
            foreach (var pde in GetDependentElements(AddressType.PortAddress))
            {
                var portEnabled = true;

                // Only elements that are INCPort are filtered by the flag; any other element
                // counts as enabled.
                if (filterOnEnabledPorts && pde.NcElement is INCPort)
                {
                    portEnabled = pde.GetPropertyValue<bool>(typeof(ACLEnabledProperty).Name, ref methodResult);
                }

                if (!portEnabled) continue;

                var mACAddresses =
                    pde.GetPropertyValueList<string>(nameof(AllowedMACAddressesProperty), ref methodResult);
                if (!methodResult.Success || mACAddresses.Count <= 0) continue;

                foreach (var mACAddress in mACAddresses)
                {
                    if (mACAddress.Length <= 0) continue;

                    // The entry is split at the comma, with field 1 as the MAC and field 0 as the
                    // number; an entry without a comma, or with a non-numeric number, throws here.
                    var macAddressOnly = mACAddress.Split(',')[1];
                    var ruleId = int.Parse(mACAddress.Split(',')[0]);

                    // A repeated MAC on the same port produces the same key, which Dictionary.Add
                    // rejects with an exception.
                    AddRuleToList(rules, pde.NcElement as INCPort, macAddressOnly, ruleId, true);
                }
            }

            return rules;
        }

        /// <summary>
        /// Replaces the allow rules of every port with those in allRules, in stages: card limits,
        /// per-port checks, rule numbering and storage, then release of numbers no longer used.
        /// Each accepted port ends up holding exactly the rules allRules has for it, so a port
        /// absent from allRules is written an empty list. Rules that compare equal on the same load
        /// owner share one number reserved on that owner.
        /// </summary>
        public void SetAllowedAclRules(Dictionary<string, MACACLRule> allRules, ref MethodResult result)
        {
            // Groups the incoming rules by port; a port with no rules has no entry here and later
            // gets an empty list.
            var acLRulesPerPort = allRules.Values.GroupBy(r => r.Port)
                .ToDictionary(g => g.Key, g => g);

            // Checks each card's distinct-MAC limit against its currently enabled ports before
            // anything is written; any error returns with the stored lists unchanged.
            foreach (var elementPde in GetDependentElements(AddressType.CardAddress))
            {
                var macAclCard = elementPde.NcElement as IMacAclEnabledElement;
                var enabledPorts = GetEnabledPorts(macAclCard);
                CheckRuleLimitsForCard(macAclCard, Service.Address, enabledPorts,
                    allRules.Values.ToList(), ref result);
            }
            if(!result.Success)
                return;

            // Snapshot of the numbers in use before the write; ruleNumbersToRemove copies its keys
            // first, so rules added to the snapshot below never enter the release list.
            var cachedCombinedRules = CombinedRules;
            var ruleNumbersToRemove = cachedCombinedRules.ToDictionary(r => r.Key, r => new List<MACACLRule>(r.Value.Keys));

            foreach (var pde in GetDependentElements(AddressType.PortAddress))
            {
                var port = pde.NcElement as IMACACLPort;

                if (port == null) continue;

                // Runs for every port even after an earlier failure, so all limit and conflict
                // errors are collected, but storage below stops at the first error.
                CheckValidRulesForPort(port, allRules, ref result);

                // Only ports whose load owner supports MAC ACLs get their rules renumbered and stored.
                if (!result.Success || !(port.LoadOwner is IMacAclEnabledElement)) continue;

                var macMaddressListForPde = new List<string>();
                // are there acl rules?
                if (acLRulesPerPort.ContainsKey(port))
                {
                    Dictionary<MACACLRule, List<INCPort>> loadOwnerRules;
                    // A load owner not yet in the snapshot gets an empty rule set, so all of its
                    // rules take fresh numbers.
                    if (!cachedCombinedRules.TryGetValue(port.LoadOwner, out loadOwnerRules))
                    {
                        loadOwnerRules = new Dictionary<MACACLRule, List<INCPort>>();
                        cachedCombinedRules.Add(port.LoadOwner, loadOwnerRules);
                    }
                    // Maps each rule already used on the load owner to its number; rules added
                    // below join this map, so equal rules on later ports of the same owner reuse
                    // their number.
                    var existingRules =
                        loadOwnerRules.ToDictionary(r => r.Key, r => r.Key.RuleNumber);

                    foreach (var rule in acLRulesPerPort[port])
                    {
                        int ruleNumber;
                        if (!existingRules.TryGetValue(rule, out ruleNumber))
                        {
                            // Takes a new number from the load owner; it is written into the
                            // caller's rule object as well as into both maps.
                            ruleNumber = (port.LoadOwner as IMacAclEnabledElement).ReserveLowestMacAclRuleId(ref result);

                            rule.RuleNumber = ruleNumber;
                            existingRules.Add(rule, ruleNumber);
                            loadOwnerRules.Add(rule, new List<INCPort>());
                        }
                        else
                        {
                            // Reuse the number of the existing equal rule
                            rule.RuleNumber = ruleNumber;
                        }

                        // Only MACs of at least 17 characters after trimming, the length of six
                        // two-digit groups with separators, are written to the list.
                        if (rule.MacAddress.Trim().Length >= 17)
                        {
                            macMaddressListForPde.Add(rule.RuleNumber + "," + rule.MacAddress);
                        }
                    }
                }

                // Written for every accepted port, so the stored list matches allRules; an empty
                // list clears the port's allow rules.
                pde.SetPropertyValueList(typeof(AllowedMACAddressesProperty).Name, macMaddressListForPde, ref result);
            }

            // Recomputed from the lists just stored; numbers a load owner used before but no
            // longer uses are released, for example old {3, 4} and new {4} release 3.
            var newCombinedRules = CombinedRules;
            foreach (var entries in ruleNumbersToRemove)
            {
                var macAclCard = (entries.Key as IMacAclEnabledElement);

                var rulesToUnreserve = entries.Value.Select(r => r.RuleNumber);

                Dictionary<MACACLRule, List<INCPort>> rules;
                if (newCombinedRules.TryGetValue(entries.Key, out rules))
                {
                    // Only unreserve the numbers that are no longer in use
                    rulesToUnreserve = rulesToUnreserve.Except(rules.Select(r=>r.Key.RuleNumber)).ToList();
                }

                foreach (var rule in rulesToUnreserve)
                {
                    macAclCard.UnReserveMacAclRuleId(rule, ref result);
                }
            }
        }

        /// <summary>
        /// The key has the form mac#portAddress#protocolName, so the same MAC on two ports gives
        /// two separate entries.
        /// </summary>
        private void AddRuleToList(Dictionary<string, MACACLRule> rulesList, INCPort port, string macAddress, int ruleNumber, bool allow)
        {
            rulesList.Add(macAddress + "#" + port.Address + "#" + Name, new MACACLRule(port, macAddress, ruleNumber, allow));
        }

        /// <summary>
        /// Collects the numbers of both allowed and denied entries on node and port dependent
        /// elements whose address equals the element's; card elements are not searched, and
        /// duplicates are kept for GetUsedAclRuleNumbers to drop.
        /// </summary>
        public virtual List<int> GetAllRuleNumbers(IElementNc element)
        {
            var ruleNumbers = new List<int>();

            foreach (var pde in GetDependentElements(AddressType.NodeAddress)
                .Concat(GetDependentElements(AddressType.PortAddress)).ToList())
            {
                if (pde.NcElement.Address.Equals(element.Address))
                {
                    var enableMacRuleNumbers = GetRuleNumbers(pde, nameof(AllowedMACAddressesProperty));
                    ruleNumbers.AddRange(enableMacRuleNumbers);
                    var denyMacRuleNumbers = GetRuleNumbers(pde, nameof(DeniedMACAddressesProperty));
                    ruleNumbers.AddRange(denyMacRuleNumbers);
                }
            }

            return ruleNumbers;
        }

        /// <summary>
        /// Takes the text before the first comma of each entry as the number, so
        /// "12,AA-BB-CC-DD-EE-FF" gives 12; an entry without a comma makes Substring throw.
        /// </summary>
        private List<int> GetRuleNumbers(IProtocolDependentElement pde, string propertyName)
        {
            var methodResult = MethodResult.OK;
            return pde.GetPropertyValueList<string>(propertyName, ref methodResult)
                .Select(r => int.Parse(r.Substring(0, r.IndexOf(','))))
                .ToList();
        }

        /// <summary>
        /// A count of zero here is what makes NotifyDependentElementChildRemoved clear the
        /// element's allow rules.
        /// </summary>
        public int GetEnabledPortsCountForElement(IMacAclEnabledElement element)
        {
            return GetEnabledPorts(element).Count;
        }

        /// <summary>
        /// Counts the distinct combined rules of the element rather than the per-port rules; an
        /// element that is not among the involved load owners gives 0.
        /// </summary>
        public int GetAllowedRulesCountForElement(IMacAclEnabledElement element)
        {
            var dict = CombinedRules;
            if (dict.ContainsKey(element))
            {
                return dict[element].Count;
            }

            return 0;
        }

        /// <summary>
        /// After the base load, the rule numbers found in the stored lists are reserved again on
        /// their load owners so those owners do not hand them out twice.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);

            result.ExecuteIfSucces(ReserveRuleIDs);
        }

        /// <summary>
        /// Reads all rules without the enabled filter, groups them by load owner and reserves each
        /// distinct number once per owner, skipping owners that are not IMacAclEnabledElement. A
        /// failed reservation is logged as a warning and the local result reset, so the remaining
        /// numbers are still reserved and the caller's result is left unchanged.
        /// </summary>
        private void ReserveRuleIDs()
        {
            // get all rules and update ruleID counter
            var methodResult = MethodResult.OK;
            var combinedRules = GetAllowedAclRules().Values.GroupBy(r => r.Port.LoadOwner);
            foreach (var rules in combinedRules)
            {
                var macacl = rules.Key as IMacAclEnabledElement;

                if (macacl == null) continue;

                var usedRules = rules.Select(r => r.RuleNumber).Distinct().ToList();

                foreach (var usedRule in usedRules)
                {
                    macacl.ReserveMacAclRuleId(usedRule, ref methodResult);

                    if (!methodResult.Success)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning,
                            "Reserving id for rule {0}: {1}",
                            usedRule, methodResult);
                        methodResult = MethodResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// After the base removal, the stored rule numbers are handed back to their load owners.
        /// </summary>
        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            base.Unserialize(database, transactionId, ref result);

            result.ExecuteIfSucces(UnreserveRuleIDs);
        }

        /// <summary>
        /// Releases the number of every stored allow rule, enabled or not, on the load owner of the
        /// rule's port; failures are logged and the local result reset so the loop continues.
        /// </summary>
        private void UnreserveRuleIDs()
        {
            // free up Macacl rule Id counter
            var methodResult = MethodResult.OK;
            var enabledRules = GetAllowedAclRules();
            foreach (var rule in enabledRules)
            {
                var macacl = rule.Value.Port.LoadOwner as IMacAclEnabledElement;
                if (macacl == null) continue;

                macacl.UnReserveMacAclRuleId(rule.Value.RuleNumber, ref methodResult);

                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning,
                        "Unreserving id for rule {0}: {1}",
                        rule.Value.RuleNumber, methodResult);
                    methodResult = MethodResult.OK;
                }
            }
        }

        /// <summary>
        /// Returns the element to which the Protocol should be linked
        /// </summary>
        /// <returns>The element. Null when no such element exists.</returns>
        protected override IElementNc GetElementForProtocolName()
        {
            return Service;
        }

        /// <summary>
        /// Overrides the method to create properties for a dependent NcElement added to a Protocol
        /// Each base class overriding this method should still implement a call to the base method to create the default properties
        /// </summary>
        /// <param name="elementList">The list of elements added to the selection in CM. Prompted at the moment</param>
        /// <param name="shared">If an element is added in shared mode (only relevant in the scope of a service</param>
        /// <returns>A list of properties applicable to the element.</returns>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();

            if (elementList.Count == 1)
            {
                var element = elementList[0];


                if (element.AddressType == AddressType.NodeAddress)
                {
                    properties.Add(
                        new GenericNCSequentialListProperty<string>(null, new AllowedMACAddressesProperty()));
                    properties.Add(
                       new GenericNCSequentialListProperty<string>(null, new DeniedMACAddressesProperty()));
                }

                // A node passes this check and the one below without further properties, since a
                // node address is neither a card nor a port address.
                if (element.AddressType == AddressType.CardAddress)
                {
                    properties.Add(
                       new GenericNCSequentialListProperty<string>(null, new DeniedMACAddressesProperty()));
                }
                else if (element.AddressType == AddressType.PortAddress)
                {
                    properties.Add(new GenericNCProperty<bool>(null, new ACLEnabledProperty(), DEFAULT_ACL_ENABLED));
                    properties.Add(
                        new GenericNCSequentialListProperty<string>(null, new AllowedMACAddressesProperty()));
                    properties.Add(
                        new GenericNCSequentialListProperty<string>(null, new DeniedMACAddressesProperty()));
                }
            }

            return properties;
        }

        /// <summary>
        /// Scans upward from offset for the first number not in the element's cached list and
        /// records it there. Example: used {1, 2, 4} with offset 1 gives 3, and the list becomes
        /// {1, 2, 4, 3}.
        /// </summary>
        private int GetFreeNumberAfterOffset(IElementNc element, int offset = 1)
        {
            while (GetUsedAclRuleNumbers(element).Contains(offset))
            {
                offset++;
            }

            GetUsedAclRuleNumbers(element).Add(offset);

            return offset;
        }

        /// <summary>
        /// Allow rules start the search at 1, deny rules at the deny-all offset of the element or,
        /// when the element is a port, of its load owner.
        /// </summary>
        public int GetNextRuleNumber(IElementNc element, bool allow = true)
        {
            if (allow)
            {
                return GetFreeNumberAfterOffset(element);
            }

            var macAclCard = element as IMacAclEnabledElement ??
                             (element as INCPort).LoadOwner as IMacAclEnabledElement;

            return GetFreeNumberAfterOffset(element, macAclCard.GetDenyAllOffset());
        }

        /// <summary>
        /// Returns the cached list for the element's address, seeding it on first use from every
        /// enabled MACACL on the element through GetAllRuleNumbers without duplicates; later
        /// changes to stored rules do not refresh an entry that already exists.
        /// </summary>
        public List<int> GetUsedAclRuleNumbers(IElementNc element)
        {
            lock (ruleNumberLock)
            {
                //check if rule numbers is needed to update from old modeling
                if (!ruleNumbers.ContainsKey(element.Address))
                {
                    ruleNumbers.Add(element.Address, new List<int>());

                    // A null result from GetEnabledProtocols leaves the new entry empty.
                    var macAclProtocols = element.GetEnabledProtocols<IMACACL>(ProtocolTypeName);

                    if (macAclProtocols != null)
                    {
                        foreach (var macAclProtocol in macAclProtocols)
                        {
                            foreach (var ruleNbr in macAclProtocol.GetAllRuleNumbers(element))
                            {
                                if (!ruleNumbers[element.Address].Contains(ruleNbr))
                                {
                                    ruleNumbers[element.Address].Add(ruleNbr);
                                }
                            }
                        }
                    }
                }

                return ruleNumbers[element.Address];
            }
        }

        /// <summary>
        /// This method sets no limit on the number of MACACL protocols per element.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            return int.MaxValue;
        }

        /// <summary>
        /// Accepts only an element that has a service address and implements IMacAclService; any
        /// other element is ignored and result is left unchanged. A service that is already
        /// dependent produces two errors, the duplicate error and cannotAddElementToProtocol, and
        /// the second is also added when result had already failed on entry.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (element.AddressType == AddressType.ServiceAddress && element is IMacAclService)
            {
                var virtualLan = element as IMacAclService;

                if (IsDependentElement(virtualLan))
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, virtualLan));

                if (result.Success)
                {
                    base.AddProtocolDependentElement(virtualLan);

                    // While ConfiguringState is Unknown the ports are not discovered here;
                    // AddElementAndInitialize runs Initialize right after the add instead.
                    if (ConfiguringState != Protocol.ConfiguringState.Unknown)
                    {
                        InitializeService(virtualLan, ref result);
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
                }
            }
        }

        /// <summary>
        /// Handles service removal only: the service's ports and nodes are removed first, then the
        /// service itself, and finally the service disables this protocol.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            if (element.AddressType == AddressType.ServiceAddress)
            {
                //id is for all services but it is allowed to have only type virtual lan.
                var virtualLan = element as IMacAclService;

                RemoveNodesAndPortsOfVirtualLan(virtualLan);
                base.DeleteProtocolDependentElement(element);
                element.DisableProtocol(this);
            }
        }

        /// <summary>
        /// Works from the service's own port and node lists, so dependent elements that are not in
        /// those lists stay in the protocol.
        /// </summary>
        private void RemoveNodesAndPortsOfVirtualLan(IMacAclService service)
        {
            foreach (var port in service.AllInvolvedPorts)
            {
                base.DeleteProtocolDependentElement(port);
            }

            foreach (var node in service.AllInvolvedNodes)
            {
                var n = (Node)node;
                base.DeleteProtocolDependentElement(n);
            }
        }

        /// <summary>
        /// Needed for Catalog, for the DDM Mib.
        /// </summary>
        /// <returns>List with specific names</returns>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            var specificProperties = new List<string>
            {
                typeof(ACLEnabledProperty).Name,
                typeof(AllowedMACAddressesProperty).Name,
                typeof(DeniedMACAddressesProperty).Name
            };

            return specificProperties;
        }

        /// <summary>
        /// Needed for Catalog, for the DDM Mib, returns the default value for the property given.
        /// </summary>
        /// <param name="pde">The protocol dependent element for which you want to create the value</param>
        /// <param name="propertyName">The name of the property you want to retrieve the value for</param>
        /// <param name="ddmibVersion">The version of the DDMIB file being generated</param>
        /// <returns>The value requested</returns>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            T value;
            value = default(T);
            if (propertyName == typeof(ACLEnabledProperty).Name)
            {
                value = (T)Convert.ChangeType(DEFAULT_ACL_ENABLED, typeof(T));
            }
            else if (propertyName == typeof(AllowedMACAddressesProperty).Name)
            {
                value = (T)Convert.ChangeType(DEFAULT_MAC_ADDRESSES, typeof(T));
            }
            else if (propertyName == typeof(DeniedMACAddressesProperty).Name)
            {
                value = (T)Convert.ChangeType(DEFAULT_MAC_ADDRESSES, typeof(T));
            }

            return value;
        }

        /// <summary>
        /// Indicates whether the NCProtocol can of itself be auto-removed (without user intervention); not specific for a specific element
        /// </summary>
        /// <param name="elementNc">The element to remove</param>
        /// <param name="result">The result of the method</param>
        /// <returns>True if removal is ok</returns>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
            return false;
        }

        /// <summary>
        /// Detaches each dependent element: its network elements disable this protocol and the
        /// element drops it. Unregistering mirrors EnableProtocol, which registers for domain
        /// events only outside the measured model.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            foreach (var pde in DependentElements)
            {
                foreach (var e in pde.NetworkElements)
                {
                    e.DisableProtocol(this);
                }
                pde.RemoveProtocol(this);
            }

            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Unregister(this);
            }
        }

        /// <summary>
        /// Adds a port that can join a MAC ACL, then sets its flag through a full read and write of
        /// PortDetailedProperties, which writes the flag of every port back, and finally adds the
        /// port's node and card. The port must appear in the map that is read back for the index to
        /// succeed.
        /// </summary>
        private void AddPortAsDependentElement(IElementNc addedChild, bool selected)
        {
            var port = addedChild as IMACACLPort;
            if (port == null || !port.CanAddToMacAcl) return;

            AddProtocolDependentElement(addedChild);
            var portProperties = PortDetailedProperties;
            portProperties[port.Address].MACACLEnabled = selected;
            PortDetailedProperties = portProperties;
            // Add the parents of the port if they're not there already
            AddPortParentsToProtocol(port);
        }

        /// <summary>
        /// Keeps the protocol in step as the service grows: a new service port is added disabled, a
        /// new connection is added with all its ports disabled, and a port added to a connection
        /// already in the protocol is added disabled.
        /// </summary>
        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            base.NotifyDependentElementChildAdded(dependentElement, addedChild);
            // Add ports of service to model
            if (dependentElement is IMacAclService &&
                !IsDependentElement(addedChild) &&
                addedChild.AddressType == AddressType.PortAddress)
            {
                AddPortAsDependentElement(addedChild, false);
            }

            // Add connections of service and their ports to model
            if (dependentElement is IMacAclService &&
                !IsDependentElement(addedChild) &&
                addedChild.AddressType == AddressType.ExternalLanAddress)
            {
                var connection = addedChild as IConnection;
                AddProtocolDependentElement(addedChild); // Add connection
                foreach (var port in connection.PortList)
                {
                    AddPortAsDependentElement( port, false);
                }
            }

            // Add ports from new connection to the protocol, they should be selectable
            if (dependentElement is IConnection)
            {
                // AddPortAsDependentElement ignores children that are not IMACACLPort or that
                // cannot join a MAC ACL.
                AddPortAsDependentElement(addedChild, false);
            }
        }

        /// <summary>
        /// Mirrors the add notification. When a service port goes away, its load owner is dropped
        /// once HasLoadOwnerPdePorts reports no ports left, its allow rules are cleared once it has
        /// no enabled ports, and the whole protocol is deleted through the owning network
        /// configurator once no enabled port remains anywhere.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            base.NotifyDependentElementChildRemoved(dependentElement, removedChild);

            if (dependentElement is IMacAclService &&
               !IsDependentElement(removedChild) &&
               removedChild.AddressType == AddressType.PortAddress)
            {
                base.DeleteProtocolDependentElement(removedChild);

                var port = removedChild as INCPort;
                if (port != null)
                {
                    var pLoadOwner = port.LoadOwner as IMacAclEnabledElement;
                    if ((port.LoadOwner != null) && IsDependentElement(port.LoadOwner) && !HasLoadOwnerPdePorts(port.LoadOwner))
                    {
                        base.DeleteProtocolDependentElement(port.LoadOwner);
                    }

                    if ((pLoadOwner != null) && (GetEnabledPortsCountForElement(pLoadOwner) == 0))
                    {
                        // Clearing goes through SetAllowedAclRules, so the owner's rule numbers
                        // are released as well.
                        ClearAllowRulesForElement(pLoadOwner);
                    }
                }

                // Counts enabled ports across the whole protocol, so zero deletes it even when
                // disabled ports remain.
                if(EnabledPorts.Count == 0)
                {
                    var nc = Owner as INetworkConfigurator;
                    if (nc != null)
                    {
                        var result = MethodResult.OK;
                        // The result of the delete is local and not reported further.
                        nc.DeleteProtocol(this, ref result);
                    }
                }
            }

            // A removed connection takes its ports out of the protocol along with it.
            if (dependentElement is IMacAclService && !IsDependentElement(removedChild) && removedChild.AddressType == AddressType.ExternalLanAddress)
            {
                var connection = removedChild as IConnection;
                base.DeleteProtocolDependentElement(removedChild);
                foreach (var port in connection.PortList)
                {
                    base.DeleteProtocolDependentElement(port);
                }
            }

            // Remove connection ports from protocol, don't check if there are any connections, since the to be removed connection is still in the collection
            if (dependentElement is IConnection)
            {
                base.DeleteProtocolDependentElement(removedChild);
            }
        }

        /// <summary>
        /// Rewrites the allow rules with every rule except those on the element's ports, so
        /// SetAllowedAclRules writes empty lists to those ports and releases their numbers. The
        /// result is local, so errors are not reported.
        /// </summary>
        private void ClearAllowRulesForElement(IMacAclEnabledElement element)
        {
            var result = MethodResult.OK;
            var rules = GetAllowedAclRules();
            var filteredList = new Dictionary<string, MACACLRule>();
            foreach (var rule in rules)
            {
                if (rule.Value.Port.LoadOwner != element)
                    filteredList.Add(rule.Key, rule.Value);
            }

            SetAllowedAclRules(filteredList, ref result);
        }

        /// <summary>
        /// Starts from a scenario for the element's address and adds the MAC ACL load steps when
        /// the element is IMacAclEnabledElement; any other element gets only that base scenario.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            var scenario = new Scenario(element.Address, true);

            var macaclElement = element as IMacAclEnabledElement;
            if (macaclElement != null)
            {
                // Elements with SupportPortBitmap receive combined rules, one entry per distinct
                // rule with its ports, while the others receive the flat per-port rule dictionary.
                if (macaclElement.SupportPortBitmap)
                {
                    scenario.Combine(GetLoadNCElementScenariosWithPortBitmap(macaclElement as IMacAclEnabledElementWithPortBitmapSupport));
                }
                else
                {
                    scenario.Combine(GetLoadNCElementScenariosWithoutPortBitmap(macaclElement));
                }
            }

            return scenario;
        }

        /// <summary>
        /// Fills the bitmap helper from this model with the element's combined rules, its enabled
        /// ports and the VLAN id the service reports for it; CombinedRules must contain the element
        /// as a load owner.
        /// </summary>
        private Scenario GetLoadNCElementScenariosWithPortBitmap(IMacAclEnabledElementWithPortBitmapSupport macEnabledElement)
        {
            var aclCreateHelper = new ACLCreateHelperWithPortBitmap(macEnabledElement.Address);
            aclCreateHelper.Service = Service;
            aclCreateHelper.Rules = CombinedRules[macEnabledElement];
            aclCreateHelper.EnabledPorts = GetEnabledPorts(macEnabledElement);
            aclCreateHelper.VlanID = Service.GetVlanIdForElement(macEnabledElement);

            return macEnabledElement.LoadMacACLWithPortBitmap(aclCreateHelper);
        }

        /// <summary>
        /// Same inputs as the bitmap path, but with the flat rules from
        /// GetAllowedAclRulesForElement keyed as mac#port#protocol.
        /// </summary>
        private Scenario GetLoadNCElementScenariosWithoutPortBitmap(IMacAclEnabledElement macEnabledElement)
        {
            var aclCreateHelper = new MACACLCreateHelper(macEnabledElement.Address);
            aclCreateHelper.Service = Service;
            aclCreateHelper.AllRules = GetAllowedAclRulesForElement(macEnabledElement);
            aclCreateHelper.EnabledPorts = GetEnabledPorts(macEnabledElement);
            aclCreateHelper.VlanID = Service.GetVlanIdForElement(macEnabledElement);

            return macEnabledElement.GenerateScenario(aclCreateHelper);
        }

        /// <summary>
        /// Same dispatch as loading, but the removal steps are built from the measured model's
        /// state.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address, true);

            var macaclElement = element as IMacAclEnabledElement;
            if (macaclElement != null)
            {
                if (macaclElement.SupportPortBitmap)
                {
                    scenario.Combine(GetUnloadNCElementScenariosWithPortBitmap(macaclElement as IMacAclEnabledElementWithPortBitmapSupport, measuredModel, nc));
                }
                else
                {
                    scenario.Combine(GetUnloadNCElementScenariosWithoutPortBitmap(macaclElement, measuredModel, nc));
                }
            }

            return scenario;
        }

        /// <summary>
        /// Unloading removes what the device holds, so rules and ports come from the measured
        /// MACACL with the same Guid; when it is missing, or has neither rules nor enabled ports
        /// for the element, an empty scenario is returned.
        /// </summary>
        private Scenario GetUnloadNCElementScenariosWithPortBitmap(IMacAclEnabledElementWithPortBitmapSupport macEnabledElement, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var macacl = measuredModel.ProtocolList.Where(p => p.Guid == Guid).OfType<MACACL>().FirstOrDefault();

            if (macacl != null)
            {
                //for an unload action, the rules for enabled ports defines what needs to be removed
                var measuredPortList = macacl.GetEnabledPorts(macEnabledElement);
                var measuredAllowRules = macacl.CombinedRules[macEnabledElement].Keys.ToList();
                if (measuredAllowRules.Any() || measuredPortList.Any())
                {
                    return macEnabledElement.UnLoadMacACLWithPortBitmap(Service, measuredPortList, measuredAllowRules);
                }
            }

            return new Scenario();
        }

        /// <summary>
        /// Same as the bitmap unload, using flat rules and RemoveAclRules.
        /// </summary>
        private Scenario GetUnloadNCElementScenariosWithoutPortBitmap(IMacAclEnabledElement macEnabledElement, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var macacl = measuredModel.ProtocolList.Where(p => p.Guid == Guid).OfType<MACACL>().FirstOrDefault();

            if (macacl != null)
            {
                //for an unload action, the rules for enabled ports defines what needs to be removed
                var measuredPortList = macacl.GetEnabledPorts(macEnabledElement);
                var measuredAllowRules = macacl.GetAllowedAclRulesForElement(macEnabledElement);
                if (measuredAllowRules.Any() || measuredPortList.Any())
                {
                    return macEnabledElement.RemoveAclRules(Service, measuredPortList, measuredAllowRules);
                }
            }

            return new Scenario();
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            // Rule changes are handled by the PDE modification scenarios.
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Dispatches like the load path; elements that are not IMacAclEnabledElement get an empty
        /// scenario.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(
                                                ILoadableElementNC element,
                                                ICollection<IProtocolDependentElement> pdesToLoad,
                                                ICollection<IProtocolDependentElement> pdesToUnload,
                                                ICollection<PDEModificationInfo> pdesToModify,
                                                IMeasuredModel measuredModel)
        {
            var macAclElement = element as IMacAclEnabledElement;
            if (macAclElement != null)
            {
                if (macAclElement.SupportPortBitmap)
                {
                    return GetPDEModificationScenariosWithPortBitmap(macAclElement as IMacAclEnabledElementWithPortBitmapSupport, pdesToLoad, pdesToUnload, pdesToModify, measuredModel);
                }
                
                return GetPDEModificationScenariosWithoutPortBitmap(macAclElement, pdesToLoad, pdesToUnload, pdesToModify, measuredModel);
            }
            
            return new Scenario();
        }

        /// <summary>
        /// Pairs the expected state from this model with the measured state taken from the MACACL
        /// with the same Guid and the element with the same address in the measured model.
        /// DoPreparation runs after all inputs are set and before the element builds the scenario,
        /// and if either measured object is missing, nothing is generated.
        /// </summary>
        private Scenario GetPDEModificationScenariosWithPortBitmap(
                        IMacAclEnabledElementWithPortBitmapSupport macAclElement,
                        ICollection<IProtocolDependentElement> pdesToLoad,
                        ICollection<IProtocolDependentElement> pdesToUnload,
                        ICollection<PDEModificationInfo> pdesToModify,
                        IMeasuredModel measuredModel)
        {
            var measuredMacAcl = measuredModel.FindNetworkElement<MACACL>(Guid);
            var measuredNode = measuredModel.FindNetworkElement<IMacAclEnabledElement>(macAclElement.Address);

            if (measuredMacAcl != null && measuredNode != null)
            {
                var aclCreateHelper = new ACLModifyHelperWithPortBitmap(macAclElement);

                //expected
                aclCreateHelper.Service = Service;
                // Both this CombinedRules and the measured one must contain the element and the
                // measured node respectively as keys.
                aclCreateHelper.ExpectedAllowRules = CombinedRules[macAclElement];
                aclCreateHelper.ExpectedEnabledPorts = GetEnabledPorts(macAclElement);

                //measured
                aclCreateHelper.MeasuredAllowRules = measuredMacAcl.CombinedRules[measuredNode];
                aclCreateHelper.MeasuredEnabledPorts = measuredMacAcl.GetEnabledPorts(measuredNode);
                aclCreateHelper.VlanID = Service.GetVlanIdForElement(macAclElement);

                aclCreateHelper.DoPreparation();

                return macAclElement.ModifyMacACLWithPortBitmap(aclCreateHelper);
            }

            return new Scenario();
        }

        /// <summary>
        /// Same comparison as the bitmap variant, using flat per-port rules and GenerateScenario.
        /// </summary>
        private Scenario GetPDEModificationScenariosWithoutPortBitmap(
                        IMacAclEnabledElement macAclElement,
                        ICollection<IProtocolDependentElement> pdesToLoad,
                        ICollection<IProtocolDependentElement> pdesToUnload,
                        ICollection<PDEModificationInfo> pdesToModify,
                        IMeasuredModel measuredModel)
        {
            var measuredMacAcl = measuredModel.FindNetworkElement<MACACL>(Guid);
            var measuredNode = measuredModel.FindNetworkElement<IMacAclEnabledElement>(macAclElement.Address);

            if (measuredMacAcl != null && measuredNode != null)
            {
                var aclCreateHelper = new MACACLModifyHelper(macAclElement);
                aclCreateHelper.Service = Service;

                aclCreateHelper.ExpectedAllowRules = GetAllowedAclRulesForElement(macAclElement);
                aclCreateHelper.ExpectedEnabledPorts = GetEnabledPorts(macAclElement);

                aclCreateHelper.MeasuredAllowRules = measuredMacAcl.GetAllowedAclRulesForElement(measuredNode);
                aclCreateHelper.MeasuredEnabledPorts = measuredMacAcl.GetEnabledPorts(measuredNode);
                aclCreateHelper.VlanID = Service.GetVlanIdForElement(macAclElement);

                aclCreateHelper.DoPreparation();

                return macAclElement.GenerateScenario(aclCreateHelper);
            }

            return new Scenario();
        }

        /// <summary>
        /// Only the configured model registers for domain events, so protocols in the measured
        /// model do not answer cross-checks or LAG and QoS queries.
        /// </summary>
        protected internal override void EnableProtocol(ref MethodResult result)
        {
            base.EnableProtocol(ref result);

            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }
        }

        /// <summary>
        /// Marks this protocol as the enabled ACL protocol of the port when ACL is enabled for it in this service.
        /// </summary>
        /// <param name="domainEvent">An AclCrossCheck domain event.</param>
        /// <returns>Always true.</returns>
        public bool Handle(AclCrossCheck domainEvent)
        {
            // Claims the port only when it is dependent here, the event concerns this protocol's
            // service and the port is not a switch port; when the flag is off, EnabledAclProtocol
            // is left as it was.
            if (IsDependentElement(domainEvent.Port) && Service == domainEvent.Service && !domainEvent.Port.IsSwitchPort)
            {
                var methodResult = MethodResult.OK;
                var aclEnabled = GetPropertyValue<bool>(domainEvent.Port, typeof(ACLEnabledProperty).Name, ref methodResult);
                if (aclEnabled)
                {
                    domainEvent.EnabledAclProtocol = this;
                }
            }

            return true;
        }

        /// <summary>
        /// Requests recreation of the service when an added port has ACL enabled in this service.
        /// </summary>
        /// <param name="domainEvent">A NeedToRecreateService domain event.</param>
        /// <returns>True if recreation is needed.</returns>
        public bool Handle(INeedToRecreateServiceDomainEvent domainEvent)
        {
            // Only additions are considered: for those with ACL enabled on the port in this
            // service, the event is marked and true is returned, and every other case returns
            // false.
            var notModified = domainEvent.Modification == ModificationType.Added;
            if (notModified && IsDependentElement(domainEvent.Port) && Service == domainEvent.Service)
            {
                var methodResult = MethodResult.OK;
                var aclEnabled = GetPropertyValue<bool>(domainEvent.Port, typeof(ACLEnabledProperty).Name, ref methodResult);
                if (aclEnabled)
                {
                    domainEvent.RecreateNeeded = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This event occurs when there is a change in the LAG configuration: A port is added or removed.
        /// </summary>
        /// <param name="domainEvent">IsLagAffectingExistingProtocols domain event</param>
        /// <returns>always true</returns>
        public bool Handle(IIsLagAffectingExistingProtocols domainEvent)
        {
            // Compares the LAG's added ports by address with this protocol's enabled ports; for
            // example, adding P1 and P2 while P2 has ACL enabled reports P2 in
            // lagCreationFailedCannotUsePortUsedInACLProtocol.
            var enabledPorts = ElementNcExtensionMethods.ToAddressList(domainEvent.AddedPorts).Intersect(EnabledPorts).ToList();

            if (enabledPorts.Any())
            {
                var ports = enabledPorts.ToCommaSeparatedString();
                domainEvent.RaisedErrors.Add(new NCMethodResult(NCErrorCode.lagCreationFailedCannotUsePortUsedInACLProtocol,
                    ports, this));
            }

            return true;
        }

        /// <summary>
        /// This event is used by the LagPortHasConflictingSettings constraint check. It replies if the MacAcl protocol has
        /// been configured for the ports from the requesting protocol.
        /// </summary>
        /// <param name="domainEvent">The domain event</param>
        /// <returns>False when the requesting protocol is a MacAcl, otherwise true</returns>
        public bool Handle(IHasConflictingQoSSettings domainEvent)
        {
            // Only reply with this protocol, not for other MacAcls
            if (domainEvent.RequestingProtocol is MACACL)
            {
                return false;
            }

            // Enabled ports that also appear in PortsToCheck are appended to the event's
            // conflicting ports.
            var enabledPorts = EnabledPorts.Intersect(domainEvent.PortsToCheck);
            if (enabledPorts.Any())
            {
                domainEvent.ConflictingPorts.AddRange(enabledPorts.ToList());
            }

            return true;
        }

        /// <summary>
        /// Enable flag held per port; its default matches DEFAULT_ACL_ENABLED.
        /// </summary>
        [Serializable]
        public class ACLEnabledProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_ACL_ENABLED;
            }
        }

        /// <summary>
        /// List property whose entries have the form number,mac, as read by GetAllowedAclRules and
        /// written by SetAllowedAclRules.
        /// </summary>
        [Serializable]
        public class AllowedMACAddressesProperty : NCPropertyImplementation<string>
        {
        }

        /// <summary>
        /// Held on nodes, cards and ports; this class only reads the number before the first comma
        /// of each entry when collecting used rule numbers.
        /// </summary>
        [Serializable]
        public class DeniedMACAddressesProperty : NCPropertyImplementation<string>
        {
        }
    }
}
