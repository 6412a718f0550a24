/*
 * Creates, reads and modifies virtual router instances on network elements through a step-based
 * wizard. VRFWizard picks a new step handler for the step named in the data handler. Each handler
 * reads its input from an IVrfDataHandler, reports problems by adding error codes to the shared
 * MethodResult, and writes its output back to the same data handler. Handlers derived from
 * VrfInstanceStepHandler first call FindElements, which resolves the existing router, its owner
 * element and the chosen ports and VLANs into properties for later code. The create and modify
 * steps then check the addresses against other protocols, apply the changes to the VirtualRouter,
 * sync router ports with spanning tree, and write the router's final state back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    /// <summary>
    /// Wizard entry point: maps each wizard step to a handler and sets whether that step's changes
    /// are committed.
    /// </summary>
    public class VRFWizard : NCWizard<IVrfDataHandler, IVirtualRouter>
    {
        /// <summary>
        /// Evaluates to the class name, so WizardName and any lookup by WizardType use the same
        /// string.
        /// </summary>
        public static string WizardType
        {
            get
            {
               return typeof(VRFWizard).Name;
            }
        }

        /// <summary>
        /// Registers the VirtualRouter protocol type with the owner's protocol factory under
        /// VirtualRouter.ProtocolTypeName. The VrfProtocolType passed in is bound to the same
        /// configurator, and registration happens each time a wizard is constructed.
        /// </summary>
        public VRFWizard(Interface.INetworkConfigurator owner)
            : base(owner)
        {
            owner.ProtocolFactory.RegisterProtocolType(VirtualRouter.ProtocolTypeName, typeof(VirtualRouter), new VrfProtocolType(owner));
        }

        /// <summary>
        /// Returns a new handler object on every call, so no handler state carries over between
        /// steps. CommitChanges is reset to false first and set to true only for createVrfInstance,
        /// modifyVrfInstance and ModifyServiceIP, the steps that change configuration.
        /// </summary>
        public override WizardStepHandler<IVrfDataHandler, IVirtualRouter> FindHandler(IVrfDataHandler wizardDataHandler)
        {
            CommitChanges = false;
            switch (wizardDataHandler.WizardStep)
            {
                case VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration:
                    return new RetrieveVRFStep(Owner);
                case VrfDataHandler.VrfWizardStep.createVrfInstance:
                    CommitChanges = true;
                    return new CreateVRFStep(Owner);
                case VrfDataHandler.VrfWizardStep.getAvailableOwners:
                    return new RetrieveAvailableNodes(Owner);
                case VrfDataHandler.VrfWizardStep.getAvailableVLANs:
                    return new RetrieveAvailableVirtualLans(Owner);
                case VrfDataHandler.VrfWizardStep.getAvailableRouterPorts:
                    return new RetrieveAvailableRouterPorts(Owner);
                case VrfDataHandler.VrfWizardStep.modifyVrfInstance:
                    CommitChanges = true;
                    return new ModifyVRFStep(Owner);
                case VrfDataHandler.VrfWizardStep.GetL3View:
                    return new GetL3ViewStep(Owner);
                case VrfDataHandler.VrfWizardStep.CheckRouterName:
                    return new CheckRouterName(Owner);
                case VrfDataHandler.VrfWizardStep.CheckIpAddresses:
                    return new CheckIpAddresses(Owner);
                case VrfDataHandler.VrfWizardStep.CheckRouterPortsAndVlansSelection:
                    return new CheckRouterPortsAndVlansSelection(Owner);
                case VrfDataHandler.VrfWizardStep.RetrieveRoutingRules:
                    return new RetrieveRoutingRulesWizardStep(Owner);
                case VrfDataHandler.VrfWizardStep.RetrieveVrfWithTableIndexes:
                    return new RetrieveVrfWithTableIndexesWizardStep(Owner);
                case VrfDataHandler.VrfWizardStep.GetProtocolIPAddressesForService:
                    return new GetProtocolIPAddressesForServiceWizardStep(Owner);
                case VrfDataHandler.VrfWizardStep.ModifyServiceIP:
                    CommitChanges = true;
                    return new ModifyServiceIPWizardStep(Owner);
            }
            // Any step not listed above gets no handler.
            return null;
        }

        /// <summary>
        /// Wraps the raw wizard data so the step handlers can use typed VRF properties.
        /// </summary>
        public override IVrfDataHandler GetWizardDataHandler(BELROBEX.WCFWizardData wizardData)
        {
            return new VrfDataHandler(wizardData);
        }

        public override string WizardName
        {
            get { return WizardType; }
        }
    }

    /// <summary>
    /// Fetches the layer 3 view, keyed by element address, and stores it on the data handler. It
    /// never adds errors to result.
    /// </summary>
    public class GetL3ViewStep : WizardStepHandler<IVrfDataHandler, IVirtualRouter>
    {
        public GetL3ViewStep(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var helper = new L3Helper(this.NetworkConfigurator);
            Dictionary<Address, L3Vrf> view = helper.GetL3View();
            wizardDataHandler.L3View = view;
        }
    }

    /// <summary>
    /// Shared base for the steps that work on one virtual router. It resolves the owner, ports and
    /// VLANs and provides the helpers that copy settings between the router and the data handler.
    /// </summary>
    abstract class VrfInstanceStepHandler : WizardStepHandler<IVrfDataHandler, IVirtualRouter>
    {
        /// <summary>
        /// Both start null. Later code relies on this: a null Protocol means no existing router was
        /// loaded, which is the create case.
        /// </summary>
        protected VrfInstanceStepHandler(Interface.INetworkConfigurator nc)
            : base(nc)
        {
            LoadOwner = null;
            Protocol = null;
        }

        /// <summary>
        /// Set by FindElements only when an owner address is present and resolves to a VRF-capable
        /// element.
        /// </summary>
        protected IVRFEnabledElement LoadOwner { get; private set; }
        /// <summary>
        /// Set by FindElements only if the owner checks pass. The property stays null when
        /// validation stops earlier, so callers must allow for null.
        /// </summary>
        protected List<IVrfPort> RouterPorts { get; private set; }
        /// <summary>
        /// Set by FindElements only after all router ports pass, and otherwise stays null.
        /// </summary>
        protected List<IVrfEnabledInterface> VirtualLans { get; private set; }

        /// <summary>
        /// Validates the request in stages and stops at the first failing stage. The stages are:
        /// the existing router (if any), the owner element and name length, the inserted router
        /// ports, then the inserted VLANs. Each stage runs only while result is still successful.
        /// The resolved objects are stored in Protocol, LoadOwner, RouterPorts and VirtualLans for
        /// the calling step.
        /// </summary>
        protected void FindElements(IVrfDataHandler wizardDataHandler, ref MethodResult result)
        {

            var vlanSettings = wizardDataHandler.VirtualLanSettings;
            var portSettings = wizardDataHandler.RouterPortSettings;
            var ipAddresses = new List<IPAddressHelper>();

            // When editing an existing router, its own load owner replaces whatever SelectedOwner
            // the client sent.
            if (wizardDataHandler.CreatedVRFInstance != null)
            {
                Protocol = FindElement<VirtualRouter>(wizardDataHandler.CreatedVRFInstance);
                if (Protocol == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedVRFInstance));
                    return;
                }
                wizardDataHandler.SelectedOwner = Protocol.LoadOwner.GetElementAddress();
            }

            // If no owner is selected, LoadOwner stays null and no error is raised. The retrieve
            // steps then return empty lists.
            if (result.Success && wizardDataHandler.SelectedOwner != null)
            {
                var temp = FindElement<IElementNc>(wizardDataHandler.SelectedOwner);
                if (temp == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.SelectedOwner));
                }
                else
                {
                    // The `as` cast yields null when the element exists but cannot host a VRF.
                    // That case is reported just below as an unsupported protocol.
                    LoadOwner = temp as IVRFEnabledElement;
                    // check to make sure VRF Name is not too long for the device
                    if (LoadOwner != null && wizardDataHandler.InstanceName.Length > LoadOwner.MaximumVrfNameLength)
                    {
                        // Example: a 20-character InstanceName on an owner whose
                        // MaximumVrfNameLength is 16 gives illegalVRFName.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalVRFName, wizardDataHandler.InstanceName, LoadOwner.MaximumVrfNameLength));
                    }
                }

                // temp cannot be null here, because a null temp has already made result fail.
                if (result.Success && LoadOwner == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolNotSupportedByNetworkElement, temp.Address, VirtualRouter.ProtocolTypeName));
                }
            }

            if (result.Success)
            {
                RouterPorts = FindElements<IVrfPort>(wizardDataHandler.InsertedRouterPorts, ref result);

                if (result.Success)
                {
                    foreach (IVrfPort port in RouterPorts)
                    {
                        // Each inserted port must have an entry in RouterPortSettings keyed by its
                        // address. A parse error is recorded in result and ends the loop.
                        var ip = IPAddressHelper.FromString(portSettings[port.Address], ref result);
                        ipAddresses.Add(ip);
                        if (!result.Success)
                        {
                            break;
                        }

                        // An active service cannot be modified.
                        if (port.Services.Count > 0 || (port.Connections.Count > 0 && port.GetAllConnectedServices().Count > 0))
                        {
                            // A port that has its own services, or whose connections lead to any
                            // service, is rejected. The first such port ends the loop.
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfCannotAddPortToVRF, port.Address));
                            break;
                        }
                    }
                }
            }

            if (result.Success)
            {
                VirtualLans = FindElements<IVrfEnabledInterface>(wizardDataHandler.InsertedVirtualLans, ref result);

                if (result.Success)
                {
                    foreach (IVrfEnabledInterface vlan in VirtualLans)
                    {
                        // Each inserted VLAN must have an entry in VirtualLanSettings keyed by its
                        // address.
                        string address = vlanSettings[vlan.Address];
                        var ip = IPAddressHelper.FromString(address, ref result);

                        // Compares against every other virtual router enabled on this VLAN. During
                        // creation Protocol is null, so every router is compared. During
                        // modification the router being edited is skipped, so keeping its current
                        // address is not reported as a duplicate.
                        foreach (IVirtualRouter router in vlan.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName))
                        {
                            if (router != Protocol)
                            {
                                // Uses its own result, so a bad address stored on another router
                                // does not fail this request.
                                var mr = MethodResult.OK;
                                var otherIp = IPAddressHelper.FromString(router.GetIPAddress(vlan), ref mr);
                                // Only the IP part of the two parsed values is compared.
                                if (ip.IP.Equals(otherIp.IP))
                                {
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfDuplicateIPAddressesUsed, vlan.Address, address));
                                    break;
                                }
                            }
                        }
                        
                        // Stops on either a parse failure of this VLAN's address or a duplicate
                        // found in the loop above.
                        if (!result.Success)
                        {
                            return;
                        }


                        // Does the Vlan already belongs to the same owner
                        var vrfOwners = vlan.GetVrfInstanceInOwner(LoadOwner);
                        // A VLAN may belong to at most one virtual router per owner. Being in the
                        // router currently being edited is allowed.
                        if (vrfOwners != null && vrfOwners != Protocol)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanCannotBeAddedToTwoVirtualRoutersInOneNode, vlan.Address));
                            return;
                        }

                        ipAddresses.Add(ip);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the ICMP and ARP settings from the data handler onto Protocol. Protocol must be
        /// non-null, and every caller checks this first.
        /// </summary>
        protected void SetVRFProperties(IVrfDataHandler wizardDataHandler)
        {
            Protocol.IPRedirects = wizardDataHandler.IPRedirects;
            Protocol.IPUnreachables = wizardDataHandler.IPUnreachables;
            Protocol.IPMaskReply = wizardDataHandler.IPMaskReply;
            Protocol.IPEchoReply = wizardDataHandler.IPEchoReply;
            Protocol.IPDefaultTTL = wizardDataHandler.IPDefaultTTL;
            Protocol.ARPRetries = wizardDataHandler.ARPRetries;
            Protocol.ARPTimeout = wizardDataHandler.ARPTimeout;

        }

        /// <summary>
        /// Overwrites the data handler with the router's current state so the client sees what was
        /// actually applied. It does nothing when Protocol is null. CreatedVRFInstance, written
        /// here, is what later retrieve and modify steps use to find the router again.
        /// </summary>
        protected void SerializeToDatahandler(IVrfDataHandler wizardDataHandler)
        {
            if (Protocol != null)
            {
                wizardDataHandler.CreatedVRFInstance = Protocol.Address;
                wizardDataHandler.SelectedOwner = Protocol.LoadOwner.Address;
                wizardDataHandler.InstanceName = Protocol.Name;
                wizardDataHandler.VRFId = Protocol.VRFId;

                wizardDataHandler.IPRedirects = Protocol.IPRedirects;
                wizardDataHandler.IPUnreachables = Protocol.IPUnreachables;
                wizardDataHandler.IPMaskReply = Protocol.IPMaskReply;
                wizardDataHandler.IPEchoReply = Protocol.IPEchoReply;
                wizardDataHandler.IPDefaultTTL = Protocol.IPDefaultTTL;
                wizardDataHandler.ARPTimeout = Protocol.ARPTimeout;
                wizardDataHandler.ARPRetries = Protocol.ARPRetries;

                var portData = new List<VRFPort>();
                foreach (var v in Protocol.RouterPortIPAddresses)
                {
                    // Each entry carries the port address, its IP string and the port address
                    // again.
                    var item = new VRFPort(v.Key.Address, v.Value, v.Key.Address);
                    portData.Add(item);
                }
                wizardDataHandler.PortData = portData;

                // Replaces VirtualLanSettings with a fresh dictionary keyed by VLAN address.
                // Router port state is returned through PortData, and RouterPortSettings is left
                // as it was.
                var vlanSettings = new Dictionary<Address, string>();
                foreach (var val in Protocol.VlanIPAddresses)
                {
                    vlanSettings.Add(val.Key.Address, val.Value);
                }
                wizardDataHandler.VirtualLanSettings = vlanSettings;
            }
        }

        /// <summary>
        /// The result is whatever subscribers set on IsConflicted while the event is being raised.
        /// The callers here pass either a VLAN or a port and leave the other argument null.
        /// </summary>
        protected bool IsIpAddressesConflictingWithVRRP(Address address, string ipAddress, IVrfEnabledInterface vlan, INCPort port)
        {
            var DoesInterfaceIpAddressConflictsWithOtherProtocolEvent = new DoesInterfaceIpAddressConflictsWithOtherProtocol();
            DoesInterfaceIpAddressConflictsWithOtherProtocolEvent.Interface = address;
            DoesInterfaceIpAddressConflictsWithOtherProtocolEvent.IpAddress = ipAddress;
            DoesInterfaceIpAddressConflictsWithOtherProtocolEvent.Port = port;
            DoesInterfaceIpAddressConflictsWithOtherProtocolEvent.Vlan = vlan;
            Common.DomainEvents.Raise<IDoesInterfaceIpAddressConflictsWithOtherProtocol>(DoesInterfaceIpAddressConflictsWithOtherProtocolEvent);

            return DoesInterfaceIpAddressConflictsWithOtherProtocolEvent.IsConflicted;
        }

        /// <summary>
        /// Protocols starts as an empty list for subscribers to fill during Raise. The filled list
        /// is stored on the data handler as ProtocolsThatNeedWarning. The method returns nothing,
        /// despite its name.
        /// </summary>
        protected void IsIPAddressModificationInterferingWithOtherProtocols(IVrfDataHandler dataHandler, List<string> ipAddresses)
        {
            IDoesInterfaceIpAddressModificationInterfereWithOtherProtocols doesInterfaceIpAddressModificationInterfereWithOtherProtocolsEvent = new DoesInterfaceIpAddressModificationInterfereWithOtherProtocols();
            doesInterfaceIpAddressModificationInterfereWithOtherProtocolsEvent.IpAddresses = ipAddresses;
            doesInterfaceIpAddressModificationInterfereWithOtherProtocolsEvent.Protocols = new List<Address>();
            Common.DomainEvents.Raise(doesInterfaceIpAddressModificationInterfereWithOtherProtocolsEvent);
            dataHandler.ProtocolsThatNeedWarning = doesInterfaceIpAddressModificationInterfereWithOtherProtocolsEvent.Protocols;
        }
        
    }

    /// <summary>
    /// Reports one entry per VRF-capable hardware element. The value is OK, or an error when the
    /// node has reached its VRF instance limit.
    /// </summary>
    class RetrieveAvailableNodes : WizardStepHandler<IVrfDataHandler, IVirtualRouter>
    {
        public RetrieveAvailableNodes(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            var availableNodes = new Dictionary<Address, MethodResult>();
            foreach (IVRFEnabledElement node in NetworkConfigurator.GetAllHardwareOfType<IVRFEnabledElement>())
            {
                var mr = MethodResult.OK;
                // When IsModifying is set, the limit check is skipped and every node is reported
                // OK.
                if (!node.AvailableForVRF() && !wizardDataHandler.IsModifying)
                {
                    mr.AddErrorCode(new NCMethodResult(NCErrorCode.vrfMaxNumberOfInstancesPerOwnerReached, node.Address, node.MaxNumberVRFsPerL3Card));
                }
                // Dictionary.Add throws if two elements share an address.
                availableNodes.Add(node.Address, mr);
            }
            wizardDataHandler.AvailableForVRF = availableNodes;
        }
    }

    /// <summary>
    /// Lists the ports that can be offered for this router. Each one maps either to its own address
    /// or to the address of its parent card.
    /// </summary>
    class RetrieveAvailableRouterPorts : VrfInstanceStepHandler
    {
        public RetrieveAvailableRouterPorts(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            FindElements(wizardDataHandler, ref result);

            var availablePorts = new Dictionary<Address, Address>();

            // The router's current ports are listed first, so they remain selectable no matter
            // what IsAvailableForVRF reports for them.
            if (result.Success && Protocol != null)
            {
                foreach (IVrfPort port in Protocol.RouterPorts)
                {
                    availablePorts.Add(port.Address, port.Address);
                }
            }

            if (result.Success && LoadOwner != null)
            {
                
                // Skips aggregated ports, and skips ports already listed above so that Add never
                // meets a duplicate key.
                foreach (INCPort port in LoadOwner.LoadOwner.PortList.ToList<INCPort>().Where(p => !p.IsAggregatedPort && !availablePorts.ContainsKey(p.Address)))
                {
                    IVrfPort vrfport = port as IVrfPort;
                    // Ordinary VRF-capable ports that are free for this owner map to their own
                    // address.
                    if (vrfport != null && vrfport.IsAvailableForVRF(LoadOwner))
                    {
                        availablePorts.Add(vrfport.Address, vrfport.Address);
                    }
                    else if (port is IVirtualFrontPort && vrfport.GetVrfInstance() == null)
                    {
                        // A virtual front port not in any VRF instance maps to its card-level
                        // parent address.
                        availablePorts.Add(vrfport.Address, vrfport.Address.GetParentAddress(AddressType.CardAddress));
                    }
                    else if (port.IsLag && vrfport.GetVrfInstance() == null)
                    {
                        // A LAG port not in any VRF instance likewise maps to its card-level
                        // parent address.
                        availablePorts.Add(vrfport.Address, vrfport.Address.GetParentAddress(AddressType.CardAddress));
                    }

                }
            }
            wizardDataHandler.AvailableRouterPorts = availablePorts;
        }
    }

    /// <summary>
    /// Lists the VLANs that can be offered for this router, each mapped to the VLAN id it uses on
    /// LoadOwner.
    /// </summary>
    class RetrieveAvailableVirtualLans : VrfInstanceStepHandler
    {
        public RetrieveAvailableVirtualLans(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            FindElements(wizardDataHandler, ref result);

            var availableVlans = new Dictionary<Address, int>();

            if (result.Success && Protocol != null)
            {
                foreach (IVrfEnabledInterface vlan in Protocol.VlanList)
                {
                    // LoadOwner is set here, because FindElements took the owner from the existing
                    // router.
                    availableVlans.Add(vlan.Address, vlan.GetUsedVLanIdForElement(LoadOwner));
                }
            }

            if (result.Success && LoadOwner != null)
            {
                foreach (var vlan in NetworkConfigurator.ServiceList.OfType<IVrfEnabledInterface>())
                {
                    // A candidate VLAN service must include LoadOwner among the elements it loads
                    // and must be available for a VRF in that owner.
                    if (vlan.GetAllInvolvedElementsToLoad().ToList().Contains(LoadOwner) && vlan.IsAvailableForVRFInOwner(LoadOwner))
                    {
                        availableVlans.Add(vlan.Address, vlan.GetUsedVLanIdForElement(LoadOwner));
                    }
                }
            }
            wizardDataHandler.AvailableVirtualLans = availableVlans;
        }
    }

    /// <summary>
    /// Creates a new virtual router from the validated selection, then fills it with ports, VLANs
    /// and settings.
    /// </summary>
    class CreateVRFStep : VrfInstanceStepHandler
    {
        public CreateVRFStep(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            FindElements(wizardDataHandler, ref result);

            // At least one VLAN or router port is required. For example, 0 VLANs plus 0 ports
            // fails, while 1 VLAN plus 0 ports passes.
            if(result.Success && wizardDataHandler.VirtualLanSettings.Count + wizardDataHandler.RouterPortSettings.Count < 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfIllegalConfigurationNoInterfaces));
            }

            // These conflict checks run even after earlier failures, and each conflict adds its
            // own error. The `??` covers lists that FindElements left null.
            foreach (IVrfEnabledInterface vlan in VirtualLans ?? new List<IVrfEnabledInterface>())
            {
                string address = wizardDataHandler.VirtualLanSettings[vlan.Address];
                if (IsIpAddressesConflictingWithVRRP(vlan.Address, address, vlan, null))
                {
                    // The address is passed as the error's parameter, wrapped in an anonymous
                    // object.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInvalidIpAddressConflictsWithVRRP, new { address }));
                }
            }

            foreach (IVrfPort port in RouterPorts ?? new List<IVrfPort>())
            {
                string address = wizardDataHandler.RouterPortSettings[port.Address];
                if (IsIpAddressesConflictingWithVRRP(port.Address, address, null, port))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInvalidIpAddressConflictsWithVRRP, new { address }));
                }
            }
            if (result.Success)
            {
                // The router is built only after all validation has passed. Its constructor
                // reports its own failures through result.
                Protocol = new VirtualRouter(NetworkConfigurator, wizardDataHandler.InstanceName, LoadOwner, ref result);
            }

            if (result.Success && Protocol != null)
            {
                SetVRFProperties(wizardDataHandler);
            }

            if (result.Success && Protocol != null)
            {
                var portSettings = wizardDataHandler.RouterPortSettings;
                foreach (IVrfPort port in RouterPorts)
                {
                    // Falls back to an empty address when the port has no setting.
                    string address = "";
                    if (portSettings.ContainsKey(port.Address))
                    {
                     address = portSettings[port.Address];  
                    }
                    // The first failed insert stops the loop, and the later stages are skipped.
                    Protocol.InsertRouterPort(port, address, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }

            if (result.Success && Protocol != null)
            {
                var vlanSettings = wizardDataHandler.VirtualLanSettings;
                foreach (IVrfEnabledInterface vlan in VirtualLans)
                {
                    string address = "";
                    if (vlanSettings.ContainsKey(vlan.Address))
                    {
                        address = vlanSettings[vlan.Address];   
                    }
                    Protocol.InsertVlan(vlan, address, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }

            if (result.Success && Protocol != null)
            {
                // A new router has no previous ports, so every selected port is passed as new.
                Protocol.SyncRouterPortsWithSpanningTree(new List<IVrfPort>(), RouterPorts, ref result);
            }

            if (result.Success && Protocol != null)
            {
                // Post-creation actions run first, then the router is registered as changed, and
                // its final state, including its address, is written back for later steps.
                Protocol.DoPostCreationActions(cookie, ref result);
                AddChangedElement(Protocol);
                SerializeToDatahandler(wizardDataHandler);
            }



        }
    }

    /// <summary>
    /// Only looks up the router by CreatedVRFInstance and writes its state back. Owner, port and
    /// VLAN validation do not run here.
    /// </summary>
    class RetrieveVRFStep : VrfInstanceStepHandler
    {
        public RetrieveVRFStep(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            Protocol = FindElement<VirtualRouter>(wizardDataHandler.CreatedVRFInstance);
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedVRFInstance));
                return;
            }
            SerializeToDatahandler(wizardDataHandler);
        }
    }

    /// <summary>
    /// Applies the edited selection to an existing router by diffing old and new VLANs and ports.
    /// </summary>
    class ModifyVRFStep : VrfInstanceStepHandler
    {
        public ModifyVRFStep(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            // With CreatedVRFInstance set, FindElements loads Protocol and its owner.
            FindElements(wizardDataHandler, ref result);

            // Protocol is null here when the request named no existing router, or when the lookup
            // failed.
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedVRFInstance));
            }

            if (result.Success && wizardDataHandler.VirtualLanSettings.Count + wizardDataHandler.RouterPortSettings.Count < 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfIllegalConfigurationNoInterfaces));
            }
            foreach (IVrfEnabledInterface vlan in VirtualLans ?? new List<IVrfEnabledInterface>())
            {
                string address = wizardDataHandler.VirtualLanSettings[vlan.Address];
                if (IsIpAddressesConflictingWithVRRP(vlan.Address, address, vlan, null))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInvalidIpAddressConflictsWithVRRP, new { address }));
                }
            }

            foreach (IVrfPort port in RouterPorts ?? new List<IVrfPort>())
            {
                string address = wizardDataHandler.RouterPortSettings[port.Address];
                if (IsIpAddressesConflictingWithVRRP(port.Address, address, null, port))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInvalidIpAddressConflictsWithVRRP, new { address }));
                }
            }

            if (result.Success && Protocol != null)
            {
                Protocol.SetName(wizardDataHandler.InstanceName, ref result);
            }

            if (result.Success && Protocol != null)
            {
                // Diff step. Kept VLANs are removed from oldVlans and get their address updated,
                // new ones are inserted, and whatever remains in oldVlans is removed from the
                // router. Example: old {A, B} and new {B, C} means B is updated, C is inserted and
                // A is removed.
                var oldVlans = Protocol.VlanList;
                var newVlanSettings = wizardDataHandler.VirtualLanSettings;

                foreach (IVrfEnabledInterface vlan in VirtualLans)
                {
                    string address = newVlanSettings[vlan.Address];
                    if (oldVlans.Contains(vlan))
                    {
                        oldVlans.Remove(vlan);
                        Protocol.SetIPAddress(vlan, address, ref result);
                    }
                    else
                    {
                        Protocol.InsertVlan(vlan, address, ref result);
                    }
                    if (!result.Success)
                    {
                        break;
                    }
                }

                // The entries left here are the VLANs no longer selected.
                foreach (IVrfEnabledInterface vlan in oldVlans)
                {
                    Protocol.RemoveVlan(vlan, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }

                // Spanning tree sync is needed only when port membership changes. Changing only
                // the address of a kept port does not trigger it.
                var spanningUpdateNeeded = false;
                var oldRouterPorts = Protocol.RouterPorts;
                var newRouterPortSettings = wizardDataHandler.RouterPortSettings;

                foreach (IVrfPort port in RouterPorts)
                {
                    string address = newRouterPortSettings[port.Address];
                    if (oldRouterPorts.Contains(port))
                    {
                        oldRouterPorts.Remove(port);
                        Protocol.SetIPAddress(port, address, ref result);
                    }
                    else
                    {
                        Protocol.InsertRouterPort(port, address, ref result);
                        spanningUpdateNeeded = true;
                    }
                    if (!result.Success)
                    {
                        break;
                    }
                }
                // The entries left here are the ports dropped from the selection.
                foreach (IVrfPort port in oldRouterPorts)
                {
                    Protocol.RemoveRouterPort(port, ref result);
                    spanningUpdateNeeded = true;
                    if (!result.Success)
                    {
                        break;
                    }
                }

                if (spanningUpdateNeeded)
                {
                    // oldRouterPorts now holds only the removed ports, while RouterPorts is the
                    // full new selection.
                    Protocol.SyncRouterPortsWithSpanningTree(oldRouterPorts, RouterPorts, ref result);
                }

            }


            // Settings are applied after the membership changes have succeeded.
            if (result.Success && Protocol != null)
            {
                SetVRFProperties(wizardDataHandler);
            }

            if (result.Success && Protocol != null)
            {
                // Here the router is registered as changed before the post-modification actions,
                // the reverse of the order in the create step.
                AddChangedElement(Protocol);
                Protocol.DoPostModificationActions(cookie, ref result);
                SerializeToDatahandler(wizardDataHandler);
            }

        }
    }
}
