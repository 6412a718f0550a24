/*
 * Base class for services that carry traffic in a VLAN. It keeps one default VLAN for the whole
 * service and, for each element, an auto VLAN, a user VLAN and an interface ID, and it works out
 * which VLAN ID applies to each element. ReserveService inserts the nodes, fixes their auto VLAN
 * IDs with a checker picked by the concrete type name, then reserves each node, and each
 * reservation runs FindVlans. Validation checks the VLAN IDs against reserved service VLANs and
 * against other VLAN services on the same backend port. After the base steps, the default VLAN is
 * reserved on or released from loadable cards, and MSTP checks are passed on as domain events.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Service
{
    public abstract class VlanService : ServiceNC, IVlanService
    {
        #region AddressableProperties

        /// <summary>
        /// Per-node auto VLAN, created only for node addresses in
        /// CreatePropertiesForNetworkElement. Transit elements and port-based port owners use it in
        /// GetVlanIdForElement, and FindVlans fills it when it is zero or less.
        /// </summary>
        private class AutoVlanProperty : NCPropertyImplementation<int> { }
        /// <summary>
        /// Defaults to -1 until SetVlanInterfaceIdForElement writes a value.
        /// </summary>
        private class VlanInterfaceIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return -1; }
        }
        #region VlanTranslationProperties

        /// <summary>
        /// Per-node user VLAN. On a port-owning node of a VLAN-based service, a positive value
        /// overrides DefaultVlan, and a value that differs from DefaultVlan counts as VLAN
        /// translation in HasVlanTranslation.
        /// </summary>
        private class UserVlanProperty : NCPropertyImplementation<int> { }
        private class DefaultVlanProperty : NCPropertyImplementation<int> { }
        /// <summary>
        /// Backs MeasuredServiceHasVlanTranslation. CopyToMeasuredElement stores the computed
        /// translation state here, so a measured copy can answer HasVlanTranslation without
        /// per-node user VLANs.
        /// </summary>
        private class UseVlanTranslationProperty : NCPropertyImplementation<bool> { }

        /// <summary>
        /// The ingress and egress conversion properties default to false, Keep or -1. They are
        /// protected and not registered by InitProperties here.
        /// </summary>
        protected class IngressPortConvertUntaggedToVlan : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return false; }
        }
        protected class IngressPortConvertPrioritytaggedToVlan : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return false; }
        }
        protected class IngressPortConvertDoubletaggedToVlan : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return false; }
        }
        /// <summary>
        /// Integer property whose value is a ConvertTagMode cast to int; GetEnums gives the
        /// value-to-label map the property exposes.
        /// </summary>
        protected class EgressPortConvertTagMode : NCPropertyImplementation<int>
        {
            public enum ConvertTagMode
            {
                Keep,
                Untag,
                PriorityTag,
                DoubleTag,
                OtherTag,
                AddTag
            }
            /// <summary>
            /// Static initializer, so each label is translated once, when this nested type is first
            /// initialized, not on each GetEnums call.
            /// </summary>
            static Dictionary<int, string> enumToString = new Dictionary<int, string>()
            {
                {(int)ConvertTagMode.Keep, GuiTranslation.Translate("Keep", ModuleType.Default)},
                {(int)ConvertTagMode.Untag, GuiTranslation.Translate("UnTag", ModuleType.Default)},
                {(int)ConvertTagMode.PriorityTag, GuiTranslation.Translate("PriorityTag", ModuleType.Default)},
                {(int)ConvertTagMode.DoubleTag, GuiTranslation.Translate("DoubleTag", ModuleType.Default)},
                {(int)ConvertTagMode.OtherTag, GuiTranslation.Translate("OtherTag", ModuleType.Default)},
                {(int)ConvertTagMode.AddTag, GuiTranslation.Translate("AddTag", ModuleType.Default)}
            };
            /// <summary>
            /// Keep is the first enum member, so the default stored value is 0.
            /// </summary>
            private static int egressPortConvertTagModeDefault = (int)ConvertTagMode.Keep;

            public override int GetDefaultValue()
            {
                return egressPortConvertTagModeDefault;
            }

            public override Dictionary<int, string> GetEnums()
            {
                return enumToString;
            }
        }
        /// <summary>
        /// Defaults to -1 until a value is set.
        /// </summary>
        protected class EgressPortConvertVlanId : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        #endregion VlanTranslationProperties
        #endregion

        /// <summary>
        /// Marker value outside the 802.1Q VLAN ID range (1 to 4094). FindVlans writes it for port
        /// owners of port-based services, NodesHaveInvalidAutoVlanId rejects it, and VlanInfoString
        /// does not show it as a VLAN ID.
        /// </summary>
        public const int NO_VLAN = 4097;
        /// <summary>
        /// Lowest auto VLAN that NodesHaveInvalidAutoVlanId accepts; 2999 is flagged and 3000
        /// passes.
        /// </summary>
        public const int AUTO_VLAN_RANGE_START = 3000;

        protected VlanService(INetworkElementContainer networkConfigurator, string serviceName)
            : base(networkConfigurator, serviceName)
        {
        }

        protected VlanService(INetworkElementContainer networkConfigurator, int databaseId)
            : base(networkConfigurator, databaseId)
        {
        }

        #region Overridable Addressable Properties

        /// <summary>
        /// Service-wide VLAN. A value above zero makes the service VLAN based (see IsVlanBased),
        /// and ports without a positive user VLAN use it.
        /// </summary>
        public int DefaultVlan
        {
            get { return GetPropertyValue<DefaultVlanProperty, int>(); }
            set
            {
                // UpdateServiceGuid runs only when SetPropertyValue returns true.
                if (SetPropertyValue<DefaultVlanProperty, int>(value))
                {
                    UpdateServiceGuid();
                }
            }
        }

        #endregion

        /// <summary>
        /// Registers the service-level properties that DefaultVlan and
        /// MeasuredServiceHasVlanTranslation read and write. The base properties are registered
        /// first.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(new GenericNCProperty<int>(this, new DefaultVlanProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new UseVlanTranslationProperty()));
        }

        /// <summary>
        /// Auto and user VLAN properties exist only on nodes, and the interface ID exists only on
        /// VLAN-enabled MELREMEX elements.
        /// </summary>
        public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            var properties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);

            if (networkElement.AddressType == AddressType.NodeAddress)
            {
                properties.Add(new GenericNCProperty<int>(propertyContainer, new AutoVlanProperty()));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new UserVlanProperty()));
            }

            if (networkElement is IVlanEnabledMELREMEXElement)
            {
                properties.Add(new GenericNCProperty<int>(propertyContainer, new VlanInterfaceIdProperty()));
            }

            return properties;
        }

        /// <summary>
        /// The base result is kept and not short-circuited, so a base error and a reserved-VLAN
        /// error can both be reported. The reserved-range error carries the configured index limits
        /// and E-Tree root and leaf IDs from the app settings.
        /// </summary>
        public override bool IsValidService(ref MethodResult result)
        {
            bool success = base.IsValidService(ref result);
            int vid = DefaultVlan;

            if (NetworkConfigurator.IsReservedServiceVlan(vid))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidVlanId,
                    vid,
                    Address,
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMin"),
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMax"),
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId"),
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId")));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Errors are first collected in a fresh local result, so the returned bool reflects only
        /// this check (base plus port checks), not errors already in the caller's result. All of
        /// them are then merged into that result.
        /// </summary>
        public override bool ValidVlanConfiguration(ref MethodResult result)
        {
            var res = MethodResult.OK;
            base.ValidVlanConfiguration(ref res);
            // Auto VLAN IDs are fixed first for top-level, non-local services, so the port checks
            // below see the fixed values.
            if (!IsChildService && !IsLocalService) CheckAndUpdateVlanIds(AllInvolvedNodes);

            // Only user-selectable ports are checked. Each one uses the VLAN resolved for its load
            // owner, not for its node.
            foreach (var port in InsertedPorts.Where(p => p.IsUserSelectable))
            {
                var vlanIdForElement = GetVlanIdForElement(port.LoadOwner);
                IsValidVlanForPort(port, vlanIdForElement, ref res);
            }

            result.AddErrorCodes(res);
            return res.Success;
        }

        /// <summary>
        /// Returns true for a node with no inserted ports. It stops at the first failing port, and
        /// each port's error details go into a throwaway result.
        /// </summary>
        public bool IsValidVlanForNode(INode node, int vid)
        {
            bool success = true;
            foreach (var port in GetInsertedPorts(node, false))
            {
                MethodResult res = MethodResult.OK;
                success = IsValidVlanForPort(port, vid, ref res);
                if (!success) break;
            }
            return success;
        }

        /// <summary>
        /// A node whose vlanId is taken is still accepted only when this service is the one using
        /// it and usedNoWhere is false. With usedNoWhere true, any node reporting the ID as taken
        /// fails.
        /// </summary>
        public bool IsValidAutoVlanForAllInvolvedNodes(int vlanId, bool usedNoWhere = false)
        {
            foreach (var node in AllInvolvedNodes)
            {
                IVlanService vlanService;
                if (!node.IsFreeAutoVlanId(vlanId, out vlanService))
                {
                    if (usedNoWhere || this != vlanService)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every node from index 1 on must have the same auto VLAN as node 0, at least
        /// AUTO_VLAN_RANGE_START and not NO_VLAN. Node 0 is covered through equality: [2999, 2999]
        /// fails on node 1's range check, [3005, 3005] passes and [3005, 3010] fails. With fewer
        /// than two nodes the loop never runs and the result is false.
        /// </summary>
        public bool NodesHaveInvalidAutoVlanId()
        {
            for (int i = 1; i < AllInvolvedNodes.Count; i++)
            {
                var vlanIdFirstNode = GetAutoVlan(AllInvolvedNodes[0]);
                var node = AllInvolvedNodes[i];
                var vlanIdCurrentNode = GetAutoVlan(node);
                if (vlanIdFirstNode != vlanIdCurrentNode || vlanIdCurrentNode < AUTO_VLAN_RANGE_START || vlanIdCurrentNode == NO_VLAN)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsValidVlanForPort(INCPort port, int vid, ref MethodResult result)
        {
            bool success = true;

            // when parent service and if we have a dot1d port or a virtual port we do not get the vlanId this service uses on this port
            if (IsParentService)
            {
                if (port.IsSwitchPort || port.IsVirtualPort) return true;
            }
            // Any other VLAN service on the same backend port that resolves the same VID for this
            // port's load owner is a clash. One error is added per clashing service, and checking
            // goes on to the reserved-range test, so all problems are reported.
            var otherServices = port.GetServicesOnBackendPort<IVlanService>().Where(service => service != this && service.GetVlanIdForElement(port.LoadOwner) == vid);
            foreach (var otherService in otherServices)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vlanAlreadyInuseInPort, vid, port.Address, otherService.Address));
                success = false;
            }
            if (NetworkConfigurator.IsReservedServiceVlan(vid))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidVlanId,
                    vid,
                    Address,
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMin"),
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMax"),
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId"),
                    NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId")));
                success = false;
            }

            return success;
        }

        /// <summary>
        /// The order matters. The nodes are inserted, then their auto VLANs are fixed, then each
        /// node is reserved, which runs FindVlans. FindVlans only fills auto VLANs of zero or less,
        /// so values set by the checker survive.
        /// </summary>
        public override void ReserveService(ICollection<INode> nodeList, ref MethodResult result)
        {
            AddNodes(nodeList);
            CheckAndUpdateVlanIds(nodeList);
            ReserveNodes(nodeList, ref result);
            base.ReserveService(nodeList, ref result);
        }

        protected virtual void CheckAndUpdateVlanIds(ICollection<INode> nodeList)
        {
            // The checker is resolved by the concrete class name, so each subclass needs a checker
            // registered under its own type name. Each returned pair gives an element and the auto
            // VLAN to write to it.
            var vlanIdChecker = IoContainer.Container.GetInstanceOfTypeByName<IAutoVlanIdChecker>(GetType().Name);
            foreach (var result in vlanIdChecker.CheckAndFixAutoVlanIds(nodeList, this))
            {
                SetAutoVlan(result.Key, result.Value);
            }
        }

        private void ReserveNodes(ICollection<INode> nodeList, ref MethodResult result)
        {
            foreach (var node in nodeList)
            {
                ReserveNode(node, ref result);
            }
        }

        private void AddNodes(ICollection<INode> nodeList)
        {
            foreach (var node in nodeList)
            {
                InsertNetworkElement(node);
            }
        }

        /// <summary>
        /// Zero or a negative DefaultVlan means the service is port based.
        /// </summary>
        public override bool IsVlanBased
        {
            get { return (DefaultVlan > 0); }
        }

        public int GetAutoVlan(IElementNc element)
        {
            return GetPropertyValue<AutoVlanProperty, int>(element);
        }

        public void SetAutoVlan(IElementNc element, int value)
        {
            SetPropertyValue<AutoVlanProperty, int>(element, value);
        }

        private void SetVlanInterfaceIdForElement(IElementNc element, int value)
        {
            SetPropertyValue<VlanInterfaceIdProperty, int>(element, value);
        }

        private int GetUserVlan(IElementNc element)
        {
            return GetPropertyValue<UserVlanProperty, int>(element);
        }

        public void SetUserVlan(IElementNc element, int value)
        {
            SetPropertyValue<UserVlanProperty, int>(element, value);
        }

        /// <summary>
        /// Measured services compare load owners with Equals; otherwise the element must be the
        /// same instance. A non-owner, such as a transit node, gets its auto VLAN. For a port owner
        /// with DefaultVlan 100, a user VLAN of 0 gives 100 and a user VLAN of 200 gives 200. In a
        /// port-based service the owner gets its auto VLAN.
        /// </summary>
        public override int GetVlanIdForElement(IElementNc element)
        {
            bool elementIsNotPortOwner;
            if (IsMeasured)
                elementIsNotPortOwner = !GetLoadOwnersForAllPorts().Any(l => l.Equals(element));
            else
                elementIsNotPortOwner = !GetLoadOwnersForAllPorts().Any(l => l == element);

            if (elementIsNotPortOwner)
                return GetAutoVlan(element);

            // at node level...
            if (IsVlanBased)
            {
                int vlan = GetUserVlan(element);
                if (vlan > 0) return vlan;
                return DefaultVlan;
            }
            else
            {
                return GetAutoVlan(element);
            }
        }

        /// <summary>
        /// A new dictionary keyed by inserted node is built on every access. ToDictionary throws if
        /// the same node appears twice.
        /// </summary>
        public Dictionary<INode, int> NodeUserVlans
        {
            get { return InsertedNodes.ToDictionary(node => node, GetUserVlan); }
        }

        public Dictionary<INode, int> NodeAutoVlans
        {
            get { return InsertedNodes.ToDictionary(node => node, GetAutoVlan); }
        }

        /// <summary>
        /// Measured services return the stored flag. Otherwise, with DefaultVlan 100 and user VLANs
        /// {0, 100, 200}, the 200 makes this true, while 0 and 100 alone would not.
        /// </summary>
        public bool HasVlanTranslation
        {
            get
            {
                if (IsMeasured)
                    return MeasuredServiceHasVlanTranslation;
                return NodeUserVlans.Select(kvp => kvp.Value).Any(vlan => vlan > 0 && vlan != DefaultVlan);
            }
        }
        internal bool MeasuredServiceHasVlanTranslation
        {
            get { return GetPropertyValue<UseVlanTranslationProperty, bool>(); }
            set { SetPropertyValue<UseVlanTranslationProperty, bool>(value); }
        }

        /// <summary>
        /// Collects the distinct VLANs resolved for each inserted port's node, then sorts them. A
        /// single ID of 0 or NO_VLAN, or no ports at all, gives " port based"; two or more IDs give
        /// the multiple-VLAN text listing them in order.
        /// </summary>
        public virtual string VlanInfoString
        {
            get
            {
                var vlanList = new List<int>();
                foreach (var port in InsertedPorts)
                {
                    vlanList.AddIfNotInList(GetVlanIdForElement(port.Node));
                }
                vlanList.Sort();
                if (vlanList.Count == 1)
                {
                    var vlanId = vlanList.First();
                    if (vlanId != 0 && vlanId != VlanService.NO_VLAN)
                        return (" with VLAN ID " + vlanId);
                }
                if (vlanList.Count > 1)
                    return " with multiple vlans (" + vlanList.ToSeparatedString(",") + ")";
                return " port based";
            }
        }

        /// <summary>
        /// The base version returns the one VLAN resolved for the node; subclasses may report more.
        /// </summary>
        public virtual List<int> GetUsedVlanIdsFor(INode node)
        {
            return new List<int> { GetVlanIdForElement(node) };
        }

        /// <summary>
        /// Only MPLS nodes whose auto VLAN is zero or less are filled. A node that owns an inserted
        /// port gets NO_VLAN when the service is port based and is left unchanged when VLAN based,
        /// since its VLAN comes from the user or default VLAN. A node without ports takes the next
        /// free index from its own ServiceVlanIndices.
        /// </summary>
        public virtual void FindVlans(ref MethodResult result)
        {
            var nodesWithoutVLANAssignment = GetAssociatedElements<IMPLSNode>().Where(node => GetAutoVlan(node) <= 0);

            foreach (var node in nodesWithoutVLANAssignment)
            {
                if (InsertedPorts.Any(port => port.Node == node))
                {
                    if (!IsVlanBased)
                    {
                        SetAutoVlan(node, NO_VLAN);
                    }
                }
                else
                {
                    SetAutoVlan(node, node.ServiceVlanIndices.GetNextAvailable());
                }
            }
        }

        /// <summary>
        /// FindVlans scans all associated nodes, not just this one, so reserving one node can also
        /// fill gaps on others.
        /// </summary>
        public override void ReserveNode(INode node, ref MethodResult result)
        {
            base.ReserveNode(node, ref result);
            FindVlans(ref result);
        }

        /// <summary>
        /// The card reservation is passed to ExecuteIfSucces on the same result, so it depends on
        /// the state of that result after the base step.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            result.ExecuteIfSucces(ReserveVlanIdsForAllLoadableCards);
        }

        public override void DoPostCreationActions(ref MethodResult result)
        {
            base.DoPostCreationActions(ref result);
            result.ExecuteIfSucces(ReserveVlanIdsForAllLoadableCards);
        }

        public override void DoPostDeletionActions(ref MethodResult result)
        {
            base.DoPostDeletionActions(ref result);
            result.ExecuteIfSucces(UnReserveVlanIdsFromAllLoadableCards);
        }

        /// <summary>
        /// Cards that held old ports whose load owner is not the node are released first. Then
        /// every currently loadable card is reserved again, so a card still in the service ends up
        /// reserved and a dropped card stays released.
        /// </summary>
        public override void DoPostModificationActions(List<INCPort> oldPortList, ref MethodResult result)
        {
            base.DoPostModificationActions(oldPortList, ref result);
            result.ExecuteIfSucces(() =>
            {
                var cardsWhichHadPortsRemoved = oldPortList.Where(p => p.Card != null && !p.LoadOwner.Equals(p.Node)).Select(p => p.Card).Distinct().ToList();
                UnReserveVlanIdsFromLoadableCards(cardsWhichHadPortsRemoved);
                ReserveVlanIdsForAllLoadableCards();
            });
        }

        private void ReserveVlanIdsForAllLoadableCards()
        {
            // Measured services reserve nothing here; the release path has no such check.
            if (IsMeasured)
                return;
            // A loadable card is a card that is its own load owner.
            var loadableCards = AllInvolvedCards.Where(c => c.LoadOwner.Equals(c));
            ReserveVlanIdsForLoadableCards(loadableCards);
        }

        private void ReserveVlanIdsForLoadableCards(IEnumerable<ICard> cards)
        {
            // Only DefaultVlan is reserved for each card, keyed by card and service; per-node user
            // or auto VLANs are not reserved here.
            foreach (var loadableCard in cards)
                HierarchicalIdManager.ReserveId(loadableCard, this, DefaultVlan);
        }

        private void UnReserveVlanIdsFromAllLoadableCards()
        {
            var loadableCards = AllInvolvedCards.Where(c => c.LoadOwner.Equals(c));
            UnReserveVlanIdsFromLoadableCards(loadableCards);
        }

        private void UnReserveVlanIdsFromLoadableCards(IEnumerable<ICard> cards)
        {
            foreach (var loadableCard in cards)
                HierarchicalIdManager.UnReserveId(loadableCard, this, DefaultVlan);
        }

        /// <summary>
        /// Resolved from the container under the name "VLANId" on every access.
        /// </summary>
        private IHierarchicalIdManager<ICard, IService> HierarchicalIdManager
        {
            get
            {
                return IoContainer.Container.GetInstanceOfTypeByName<IHierarchicalIdManager<ICard, IService>>(
                   "VLANId");
            }
        }

        /// <summary>
        /// Only Ethernet wizard data for a non-child service is checked. Handlers of the raised
        /// event fill evt.Result, and its errors and success become this method's. Every other case
        /// returns true.
        /// </summary>
        public override bool CanModify(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            bool success = true;
            var ethernetDataHandler = wizardDataHandler as IDatahandlerServiceWizardEthernet;
            if (ethernetDataHandler != null && !wizardDataHandler.IsChildService)
            {
                var evt = new MSTPServiceCheckIncompleteVlansDomainEvent(this, ethernetDataHandler);
                BELROBEX.Common.DomainEvents.Raise(evt);
                result.AddErrorCodes(evt.Result);
                success = evt.Result.Success;
            }
            return success;
        }

        /// <summary>
        /// Builds a map from each newly added port (in the wizard but not in PortList) to the VLANs
        /// it will carry. For non-parent VLAN-based wizard data that is the wizard's default VLAN;
        /// otherwise it is the port's list from GetPortVlanIdList, looked up by address. Ports with
        /// no entry are left out of the map.
        /// </summary>
        public override void CheckForIllegalMstpRegionModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            var ethernetDataHandler = wizardDataHandler as IDatahandlerServiceWizardEthernet;
            Dictionary<INCPort, List<int>> mstpPortVlans = new Dictionary<INCPort, List<int>>();
            if (ethernetDataHandler != null && !IsChildService)
            {
                var addedPorts =
                    Owner.FindElements<INCPort>(wizardDataHandler.InsertedPorts, ref result).Except(PortList).ToList();
                foreach (var addedPort in addedPorts)
                {
                    if (!ethernetDataHandler.IsParentService && ethernetDataHandler.VlanBased)
                    {
                        mstpPortVlans.Add(addedPort, new List<int>() { ethernetDataHandler.DefaultVlan });
                    }
                    else
                    {
                        var portVlanDictionary = ethernetDataHandler.GetPortVlanIdList();
                        // SingleOrDefault throws if two entries share the address. A missing entry
                        // yields the default pair, which the next check skips.
                        var kvp = portVlanDictionary.SingleOrDefault(kvp1 => addedPort.Address.Equals(kvp1.Key));
                        if (!kvp.Equals(default(KeyValuePair<Address, List<int>>)))
                        {
                            mstpPortVlans.Add(addedPort, kvp.Value);
                        }
                    }
                }
                var mstpModificationResolutions = new List<MstpModificationResolution>();
                // Each requested MSTP modification must target a card holding one of the mapped
                // ports, or an added port. If the port lookup failed or no ports were added,
                // nothing is resolved.
                if (result.Success && addedPorts.Any())
                {
                    foreach (var mstPModificationInfo in wizardDataHandler.MstpModifications)
                    {
                        INetworkElementElementNc element = null;
                        if (mstPModificationInfo.ElementAddress.AddressType == AddressType.CardAddress)
                        {
                            var card = Owner.FindElement<ICard>(mstPModificationInfo.ElementAddress);
                            if (card.PortList.Intersect(mstpPortVlans.Keys).Any())
                            {
                                element = card;
                            }
                        }
                        else if (mstPModificationInfo.ElementAddress.AddressType == AddressType.PortAddress)
                        {
                            var port = Owner.FindElement<INCPort>(mstPModificationInfo.ElementAddress);
                            if (addedPorts.Contains(port))
                            {
                                element = port;
                            }
                        }
                        // The element also stays null for an address that is neither a card nor a
                        // port, so such a modification is reported as invalid.
                        if (element == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInvalidModification, mstPModificationInfo.ElementAddress, mstPModificationInfo.SelectedRegion));
                        }
                        else
                        {
                            mstpModificationResolutions.Add(new MstpModificationResolution(element, mstPModificationInfo.SelectedRegion));
                        }
                    }
                }
                // The event is raised whenever the result is still successful, even with no added
                // ports. Conflicting regions go back to the wizard, and newly affected MSTP
                // elements are appended with a null region unless already listed.
                if (result.Success)
                {
                    var evt = new VlanServiceMstpModificationDomainEvent(this, addedPorts, mstpPortVlans, mstpModificationResolutions);
                    BELROBEX.Common.DomainEvents.Raise(evt);
                    wizardDataHandler.ConflictingMstpRegions = evt.Regions;
                    foreach (var element in evt.AddedMstpElements)
                    {
                        if (!wizardDataHandler.MstpModifications.Any(m => m.ElementAddress.Equals(element.Address)))
                        {
                            wizardDataHandler.MstpModifications.Add(new MstpModificationInfo(element.Address, null));
                        }
                    }
                    result.AddErrorCodes(evt.Result);
                }
            }
        }

        /// <summary>
        /// Freezes the computed translation state into the copy's flag. The copy's
        /// HasVlanTranslation reads that flag because it is measured.
        /// </summary>
        protected internal override void CopyToMeasuredElement(IElementNc copy, IElementNc element, INetworkElementContainer neContainer)
        {
            base.CopyToMeasuredElement(copy, element, neContainer);
            var copyVlanService = copy as VlanService;
            if (copyVlanService != null)
            {
                copyVlanService.MeasuredServiceHasVlanTranslation = HasVlanTranslation;
            }
        }

        /// <summary>
        /// VlanId is filled only for VLAN-based services; for port-based ones it stays as the base
        /// set it.
        /// </summary>
        public override QosNodeData GetQosDataForNode(INode node, bool withOverhead)
        {
            QosNodeData data = base.GetQosDataForNode(node, withOverhead);
            if (IsVlanBased)
            {
                data.VlanId = GetVlanIdForElement(node);
            }
            return data;
        }

        /// <summary>
        /// Only nodes can force a reload here; other elements return false. A node needs a full
        /// reload when its resolved VLAN differs between the old service (matched by address) and
        /// this one, for example 100 before and 200 after. Otherwise the base decides.
        /// </summary>
        public override bool NeedsFullReloadForModification(IElementNc element, IService oldService)
        {
            var node = element as INode;
            if (node != null)
            {
                int newVlan = GetVlanIdForElement(node);
                var oldVlanService = oldService as VlanService;
                var oldNode = oldService.AllInvolvedNodes.FirstOrDefault(n => n.Address.Equals(node.Address));
                // If vlan can not be calculated due to broken service there is no need to check for deleted services
                // node can be null if we have a node move transaction
                if (oldVlanService == null || oldNode == null)
                    return true;
                int oldVlan = oldVlanService.GetVlanIdForElement(oldNode);
                if (oldVlan != newVlan)
                    return true;
                return base.NeedsFullReloadForModification(node, oldService);
            }
            return false;
        }
    }
}
