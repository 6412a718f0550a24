/*
 * Models one MSTP instance of the network configurator: an instance id plus the virtual LANs it
 * serves and, through them, the RSTP nodes, ports and external LAN connections, each held as a
 * protocol-dependent element (PDE) that carries its own properties. The constructor adds the
 * VLANs, then Initialize fills in their nodes, ports and connections, and merge, child-added and
 * child-removed notifications keep those sets current. Getters and setters read and write
 * per-element values such as bridge ID, loop awareness, port priority, PortFast, link type, hello
 * time and link cost. LoadNCElement and UnloadNCElement turn those values into a Scenario for one
 * node. The instance with id 0 is the default one: it owns every RSTP port of its nodes, takes
 * over VLANs that other instances release, and can be neither deleted nor renamed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BELROBEX.Common;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator;
using System.Collections;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;

namespace BELROBEX.NetworkConfigurator.STP
{
    /// <summary>
    /// Handles the loop-awareness get and set domain events through the two Handle methods at the
    /// end. It only receives them between EnableProtocol, which registers it, and DisableProtocol,
    /// which unregisters it.
    /// </summary>
    public class MstpProtocol : NCProtocol, IDomainEventHandler<IGetNodeLoopAwareness>, IDomainEventHandler<ISetNodeLoopAwareness>
    {
#region properties

        /// <summary>
        /// Protocol-level property. It is keyed, like every property class here, by its type name
        /// (typeof(X).Name). The default 0 is the value that DefaultMstpProtocol treats as the
        /// default instance.
        /// </summary>
        public class InstanceIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INSTANCE_ID;
            }
        }

        /// <summary>
        /// Lives on the non-shared node PDE. The default 32768 is 0x8000, which appears in
        /// allowedBridgeIDs.
        /// </summary>
        public class BridgeIdentifierProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_BRIDGE_IDENTIFIER;
            }
        }

        /// <summary>
        /// Lives on the shared node PDE, which is the second PDE that InsertNetworkElement(INode)
        /// creates for each node.
        /// </summary>
        public class LoopAwarenessProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_LOOP_AWARENESS;
            }
        }

        /// <summary>
        /// Default 128 is a multiple of 16 within 0..255, so it passes the check in
        /// SetPortPriority.
        /// </summary>
        public class PortPriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PORT_PRIORITY;
            }
        }

        public class PortFastProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_PORTFAST;
            }
        }

        /// <summary>
        /// Default 200 is one of the only two values (100 and 200) that SetPortHelloTime accepts
        /// and LoadNCElement writes.
        /// </summary>
        public class PortHelloTimeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_HELLOTIME;
            }
        }

        /// <summary>
        /// Stored as an int and cast to MStpLinkType by GetMstpLinkType.
        /// </summary>
        public class LinkTypeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_LINKTYPE;
            }
        }

        /// <summary>
        /// Lives on external LAN PDEs. InsertConnection overwrites the default for external LANs
        /// with a known bandwidth.
        /// </summary>
        public class LinkCostProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_LINK_COST;
            }
        }

        /// <summary>
        /// Has no default override. CreatePropertiesForDependentElement never creates it, and
        /// GetDefaultDDMibPropertyValue returns default(T) for its name.
        /// </summary>
        public class UsedVIDProperty : NCPropertyImplementation<int>
        {
        }

#endregion properties

        /// <summary>
        /// Every step runs only while result is still successful. VLANs are added one at a time and
        /// adding stops at the first failure. InitProperties comes before SetInstanceId so the
        /// instance id property exists when it is written. ConfiguringState becomes Done only when
        /// all steps succeeded; otherwise it keeps whatever state the base constructor left.
        /// </summary>
        public MstpProtocol(INetworkElementContainer nc, string name, ICollection<IVirtualLan> virtualLanList, ref MethodResult result, bool checkProtocolExists = true) :
            base(nc, name, ProtocolTypeName, ref result, checkProtocolExists)
        {
            if (result.Success)
            {
                foreach (var virtLan in virtualLanList)
                {

                    // AddElementToProtocol skips InitializeVirtualLan while ConfiguringState is
                    // Creation, so nodes, ports and connections may not be filled here. The
                    // Initialize call below covers every VLAN either way.
                    AddElementToProtocol(virtLan, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }

            if (result.Success)
            {
                InitProperties();
                // Takes the smallest id from 0 to 64 not yet used by another protocol of the
                // family.
                SetInstanceId(LowestFreeInstanceNumber(), ref result);
                Initialize(ref result);
            }

            if (result.Success)
            {
                ConfiguringState = Protocol.ConfiguringState.Done;
            }
        }

        /// <summary>
        /// Used when loading from the database. It only registers the instance id property and
        /// marks the protocol Done; no VLANs or PDEs are added here.
        /// </summary>
        public MstpProtocol(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            InitProperties();
           ConfiguringState = Protocol.ConfiguringState.Done;
        }

        /// <summary>
        /// Creates an empty protocol with a known guid. Like the database constructor, it adds no
        /// VLANs and assigns no instance id.
        /// </summary>
        public MstpProtocol(INetworkElementContainer nc, string name, Guid guid) : base(nc, name, ProtocolTypeName, guid)
        {
            InitProperties();
            ConfiguringState = Protocol.ConfiguringState.Done;
        }

        /// <summary>
        /// The instance id is the only property held on the protocol itself. All per-element values
        /// live on PDEs and are created by CreatePropertiesForDependentElement.
        /// </summary>
        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new InstanceIdProperty()));
        }
        /// <summary>
        /// Registration happens before the base enable runs, so loop-awareness events can reach
        /// this instance once it is enabled. DisableProtocol undoes it.
        /// </summary>
        protected internal override void EnableProtocol(ref MethodResult result)
        {
            BELROBEX.Common.DomainEvents.Register(this);
            base.EnableProtocol(ref result);
        }

#region public static readonly

        /// <summary>
        /// LowestFreeInstanceNumber looks at ids 0 through 64 inclusive, while SetInstanceId
        /// accepts only -1 through 63.
        /// </summary>
        public static readonly int MAX_INSTANCE_ID = 64;

        private const int DEFAULT_INSTANCE_ID = 0;
        private const int DEFAULT_BRIDGE_IDENTIFIER = 32768;
        private const int DEFAULT_PORT_PRIORITY = 128;

        private const bool DEFAULT_PORTFAST = false;

        private const int DEFAULT_LINKTYPE = 0;

        /// <summary>
        /// Equals the cost InsertConnection computes for a bandwidth of 1000 (20000000 / 1000 =
        /// 20000).
        /// </summary>
        public const int DEFAULT_LINK_COST = 20000;

        private const bool DEFAULT_LOOP_AWARENESS = false;

        private const int DEFAULT_HELLOTIME = 200;

        /// <summary>
        /// Sixteen allowed bridge IDs, the multiples of 0x1000 from 0 to 0xF000. SetNodeBridgeId
        /// rejects anything else, for example 32769.
        /// </summary>
        private static int[] allowedBridgeIDs = new[]
        {0x00, 0x1000, 0x2000, 0x3000, 0x4000, 0x5000, 0x6000, 0x7000, 0x8000, 0x9000, 0xa000, 0xb000, 0xc000, 0xd000, 0xe000, 0xf000};

#endregion public static readonly

#region public readonly properties (from MstpProtocol Info class)


#region public readonly properties (generic over all network types)

        /// <summary>
        /// The class name is passed to the base constructor as the protocol type and used in
        /// LoadNCElement to find the node's other MSTP instances.
        /// </summary>
        public static string ProtocolTypeName
        {
            get { return typeof(MstpProtocol).Name; }
        }

#endregion public readonly properties (generic over all network types)

#region public functions

        /// <summary>
        /// Builds the 65 candidates 0..64, removes each id used in AllProtocolsInThisFamily, and
        /// returns the first that remains. Example: with ids 0, 1 and 3 in use it returns 2. If all
        /// 65 ids are taken, the list is empty and indexing it throws ArgumentOutOfRangeException.
        /// </summary>
        private int LowestFreeInstanceNumber()
        {
            var freeInst = new List<int>();
            for (var j = 0; j <= MAX_INSTANCE_ID; j++)
            {
                freeInst.Add(j);
            }
            foreach (MstpProtocol protocol in AllProtocolsInThisFamily)
            {
                freeInst.Remove(protocol.InstanceId);
            }
            return freeInst[0];
        }

        /// <summary>
        /// Copies another protocol's content into this one. First it initializes those VLANs of
        /// createdProtocol that are in allowedVirtualLans, which adds their nodes, ports and
        /// connections here but not the VLAN PDE itself. Then it copies bridge IDs, link costs,
        /// port priorities, PortFast, hello times and link types. That order matters: the later
        /// IsDependentElement checks pass only for elements the VLAN step has already added. Each
        /// stage runs only if the earlier ones succeeded, and the first failing setter ends the
        /// merge.
        /// </summary>
        internal void MergeProtocol(MstpProtocol createdProtocol, List<IVirtualLan> allowedVirtualLans, ref MethodResult result)
        {
            foreach (var virtLan in createdProtocol.VirtualLans)
            {
                if (allowedVirtualLans.Contains(virtLan))
                {
                    InitializeVirtualLan(virtLan, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }

            if (result.Success)
            {
                foreach (var bridge in createdProtocol.NodeBridgeIds)
                {
                    // Values for elements that are not dependents of this protocol are skipped
                    // silently rather than reported.
                    if (IsDependentElement(bridge.Key))
                    {
                        SetNodeBridgeId(bridge.Key, bridge.Value, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }

            if (result.Success)
            {
                foreach (var linkCost in createdProtocol.LinkCosts)
                {
                    if (IsDependentElement(linkCost.Key))
                    {
                        SetLinkCost(linkCost.Key, linkCost.Value, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }
            if (result.Success)
            {
                foreach (var portPriority in createdProtocol.PortPriorities)
                {
                    if (IsDependentElement(portPriority.Key))
                    {
                        SetPortPriority(portPriority.Key, portPriority.Value, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }
            if (result.Success)
            {
                foreach (var portFast in createdProtocol.PortFastValues)
                {
                    if (IsDependentElement(portFast.Key))
                    {
                        SetPortFastValue(portFast.Key, portFast.Value, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }
            if (result.Success)
            {
                foreach (var helloTime in createdProtocol.PortHelloTimes)
                {
                    if (IsDependentElement(helloTime.Key))
                    {
                        SetPortHelloTime(helloTime.Key, helloTime.Value, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }
            if (result.Success)
            {
                foreach (var linkType in createdProtocol.MstpLinkTypes)
                {
                    if (IsDependentElement(linkType.Key))
                    {
                        SetMstpLinkType(linkType.Key, linkType.Value, ref result);
                        if (!result.Success)
                        {
                            return;
                        }
                    }
                }
            }
        }

#endregion public functions

#region public properties of STP protocol class

        /// <summary>
        /// Recomputed from the service-address PDEs on every access. Callers that remove VLANs
        /// while iterating take a copy first.
        /// </summary>
        public List<IVirtualLan> VirtualLans
        {
            get { return GetDependentNetworkElements<IVirtualLan>(AddressType.ServiceAddress); }
        }

        /// <summary>
        /// The lookup's MethodResult is local and dropped, so a failed read cannot be told apart
        /// here from a stored value.
        /// </summary>
        public int InstanceId
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(InstanceIdProperty).Name, ref result);
            }
        }

        /// <summary>
        /// Checks only the range -1..63; for example, 64 is rejected. Uniqueness against other
        /// instances is checked separately by CheckFreeInstanceId. The debug log is written only
        /// when SetPropertyValue reports success.
        /// </summary>
        public void SetInstanceId(int newValue, ref MethodResult result)
        {
            if (newValue < -1 || newValue >= MAX_INSTANCE_ID)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.mstpIllegalInstanceIDNotAValidValue, newValue, 1, MAX_INSTANCE_ID));
                return;
            }

            if (SetPropertyValue(typeof(InstanceIdProperty).Name, newValue, ref result))
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "{0}: instance id = {1}", this, newValue);
            }
        }

        /// <summary>
        /// Checks validity of the given <paramref name="instanceId"/>
        /// </summary>
        /// <param name="instanceId">the instance ID to be checked</param>
        /// <param name="result">empty method result to be filled in case of failures</param>
        public void CheckFreeInstanceId(int instanceId, ref MethodResult result)
        {
            // Compares against every protocol of this type known to the type handler, except this
            // one. The first clash adds an error naming the other protocol and returns; a free id
            // leaves result untouched.
            foreach (var mstpProtocol in ProtocolTypeHandler.FindProtocols<MstpProtocol>(ProtocolType))
            {
                if (mstpProtocol != this && mstpProtocol.InstanceId == instanceId)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.mstpIllegalInstanceIdAlreadyUsedByOtherProtocol, instanceId,
                        mstpProtocol));
                    return;
                }
            }
        }

        /// <summary>
        /// Setting true forces id 0 without checking whether another instance already uses it.
        /// Setting false changes the id only if it is currently 0, moving it to the next free
        /// number. Errors from either setter are dropped.
        /// </summary>
        public bool DefaultMstpProtocol
        {
            get { return InstanceId == DEFAULT_INSTANCE_ID; }
            set
            {
                if (value)
                {
                    MethodResult result = MethodResult.OK;
                    SetInstanceId(DEFAULT_INSTANCE_ID, ref result);
                }
                else if (InstanceId == DEFAULT_INSTANCE_ID)
                {
                    MethodResult result = MethodResult.OK;
                    SetInstanceId(LowestFreeInstanceNumber(), ref result);
                }
            }
        }

        /// <summary>
        /// A plain as-cast, so the value is null when the handler is not an MstpProtocolType.
        /// </summary>
        internal MstpProtocolType MSTPProtocolTypeHandler
        {
            get
            {
                return ProtocolTypeHandler as MstpProtocolType;
            }
        }

#endregion public properties of STP protocol class

#region public properties of LAN election protocol

        /// <summary>
        /// Reading this has side effects. If no shared node PDEs exist yet, the getter creates one
        /// for each node that has a non-shared PDE and then reads again. Only shared PDEs
        /// contribute entries, and read errors are dropped.
        /// </summary>
        public Dictionary<INode, bool> NodeLoopAwarenesss
        {
            get
            {
                Dictionary<INode, bool> returnValue = new Dictionary<INode, bool>();
                MethodResult res = MethodResult.OK;
                var ncElements = GetDependentElements(AddressType.NodeAddress, true);
                if (ncElements.Count == 0)
                {
                    ncElements = GetDependentElements(AddressType.NodeAddress);
                    foreach (var protocolDependentElement in ncElements)
                    {
                        // NetworkElements[0] is the single element the non-shared PDE was created
                        // for, so the new shared PDE covers the same node.
                        AddProtocolDependentElement(protocolDependentElement.NetworkElements[0], true);
                    }
                    ncElements = GetDependentElements(AddressType.NodeAddress, true);
                }

                foreach (var protocolDependentElement in ncElements)
                {
                    if (protocolDependentElement.Shared)
                    {
                        returnValue.Add(protocolDependentElement.NcElement as Node,
                            (protocolDependentElement).GetPropertyValue<bool>(
                                typeof(LoopAwarenessProperty).Name, ref res));
                    }
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Reads from the shared node PDE (third argument true). Returns false when the PDE lookup
        /// fails, with the error left in result.
        /// </summary>
        public bool GetNodeLoopAwareness(INode node, ref MethodResult result)
        {
            var pde = GetProtocolDependentElement(node.Address, ref result, true);
            bool value = false;
            if (result.Success)
            {
                value = pde.GetPropertyValue<bool>(typeof(LoopAwarenessProperty).Name, ref result);
            }
            return value;
        }

        /// <summary>
        /// The old value is read with its own result, so a missing PDE does not mark the caller's
        /// result. In that case the old value counts as false. INodeLoopAwarenessChanged is raised
        /// only when the new value differs from that old value.
        /// </summary>
        public void SetNodeLoopAwareness(Node node, bool loopAwareness, ref MethodResult result)
        {
            MethodResult tempResult2 = MethodResult.OK;
            bool oldValue = GetNodeLoopAwareness(node, ref tempResult2);
            SetPropertyValue(node, typeof(LoopAwarenessProperty).Name, loopAwareness, ref result, true);
            if (oldValue != loopAwareness)
            {
                BELROBEX.Common.DomainEvents.Raise<INodeLoopAwarenessChanged>(new NodeLoopAwarenessChanged(node, loopAwareness));
            }
        }

        /// <summary>
        /// Returns all nodes with their Bridge ID from the dependent networkElements list. Ports are filtered.
        /// </summary>
        /// <returns>
        /// Returns a dictionary with Networknodes as Key and BridgeIDs as integers as values
        /// </returns>
        public Dictionary<Node, int> NodeBridgeIds
        {
            // Only non-shared node PDEs carry the bridge identifier; the shared ones, which hold
            // loop awareness, are skipped.
            get
            {
                var returnValue = new Dictionary<Node, int>();
                MethodResult res = MethodResult.OK;
                foreach (var protocolDependentElement in GetDependentElements(AddressType.NodeAddress))
                {
                    if (!protocolDependentElement.Shared)
                    {
                        returnValue.Add(protocolDependentElement.NcElement as Node,
                            (protocolDependentElement).GetPropertyValue<int>(
                                typeof(BridgeIdentifierProperty).Name, ref res));
                    }
                }
                
                return returnValue;
            }
        }

        /// <summary>
        /// Clears result before the lookup, so errors the caller had already collected are
        /// discarded. Returns -1 when the non-shared node PDE is not found.
        /// </summary>
        public int GetNetworkElementBridgeID(INode node, ref MethodResult result)
        {
            result.Clear();
            var pde = GetProtocolDependentElement(node.Address, ref result, false);
            int returnValue;
            if (result.Success)
            {
                returnValue = pde.GetPropertyValue<int>(typeof(BridgeIdentifierProperty).Name, ref result);
            }
            else
            {
                returnValue = -1;
            }
            return returnValue;
        }

        /// <summary>
        /// Clears result like GetNetworkElementBridgeID, but reads the shared node PDE and returns
        /// false when it is missing.
        /// </summary>
        public bool GetNetworkElementLoopAwarenes(INode node, ref MethodResult result)
        {
            result.Clear();
            var pde = GetProtocolDependentElement(node.Address, ref result, true);
            bool returnValue = false;
            if (result.Success)
            {
                returnValue = pde.GetPropertyValue<bool>(typeof(LoopAwarenessProperty).Name, ref result);
            }
            return returnValue;
        }

        /// <summary>
        /// Rejects IDs outside allowedBridgeIDs, then writes to the non-shared node PDE.
        /// </summary>
        public void SetNodeBridgeId(Node node, int bridgeId, ref MethodResult result)
        {
            if (!allowedBridgeIDs.Contains(bridgeId))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, bridgeId));
                return;
            }
            SetPropertyValue(node, typeof(BridgeIdentifierProperty).Name, bridgeId, ref result, false);
        }

#endregion public properties of LAN election protocol

#region public properties of port priority protocol

        /// <summary>
        /// This property returns all ports with their assigned priority. The return is a dictionary where the key
        /// is a port instance and the value an int.
        /// </summary>
        public Dictionary<INCPort, int> PortPriorities
        {
            // Keys come from every port-address PDE, so for the default instance they cover all
            // RSTP ports of its nodes. Each element is cast to IRstpPort by the foreach. One
            // MethodResult is shared across all reads, and its errors are dropped.
            get
            {
                var returnValue = new Dictionary<INCPort, int>();
                MethodResult result = MethodResult.OK;
                foreach (IRstpPort port in GetDependentNetworkElements<NCPort>(AddressType.PortAddress))
                {
                    returnValue.Add(port, GetPortPriority(port, ref result));
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Returns the port priority for a port from its dependent network elements. This cannot be used for ports
        /// that are not on a active network element.
        /// </summary>
        /// <param name="port">port for which the value should be returned</param>
        /// <param name="result">empty method result</param>
        /// <returns>Port Priority</returns>
        public int GetPortPriority(INCPort port, ref MethodResult result)
        {
            // Unlike GetNetworkElementBridgeID, this does not clear result first. Returns -1 when
            // the port PDE cannot be found.
            var pde = GetProtocolDependentElement(port.Address, ref result, false);
            int returnValue;
            if (result.Success)
            {
                returnValue = pde.GetPropertyValue<int>(typeof(PortPriorityProperty).Name, ref result);
            }
            else
            {
                returnValue = -1;
            }
            return returnValue;
        }

        public void SetPortPriority(INCPort port, int portPriority, ref MethodResult result)
        {
            // Accepts 0..255 in steps of 16, so the largest valid value is 240. For example, 128
            // passes, 130 fails because 130 % 16 = 2, and 256 fails the range check.
            if ((portPriority > 255) || (portPriority < 0) || (portPriority % 16 != 0))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, portPriority));
                return;
            }
            SetPropertyValue(port, typeof(PortPriorityProperty).Name, portPriority, ref result, false);
        }

#endregion public properties port priority protocol

#region public properties of didabled auto topology protocol

        public Dictionary<INCPort, MStpLinkType> MstpLinkTypes
        {
            get
            {
                var returnValue = new Dictionary<INCPort, MStpLinkType>();
                MethodResult result = MethodResult.OK;
                foreach (IRstpPort port in GetDependentNetworkElements<NCPort>(AddressType.PortAddress))
                {
                    returnValue.Add(port, GetMstpLinkType(port, ref result));
                }
                return returnValue;
            }
        }

        /// <summary>
        /// The stored int is cast straight to MStpLinkType. A failed PDE lookup returns Auto rather
        /// than an error value.
        /// </summary>
        public MStpLinkType GetMstpLinkType(INCPort port, ref MethodResult result)
        {
            var pde = GetProtocolDependentElement(port.Address, ref result, false);
            MStpLinkType returnValue;
            if (result.Success)
            {
                returnValue = (MStpLinkType)pde.GetPropertyValue<int>(typeof(LinkTypeProperty).Name, ref result);
            }
            else
            {
                returnValue = MStpLinkType.Auto;
            }

            return returnValue;
        }

        /// <summary>
        /// No validation. InsertNetworkElement(INCPort) chooses the value from the port's single
        /// connection.
        /// </summary>
        public void SetMstpLinkType(INCPort port, MStpLinkType newValue, ref MethodResult result)
        {
            SetPropertyValue(port, typeof(LinkTypeProperty).Name, (int)newValue, ref result, false);
        }

#endregion public properties of didabled auto topology protocol

#region public properties of port fast protocol

        /// <summary>
        /// Has one entry per port PDE, whatever its PortFast value. LoadNCElement relies on the
        /// keys alone to find ports that other instances manage.
        /// </summary>
        public Dictionary<INCPort, bool> PortFastValues
        {
            get
            {
                var returnValue = new Dictionary<INCPort, bool>();
                MethodResult result = MethodResult.OK;
                foreach (IRstpPort port in GetDependentNetworkElements<NCPort>(AddressType.PortAddress))
                {
                    returnValue.Add(port, GetPortFastValue(port, ref result));
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Returns false when the port PDE is missing.
        /// </summary>
        public bool GetPortFastValue(INCPort port, ref MethodResult result)
        {
            var pde = GetProtocolDependentElement(port.Address, ref result, false);
            bool returnValue;
            if (result.Success)
            {
                returnValue = pde.GetPropertyValue<bool>(typeof(PortFastProperty).Name, ref result);
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// No validation. InsertNetworkElement(INCPort) sets true for ports without exactly one
        /// connection.
        /// </summary>
        public void SetPortFastValue(INCPort port, bool newValue, ref MethodResult result)
        {
            SetPropertyValue(port, typeof(PortFastProperty).Name, newValue, ref result, false);
        }

#endregion public properties of port fast protocol

#region public properties of port hello time protocol

        public Dictionary<INCPort, int> PortHelloTimes
        {
            get
            {
                var returnValue = new Dictionary<INCPort, int>();
                MethodResult result = MethodResult.OK;
                foreach (IRstpPort port in GetDependentNetworkElements<NCPort>(AddressType.PortAddress))
                {
                    returnValue.Add(port, GetPortHelloTime(port, ref result));
                }
                return returnValue;
            }
        }

        /// <summary>
        /// On a failed lookup this returns DEFAULT_HELLOTIME (200) rather than -1, unlike the
        /// priority and link cost getters.
        /// </summary>
        public int GetPortHelloTime(INCPort port, ref MethodResult result)
        {
            var pde = GetProtocolDependentElement(port.Address, ref result, false);
            int returnValue;
            if (result.Success)
            {
                returnValue = pde.GetPropertyValue<int>(typeof(PortHelloTimeProperty).Name, ref result);
            }
            else
            {
                returnValue = DEFAULT_HELLOTIME;
            }
            return returnValue;
        }

        public void SetPortHelloTime(INCPort port, int newValue, ref MethodResult result)
        {
            // Only 100 and 200 are accepted; any other value, such as 150, adds
            // illegalProtocolPropertyValue and writes nothing.
            if ((newValue == 100) || (newValue == DEFAULT_HELLOTIME))
            {
                SetPropertyValue(port, typeof(PortHelloTimeProperty).Name, newValue, ref result, false);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, newValue));
            }
        }

#endregion public properties of port hello time protocol

#region public properties of path cost protocol

        /// <summary>
        /// Built from external LAN PDEs, with each key taken through an as-cast to IConnection.
        /// Read errors go to a local result and are dropped.
        /// </summary>
        public Dictionary<IConnection, int> LinkCosts
        {
            get
            {
                var returnValue = new Dictionary<IConnection, int>();
                MethodResult result = MethodResult.OK;
                foreach (var protocolDependentElement in GetDependentElements(AddressType.ExternalLanAddress))
                {
                    returnValue.Add((protocolDependentElement.NcElement as IConnection),
                        (protocolDependentElement).GetPropertyValue<int>(
                            typeof(LinkCostProperty).Name, ref result));
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Starts at -1. A null connection, or a failed PDE lookup, adds an unknownException error;
        /// in the lookup case it is added on top of the lookup's own error.
        /// </summary>
        public int GetLinkCost(IConnection externalLan, ref MethodResult result)
        {
            int returnValue = -1;
            if (externalLan != null)
            {
                var pde = GetProtocolDependentElement(externalLan.Address, ref result, false);
                {
                    if (result.Success)
                    {
                        returnValue = pde.GetPropertyValue<int>(typeof(LinkCostProperty).Name, ref result);
                    }
                    else
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ""));
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ""));
            }

            return returnValue;
        }

        /// <summary>
        /// No validation. InsertConnection derives the initial value from bandwidth.
        /// </summary>
        public void SetLinkCost(IConnection externalLan, int newCostValue, ref MethodResult result)
        {
            SetPropertyValue(externalLan, typeof(LinkCostProperty).Name, newCostValue, ref result, false);
        }

#endregion public properties of path cost protocol

#endregion public properties

#region propertyHandling

        #region private methods: Protocol filling

        /// <summary>
        /// Fills nodes, ports and connections for each VLAN that is already a dependent, stopping
        /// at the first VLAN whose initialization fails.
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            foreach (var virtLan in VirtualLans)
            {
                InitializeVirtualLan(virtLan, ref result);
                if (!result.Success)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Only nodes that are IRstpNode and not yet dependents are added; others are ignored
        /// without an error. Each node gets two PDEs: non-shared for the bridge ID and shared for
        /// loop awareness. Only the default instance also takes every RSTP port of the node; other
        /// instances get ports only through their VLANs.
        /// </summary>
        private void InsertNetworkElement(INode node)
        {
            if (!IsDependentElement(node))
            {
                IRstpNode asRstpNode = node as IRstpNode;
                if (asRstpNode != null)
                {
                    AddProtocolDependentElement(node, false);
                    AddProtocolDependentElement(node, true);

                    if (DefaultMstpProtocol)
                    {
                        foreach (var port in asRstpNode.PortList)
                        {
                            if (port is IRstpPort)
                            {
                                AddProtocolDependentElement(port, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every port of the node is removed and disabled before the node itself, so no port PDE is
        /// left pointing at a node this protocol no longer manages.
        /// </summary>
        private void RemoveNode(INode node)
        {
            if (IsDependentElement(node))
            {
                foreach (var port in node.PortList)
                {
                    DeleteProtocolDependentElement(port);
                    port.DisableProtocol(this);
                }
                DeleteProtocolDependentElement(node);
                node.DisableProtocol(this);
            }
        }


        /// <summary>
        /// Only a connection that is not yet a dependent is added. For an ExternalLan with non-zero
        /// bandwidth the cost is 20000000 / bandwidth in integer division: bandwidth 1000 gives
        /// 20000 and 100 gives 200000. Zero bandwidth is skipped to avoid dividing by zero, so that
        /// LAN keeps DEFAULT_LINK_COST. The setter's errors are not reported.
        /// </summary>
        private void InsertConnection(IConnection connection)
        {
            MethodResult result = MethodResult.OK;
            if (!IsDependentElement(connection))
            {
                AddProtocolDependentElement(connection, false);
                var externalLan = connection as ExternalLan;
                if (externalLan != null && externalLan.Bandwidth!=0)
                {
                    //Calculated cost based on IEEE 802.1D-2004, Table 17-1 Default Path Cost
                    SetLinkCost(connection, 20000000 / externalLan.Bandwidth, ref result);
                }
            }
        }

        /// <summary>
        /// Only IRstpPort ports not yet dependent are added. A port with exactly one connection
        /// gets a link type: Shared if that connection is Radio or joins more than two ports,
        /// otherwise PointToPoint. Example: a wired link between two ports becomes PointToPoint. A
        /// port with zero or several connections instead gets PortFast true and keeps the default
        /// link type.
        /// </summary>
        private void InsertNetworkElement(INCPort port, ref MethodResult result)
        {
            if (!IsDependentElement(port) && port is IRstpPort)
            {
                AddProtocolDependentElement(port, false);

                if (port.Connections.Count == 1)
                {
                    MStpLinkType myLinkType = MStpLinkType.Auto;

                    if ((port.Connections[0].ConnectionType == ConnectionTypes.Radio) ||
                        (port.Connections[0].PortList.Count > 2))
                    {
                        myLinkType = MStpLinkType.Shared;
                    }
                    else
                    {
                        myLinkType = MStpLinkType.PointToPoint;
                    }

                    SetMstpLinkType(port, myLinkType, ref result);
                }
                else
                {
                    SetPortFastValue(port, true, ref result);
                }
            }
        }

        /// <summary>
        /// Nodes are inserted before ports, so each port's node already has its PDEs. Node and
        /// connection insertion report no errors, while port insertion stops at the first failure.
        /// If result has already failed on entry, nothing is added.
        /// </summary>
        internal void InitializeVirtualLan(IVirtualLan virtLan, ref MethodResult result)
        {
            //3. Add all involved Nodes Elements(AddressType.NodeAddress) of the Virtual Lan from step one
            if (result.Success)
            {
                foreach (var networkNode in virtLan.GetInvolvedNodesToLoad())
                {
                    InsertNetworkElement(networkNode);
                }
            }

            //5. Add all involved Port(AddressType.PortAddress) of the Virtual Lan from step one
            if (result.Success)
            {
                foreach (var networkPort in virtLan.AllInvolvedPorts)
                {
                    InsertNetworkElement(networkPort, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }

            //7. Add all involved ExternalLan(AddressType.ExternalLanAddress) to the protocol
            if (result.Success)
            {
                foreach (var connection in virtLan.ConnectionList)
                {
                    InsertConnection(connection);
                }
            }
        }

        #endregion private methods: Protocol filling



        #region private methods: Protocol clearing


        /// <summary>
        /// Works on a copy of VirtualLans minus the VLAN being removed. Only ports and external
        /// LANs that no other VLAN of this instance still uses are dropped, and the default
        /// instance keeps its ports because it owns every port of its nodes. Nodes are not removed
        /// here. A non-default instance then hands the VLAN to the first protocol returned by
        /// GetDefaultProtocol, discarding errors from that hand-over.
        /// </summary>
        private void RemoveVirtualLan(IVirtualLan virtualLan)
        {
            var allVirtualLans = new List<IVirtualLan>(VirtualLans);
            if (VirtualLans.Contains(virtualLan))
            {
                allVirtualLans.Remove(virtualLan);

                //remove all ports in the virtual lan from the protocol that are not
                //contained in any other virtual lan of this protocol
                foreach (var port in virtualLan.AllInvolvedPorts)
                {
                    // Count() == 0 means no remaining VLAN of this protocol lists the port.
                    if (allVirtualLans.Where(otherVirtualLan => otherVirtualLan.AllInvolvedPorts.Contains(port)).Count() == 0 && !DefaultMstpProtocol)
                    {
                        DeleteProtocolDependentElement(port);
                        port.DisableProtocol(this);
                    }
                }
                //remove all ext lans in the virtual lan from the protocol that are not
                //contained in any other virtual lan of this protocol
                foreach (var extLan in virtualLan.ConnectionList)
                {
                    if (allVirtualLans.Where(otherVirtualLan => otherVirtualLan.ConnectionList.Contains(extLan)).Count() == 0)
                    {
                        DeleteProtocolDependentElement(extLan);
                        extLan.DisableProtocol(this);
                    }
                }

                DeleteProtocolDependentElement(virtualLan);
                virtualLan.DisableProtocol(this);

                if (!DefaultMstpProtocol)
                {
                    MethodResult result2 = MethodResult.OK;
                    var defaultProtocols = MSTPProtocolTypeHandler.GetDefaultProtocol(virtualLan);
                    if (defaultProtocols != null && defaultProtocols.Count > 0)
                    {
                        var defaultProtocol = (MstpProtocol)defaultProtocols[0];
                        defaultProtocol.AddElementToProtocol(virtualLan, ref result2);
                        virtualLan.EnableProtocol(defaultProtocol, ref result2);
                    }
                }   
            }
        }

#endregion private methods: Protocol clearing

#region overridden methods from NCProtocol

        /// <summary>
        /// A VLAN may belong to at most one MSTP instance, while nodes, ports and external LANs may
        /// belong to any number. All other address types allow none.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            int returnValue = 0;

            if (element.AddressType == AddressType.ServiceAddress
                && element.Address.AddressSubtype == AddressSubtypes.VLAN)
            {
                returnValue = 1;
            }
            else if (element.AddressType == AddressType.NodeAddress
                || element.AddressType == AddressType.ExternalLanAddress
                || element.AddressType == AddressType.PortAddress)
            {
                returnValue = Int32.MaxValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Adds a IElementNC dependent element to a protocol. If it is a list structure (like virtualLan) it
        /// will add all dependent elements recursivly within the structure
        /// </summary>
        /// <param name="element">element to add to the protocol instance (protocol instance and owning managed object must have already the same protocol type)</param>
        /// <param name="result">empty method result to be filled in case of failures</param>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            // A VLAN that is already a dependent gets two errors: the more-than-one-instance error
            // here and cannotAddElementToProtocol from the else branch. The else branch also runs
            // when result had already failed on entry. While ConfiguringState is Creation, only
            // the VLAN PDE is added. Element types other than VLANs and nodes are ignored without
            // an error.
            if (element.AddressType == AddressType.ServiceAddress && element is IVirtualLan)
            {
                var virtLan = element as IVirtualLan;
                //1. Check that virtual lan was not already part of this protocol
                if (IsDependentElement(virtLan))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddAVirtualLanToMoreThanOneMstpProtocols, virtLan));
                }
                //2. Add virtual lan to protocol
                if (result.Success)
                {
                    AddProtocolDependentElement(virtLan);

                    if (ConfiguringState != Protocol.ConfiguringState.Creation)
                    {
                        InitializeVirtualLan(virtLan, ref result);
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
                }
            }
            // A node-address element that is not a Node cannot be added and is reported as an
            // error.
            if (element.AddressType == AddressType.NodeAddress)
            {
                Node networkElement = element as Node;
                if (networkElement != null)
                {
                    InsertNetworkElement(networkElement);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
                }
            }
        }

        /// <summary>
        /// Removes instance of a IElementNC from protocol. If it is a list structure (like virtualLan) it
        /// will remove all dependent elements recursivly within the structure
        /// </summary>
        /// <param name="element">element to remve from the protocol instance</param>
        /// <param name="result">empty method result to be filled in case of failures</param>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            // RemoveVirtualLan already deletes and disables the VLAN when it was a dependent; the
            // two calls after it also cover the case where it was not. Nodes go through
            // RemoveNode. Other address types are ignored, and result is never written.
            if (element.AddressType == AddressType.ServiceAddress)
            {
                var virtLan = element as IVirtualLan;
                RemoveVirtualLan(virtLan);
                DeleteProtocolDependentElement(element);
                element.DisableProtocol(this);
            }
            else if (element.AddressType == AddressType.NodeAddress)
            {
                var networkElement = element as INode;
                RemoveNode(networkElement);
            }
        }


        /// <summary>
        /// Iterates over a copy because RemoveVirtualLan changes VirtualLans. For a non-default
        /// instance, each VLAN passes to the default protocol before the base disable runs.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            BELROBEX.Common.DomainEvents.Unregister(this);
            foreach(var virtLan in new List<IVirtualLan>(VirtualLans))
            {
                RemoveVirtualLan(virtLan);
            }
            base.DisableProtocol();
        }

        /// <summary>
        /// Properties are created only for single-element lists; anything else gets an empty list.
        /// Node PDEs split by the shared flag: non-shared holds the bridge ID and shared holds loop
        /// awareness. Ports get four properties and external LANs get link cost.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList,
            bool shared)
        {
            var returnValue = new List<IProperty>();
            if (elementList.Count == 1)
            {
                IElementNc element = elementList[0];
                if (element.AddressType == AddressType.NodeAddress)
                {
                    if (!shared)
                    {
                        returnValue.Add(new GenericNCProperty<int>(null,
                            new BridgeIdentifierProperty()));
                    }
                    else
                    {
                        returnValue.Add(new GenericNCProperty<bool>(null,
                            new LoopAwarenessProperty()));
                    }
                }
                else if (element.AddressType == AddressType.PortAddress)
                {
                    returnValue.Add(new GenericNCProperty<int>(null,
                        new PortPriorityProperty()));
                    returnValue.Add(new GenericNCProperty<bool>(null,
                        new PortFastProperty()));
                    returnValue.Add(new GenericNCProperty<int>(null,
                        new LinkTypeProperty()));
                    returnValue.Add(new GenericNCProperty<int>(null,
                        new PortHelloTimeProperty()));
                }
                else if (element.AddressType == AddressType.ExternalLanAddress)
                {
                    returnValue.Add(new GenericNCProperty<int>(null,
                        new LinkCostProperty()));
                }
            }
            return returnValue;
        }

        /// <summary>
        /// LoadNCElement and UnloadNCElement (below) build the whole scenario of an instance
        /// themselves, so the scenario steps of the base class add nothing.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario(element.Address, true);
        }

        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Like the load and unload cases, modifications and PDE changes return a fresh Scenario
        /// for the element's address and leave the real work to LoadNCElement.
        /// </summary>
        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address, true);
        }

        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> modifiedPdes, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Builds the device scenario for one node in a fixed order. It covers the protocol and
        /// type-handler data, then VLAN mapping (non-default instances only), node bridge ID or
        /// loop awareness, external LANs touching the node, and per-port settings of this node's
        /// dependent ports. Ports of the node that this instance does not manage are then forced
        /// off. One result is shared by all reads: the bridge-ID and loop-awareness getters clear
        /// it, the port getters do not.
        /// </summary>
        public override Scenario LoadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel)
        {
            var networkElement = element as INode;
            Scenario returnValue = new Scenario(networkElement.Address, true);
            IRstpNode rstpNode = networkElement as IRstpNode;

            returnValue.Combine(DDMibFactoryProtocolHelper<MstpProtocol>.LoadProtocol(element, this));
            returnValue.Combine(ProtocolTypeHandler.LoadElement(networkElement));

            if (!DefaultMstpProtocol)
            {
                // Load all VLANs of this instance
                foreach (var pde in GetDependentElements(AddressType.ServiceAddress))
                {
                    // A null VLan means the virtual LAN is not used on this node, so it is neither
                    // loaded nor mapped to the instance.
                    VLan usedNodeVLan = ((pde.NcElement) as IVirtualLan).GetUsedVLanForNode(networkElement);
                    if (usedNodeVLan != null)
                    {
                        returnValue.Combine(DDMibFactoryProtocolHelper<MstpProtocol>.LoadProtocolDependentElement(element, pde, this));
                        returnValue.Combine(RstpProtocolDDMibHandler.LoadVLANToInstance(rstpNode, this, usedNodeVLan));
                    }
                }
            }

            foreach (var pde in GetDependentElements(AddressType.NodeAddress))
            {
                // Selects this node's two PDEs. The non-shared one supplies the bridge ID and the
                // shared one supplies loop awareness, and both are read fresh.
                if ((pde.NcElement as Node) == networkElement)
                {
                    returnValue.Combine(DDMibFactoryProtocolHelper<MstpProtocol>.LoadProtocolDependentElement(element,
                        pde, this));
                    if (pde.Shared == false)
                    {
                        // Can't use the Bridge ID loaded from the initial loading. The network might have been scanned again (old Bridge ID) or Bridge ID might have gotten changed on the device (new Bridge ID).
                        int bridgeId = GetNetworkElementBridgeID(networkElement, ref result);
                        if (result.Success)
                        {
                            returnValue.Combine(RstpProtocolDDMibHandler.LoadNodeBridgeID(rstpNode, this, bridgeId));
                        }
                    }
                    else
                    {
                        // Can't use the Loop Awareness loaded from the initial loading. The network might have been scanned again (old Loop Awareness) or Loop Awareness might have gotten changed on the device (new Loop Awareness).
                        bool LoopAwareness = GetNetworkElementLoopAwarenes(networkElement, ref result);
                        if (result.Success)
                        {
                            returnValue.Combine(RstpProtocolDDMibHandler.LoadDdmibNodeLoopAwarenes(rstpNode, this, LoopAwareness));
                        }
                    }
                }
            }

            // Load properties of path cost PDE
            foreach (var pde in GetDependentElements(AddressType.ExternalLanAddress))
            {
                var connection = pde.NcElement as IConnection;
                if (connection != null && connection.ConnectedNodes.Contains(networkElement))
                {
                    returnValue.Combine(DDMibFactoryProtocolHelper<MstpProtocol>.LoadProtocolDependentElement(element, pde, this));
                }
            }
            // Starts with every port of the node. Ports handled as dependents below are removed,
            // and the rest are candidates for being forced off.
            List<INCPort> remainingPortsOfDevice = new List<INCPort> (networkElement.PortList);
            var portPriorityPDEs = GetDependentElements(AddressType.PortAddress);
            foreach (var pde in portPriorityPDEs)
            {
                var port = pde.NcElement as INCPort;
                // Virtual ports are skipped, so they stay in remainingPortsOfDevice; the final
                // loop excludes them again.
                if ((port.Node == networkElement) && !(port is IVirtualPort))
                {
                    returnValue.Combine(DDMibFactoryProtocolHelper<MstpProtocol>.LoadProtocolDependentElement(element,
                            pde, this));

                    remainingPortsOfDevice.Remove(port);
                    returnValue.Combine(RstpProtocolDDMibHandler.LoadPortForcedState(rstpNode, port as IRstpPort, this, true));
                    MStpLinkType linkType = GetMstpLinkType(port, ref result);
                    if (result.Success)
                    {
                        returnValue.Combine(RstpProtocolDDMibHandler.LoadLinkType(rstpNode, port as IRstpPort, this, linkType));
                    }

                    bool portFast = GetPortFastValue(port, ref result);
                    if (result.Success)
                    {
                        returnValue.Combine(RstpProtocolDDMibHandler.LoadPortFast(rstpNode, port as IRstpPort, this, portFast));
                    }

                    int portPriority = GetPortPriority(port, ref result);
                    if (result.Success)
                    {
                        returnValue.Combine(RstpProtocolDDMibHandler.LoadPortPriority(rstpNode, port as IRstpPort, this, portPriority));
                    }

                    int portHelloTime = GetPortHelloTime(port, ref result);
                    if (result.Success)
                    {
                        // Only 100 or 200 reach the device, matching the values SetPortHelloTime
                        // accepts.
                        if ((portHelloTime == 100 || portHelloTime == DEFAULT_HELLOTIME))
                        {
                            returnValue.Combine(RstpProtocolDDMibHandler.LoadPortHelloTime(rstpNode, port as IRstpPort, this, portHelloTime));
                        }
                    }

                    // Only a port with exactly one connection has a link cost, read from that
                    // connection's external LAN PDE.
                    if (port.Connections.Count == 1)
                    {
                        int linkCost = GetLinkCost(port.Connections[0], ref result);
                        if (result.Success)
                        {
                            returnValue.Combine(RstpProtocolDDMibHandler.LoadLinkCost(rstpNode, port as IRstpPort, this, linkCost));
                        }
                    }
                    
                }
            }
            // Additionally force state on non-dependent ports of other MSTP protocols to prevent looping issues.
            List<MstpProtocol> deviceProtocols = networkElement.GetEnabledProtocols<MstpProtocol>(ProtocolTypeName);
            // Collects each distinct port that any non-default MSTP instance enabled on this node
            // has as a dependent. Having a PortFast entry is enough, whatever its value, since
            // PortFastValues lists every port PDE.
            List<IRstpPort> portsWithAssignedPortFast = new List<IRstpPort>();
            foreach (MstpProtocol mstpProtocol in deviceProtocols)
            {
                if (!mstpProtocol.DefaultMstpProtocol)
                {
                    foreach (IRstpPort port in mstpProtocol.PortFastValues.Keys)
                    {
                        if (!portsWithAssignedPortFast.Contains(port))
                        {
                            portsWithAssignedPortFast.Add(port);
                        }
                    }
                }
            }

            // This shuts down all ports without assigned PortFast value on other MST Protocols as it would cause unwanted Looping issues.
            foreach (var port in remainingPortsOfDevice)
            {
                var rstpPort = port as IRstpPort;
                // A leftover port is forced off only if it is an RSTP port, not a router port, not
                // virtual, and not managed by another non-default instance.
                if (rstpPort != null && !rstpPort.IsRouterPort && !(rstpPort is IVirtualPort) && !portsWithAssignedPortFast.Contains(rstpPort))
                {
                    returnValue.Combine(RstpProtocolDDMibHandler.LoadPortForcedState(rstpNode, rstpPort as IRstpPort, this, false));
                }
            }
            return returnValue;
        }


        /// <summary>
        /// For the default instance only the protocol data is unloaded. A non-default instance also
        /// unloads its MST instance from the node, reloads the type handler's element data, and
        /// unmaps every VLAN the node uses.
        /// </summary>
        public override Scenario UnloadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel,
            INetworkConfigurator nc)
        {
            var networkElement = element as INode;
            Scenario returnValue = new Scenario(networkElement.Address, true);

            returnValue.Combine(DDMibFactoryProtocolHelper<MstpProtocol>.UnloadProtocol(element, this));

            if (!DefaultMstpProtocol)
            {
                var rstpNode = networkElement as IRstpNode;
                var mstList = new List<int>();
                returnValue.Combine(rstpNode.UnloadMstInstance(InstanceId, mstList));
                returnValue.Combine(ProtocolTypeHandler.LoadElement(networkElement));


                foreach (var pde in GetDependentElements(AddressType.ServiceAddress))
                {
                    VLan usedNodeVLan = ((pde.NcElement) as IVirtualLan).GetUsedVLanForNode(networkElement);
                    if (usedNodeVLan != null)
                    {
                        returnValue.Combine(RstpProtocolDDMibHandler.UnloadVLANFromInstance(rstpNode, this, usedNodeVLan));
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Lists nine property names. UsedVIDProperty is included even though no PDE created here
        /// carries it.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string> (new[]
            {
               typeof(InstanceIdProperty).Name,
               typeof(BridgeIdentifierProperty).Name,
               typeof(PortPriorityProperty).Name,
               typeof(LinkTypeProperty).Name,
               typeof(LinkCostProperty).Name,
               typeof(UsedVIDProperty).Name,
               typeof(PortFastProperty).Name,
               typeof(PortHelloTimeProperty).Name,
               typeof(LoopAwarenessProperty).Name,
            });
        }

        /// <summary>
        /// Maps each known property name to its constant through Convert.ChangeType. Unmatched
        /// names, including UsedVIDProperty, fall back to default(T). Neither pde nor ddmibVersion
        /// affects the result.
        /// </summary>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            T defaultValue;
            defaultValue = default(T);

            if (propertyName == typeof(InstanceIdProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_INSTANCE_ID, typeof(T));
            }
            else if (propertyName == typeof(BridgeIdentifierProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_BRIDGE_IDENTIFIER, typeof(T));
            }
            else if (propertyName == typeof(PortPriorityProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_PORT_PRIORITY, typeof(T));
            }

            else if (propertyName == typeof(LoopAwarenessProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_LOOP_AWARENESS, typeof(T));
            }
            else if (propertyName == typeof(LinkTypeProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_LINKTYPE, typeof(T));
            }
            else if (propertyName == typeof (LinkCostProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_LINK_COST, typeof(T));
            }
            else if (propertyName == typeof(PortFastProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_PORTFAST, typeof (T));
            }
            else if (propertyName == typeof(PortHelloTimeProperty).Name)
            {
                defaultValue = (T)Convert.ChangeType(DEFAULT_HELLOTIME, typeof(T));
            }

            return defaultValue;
        }

        #region overridden methods: overrides from NCProtocol

        //In case of a ChildAdd to a virtual lan do the automatic add to protocol
        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            // The base handler runs first. A child added to a VLAN is taken in only if not yet a
            // dependent: a port brings its node along, and a connection brings its ports as plain
            // PDEs without link-type or PortFast setup. For the default instance, any child of a
            // node is added. The branches are independent, and all errors are discarded.
            MethodResult result2;

            base.NotifyDependentElementChildAdded(dependentElement, addedChild);

            if (dependentElement is IVirtualLan)
            {
                if (!IsDependentElement(addedChild))
                {
                    result2 = MethodResult.OK;

                    //add from port to protocol
                    //1. Check if port already managed by protocol, if not add port to protocol
                    //2. Add shared instance of connection to port
                    var asPort = addedChild as INCPort;
                    if (asPort != null)
                    {
                        if (!IsDependentElement(asPort.Node))
                        {
                            //NetworkElement not yet managed by protocol!
                            InsertNetworkElement(asPort.Node);
                            asPort.Node.EnableProtocol(this, ref result2);
                        }

                        InsertNetworkElement(asPort, ref result2);
                        addedChild.EnableProtocol(this, ref result2);
                    }

                    //add connection to Protocol
                    //1. Add connection
                    //2. Foreach (port on connection) add port
                    var asConnection = addedChild as IConnection;
                    if (asConnection != null)
                    {
                        InsertConnection(asConnection);
                        asConnection.EnableProtocol(this, ref result2);
                        foreach (var port in asConnection.PortList)
                        {
                            if (!IsDependentElement(port))
                            {
                                AddProtocolDependentElement(port, false);
                                port.EnableProtocol(this, ref result2);
                            }
                        }
                    }
                }
            }

            if (dependentElement is Node && DefaultMstpProtocol)
            {
                var result = MethodResult.OK;
                AddProtocolDependentElement(addedChild);
                addedChild.EnableProtocol(this, ref result);
            }

            //Add Port to protocol NCVersion 3.0
            if (dependentElement is IConnection)
            {
                var port = addedChild as INCPort;
                // A port joining a connection first makes sure its node is managed, then gets link
                // type or PortFast through InsertNetworkElement. No EnableProtocol call is made in
                // this branch.
                if (port != null && !IsDependentElement(port.Node))
                {
                    InsertNetworkElement(port.Node);
                }
                if (port != null)
                {
                    var result = MethodResult.OK;
                    InsertNetworkElement(port, ref result);
                }
            }
        }

        //In case of a ChildRemove to a virtual lan do the automatic remove from protocol
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            // A port removed from a node always loses its PDE. A port removed from a VLAN loses it
            // only in non-default instances, because the default instance keeps every node port.
            // Neither case calls DisableProtocol.
            base.NotifyDependentElementChildRemoved(dependentElement, removedChild);
            if (dependentElement.AddressType == AddressType.NodeAddress && removedChild.AddressType == AddressType.PortAddress)
            {
                DeleteProtocolDependentElement(removedChild);
            }
            if (dependentElement.AddressType == AddressType.ServiceAddress
                 && removedChild.AddressType == AddressType.PortAddress && !DefaultMstpProtocol)
            {
                DeleteProtocolDependentElement(removedChild);
            }
        }

#endregion overridden methods: overrides from NCProtocol

#endregion overridden methods from NCProtocol

#region overridden methods: derived from protocol

        /// <summary>
        /// The default instance always allows auto-removal. A non-default instance refuses it for
        /// external LANs and VLANs with an error and allows it for other element types.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            // When a protocol is removed from node via cancel, because a service of this protocol was added
            // to the virtual LAN first (e.g. by PortSetup), ensure cancel is still possible. Otherwise
            // autoRemove of protocol will not work because PropertyContainer restores old values, but protocol is still null.
            bool returnValue = true;
            if (!DefaultMstpProtocol)
            {
                if (elementNc.AddressType == AddressType.ExternalLanAddress
                    || elementNc.AddressType == AddressType.ServiceAddress)
                {
                    result.AddErrorCode(new NCMethodResult(
                        NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst,
                        elementNc, this));
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The default instance is refused even if the base already allowed deletion, and the error
        /// is added on top of any the base reported.
        /// </summary>
        public override bool DeleteAllowed(ref MethodResult result)
        {
            var returnValue = base.DeleteAllowed(ref result);
            if (DefaultMstpProtocol)
            {
               returnValue = false;
               result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotDeleteDefaultMSTPInstance));
            }
            return returnValue;
        }

        /// <summary>
        /// For the default instance the name stays fixed. Passing the same name returns false with
        /// no error; a different name adds an error.
        /// </summary>
        public override bool SetName(string newValue, ref MethodResult result)
        {
            bool returnValue = false;
            if (DefaultMstpProtocol)
            {
                //Name can not be changed
                if (!Name.Equals(newValue))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalModificationForDefaultMSTPInstance, Address));
                }
            }
            else
            {
                returnValue = base.SetName(newValue, ref result);
            }

            return returnValue;
        }

#endregion overridden methods: derived from protocol

        #region monitoring

        /// <summary>
        /// Each involved node contributes node-wide values plus bridge priority and regional root
        /// for this instance. For instance 0 the ports come from all port PDEs. For other instances
        /// they come per VLAN, so AddPort is called once for each VLAN that contains a port. result
        /// is not used.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var monitoringData = new RstpMonitoringData();
            var monitoringHandler = new RstpMonitoringDataHandler(monitoringData);

            foreach (Node node in GetAllInvolvedNodes())
            {
                IRstpNode rstpNode = node as IRstpNode;
                var forwardTime = rstpNode.GetNetworkElementForwardTimeMonitoringProperty(rstpNode);
                var maxAging = rstpNode.GetNetworkElementMaxAgingMonitoringProperty(rstpNode);
                var regionName = rstpNode.GetNetworkElementRegionMonitoringProperty(rstpNode);
                var revision = rstpNode.GetNetworkElementRevisionMonitoringProperty(rstpNode);
                
                var bridgePriority = rstpNode.GetNetworkElementBridgePriorityMonitoringProperty(InstanceId);
                var macAddress = rstpNode.GetNetworkElementMacAddressMonitoringProperty(rstpNode);
                var regionalRoot = rstpNode.GetNetworkElementBridgeRegionalRootMonitoringProperty(InstanceId);

                monitoringHandler.AddNode(node.Address, forwardTime, maxAging, regionName, revision, bridgePriority, macAddress, regionalRoot);
            }

            if (InstanceId == 0) //MST0 = stp
            {

                foreach (var port in PortPriorities.Keys)
                {
                    IRstpNode rstpNode = port.Node as IRstpNode;
                    var portState = rstpNode.GetPortStateMonitoringProperty(port, InstanceId);
                    var portRole = rstpNode.GetPortRoleMonitoringProperty(port, InstanceId);
                    var portPathCost = rstpNode.GetPortPathCostMonitoringProperty(port, InstanceId);
                    var portPriority = rstpNode.GetPortPriorityMonitoringProperty(port, InstanceId);
                    var portLinkType = rstpNode.GetPortLinkTypeMonitoringProperty(port);

                    monitoringHandler.AddPort(port.Address, portState, portRole, portPathCost,portPriority, portLinkType);
                }
            }
            else //MSTx
            {
                foreach (var virtualLan in VirtualLans)
                {
                    monitoringHandler.AddVlan(virtualLan.Address);

                    foreach (var port in virtualLan.AllInvolvedPorts)
                    {
                        IRstpNode rstpNode = port.Node as IRstpNode;
                        var portState = rstpNode.GetPortStateMonitoringProperty(port, InstanceId);
                        var portRole = rstpNode.GetPortRoleMonitoringProperty(port, InstanceId);
                        var portPathCost = rstpNode.GetPortPathCostMonitoringProperty(port, InstanceId);
                        var portPriority = rstpNode.GetPortPriorityMonitoringProperty(port, InstanceId);
                        var portLinkType = rstpNode.GetPortLinkTypeMonitoringProperty(port);

                        monitoringHandler.AddPort(port.Address, portState, portRole, portPathCost, portPriority, portLinkType);
                    }
                }
            }

            return monitoringData;
        }

        /// <summary>
        /// Writes the value into the event before checking success. When the PDE lookup fails, the
        /// value is false and the method returns false.
        /// </summary>
        public bool Handle(IGetNodeLoopAwareness domainEvent)
        {
            MethodResult result = MethodResult.OK;
            domainEvent.LoopAware = GetNodeLoopAwareness(domainEvent.Node, ref result);
            if (!result.Success)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true whether or not the set succeeded. It also raises AddProtocolToSave with
        /// this protocol's address after every set.
        /// </summary>
        public bool Handle(ISetNodeLoopAwareness domainEvent)
        {
            MethodResult result = MethodResult.OK;
            SetNodeLoopAwareness(domainEvent.Node, domainEvent.LoopAware, ref result);
            BELROBEX.Common.DomainEvents.Raise<IAddProtocolToSave>(new AddProtocolToSave(Address));
            return true;
        }
        
        #endregion
    }
}
#endregion propertyHandling
