namespace BELROBEX.NetworkConfigurator.Wizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.Routing;
    using BELROBEX.NetworkConfigurator.VRF;
    using BELROBEX.NetworkConfigurator.VRFWizard;
    using BELROBEX.NetworkConfigurator.Wizard.DAO;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Each step handler has a reference to the network configurator object. This base step handler class is used for correct casting.
    /// </summary>
    internal abstract class StaticRoutingStepHandler : WizardStepHandler<IStaticRoutingDataHandler, IStaticRouting>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Object the wizard belongs to.</param>
        protected StaticRoutingStepHandler(INetworkConfigurator nc) : base(nc)
        {
            Protocol = null;
            VirtualRouter = null;
        }

        protected IVirtualRouter VirtualRouter { get; set; }

        /// <summary>
        /// Find the referenced network elements by their address.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        /// <param name="result">Stores the result of the wizard.</param>
        protected void FindElements(IStaticRoutingDataHandler wizardDataHandler, ref MethodResult result)
        {
            // A protocol reference given by the client sets VirtualRouter to that protocol's
            // router. A separately selected VRF below overrides it.
            if (wizardDataHandler.CreatedProtocol != null)
            {
                Protocol = FindElement<IStaticRouting>(wizardDataHandler.CreatedProtocol);
                if (Protocol is null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[] { wizardDataHandler.CreatedProtocol }));
                }
                else
                {
                    VirtualRouter = Protocol.VirtualRouter;
                }
            }

            // Only runs while no error has been recorded, so a missing protocol is reported alone
            // and not joined by a VRF error.
            if (result.Success && wizardDataHandler.SelectedVrfInstance != null)
            {
                VirtualRouter = FindElement<IVirtualRouter>(wizardDataHandler.SelectedVrfInstance);
                if (VirtualRouter is null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[] { wizardDataHandler.SelectedVrfInstance }));
                }
                else if (!(VirtualRouter.LoadOwner is IStaticRoutingElement))
                {
                    // The router exists but the element it runs on cannot carry static routing, so
                    // a protocol must not be created there.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolNotSupportedByNetworkElement, new object[] { VirtualRouter.LoadOwner.Address, StaticRouting.ProtocolTypeName }));
                }
            }

            if (result.Success)
            {
                // Rules are checked in order and the check stops at the first parse or
                // connectivity error. An invalid via inside the destination is recorded but does
                // not stop the loop.
                foreach (StaticRoutingRule r in wizardDataHandler.RoutingRules)
                {
                    var destAddress = StaticRoutingDataHandler.ParseDestinationAddress(r.DestinationAddress, ref result);
                    if (!result.Success)
                    {
                        return;
                    }

                    // A destination the router already reaches directly must not get a static
                    // route.
                    if (VirtualRouter != null && VirtualRouter.HasDirectlyConnectedNetworkAddress(destAddress.NetworkAddress))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingDirectlyConnectedIPAddressShouldNotBeDestination, new object[] { r, r.DestinationAddress }));
                        return;
                    }

                    var viaAddress = StaticRoutingDataHandler.ParseViaAddress(r.ViaAddress, ref result);
                    if (!result.Success)
                    {
                        return;
                    }

                    // The next hop has to be a neighbour, not one of the router's own addresses.
                    if (VirtualRouter != null && VirtualRouter.ContainsIPAddress(viaAddress))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingViaAddressCannotBeLocalInVirtualRouter, new object[] { viaAddress.ToString() }));
                        return;
                    }

                    // A next hop inside the destination network cannot be reached before the route
                    // applies, so the rule is rejected.
                    if (destAddress.NetworkContainsIPAddress(viaAddress.IP))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingViaCannotBeInsideDestinationNetwork, new object[] { r }));
                    }
                }
            }
        }

        /// <summary>
        /// Fills up the given data handler with information about the element the given step handler contains.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        protected void SerializeToDatahandler(IStaticRoutingDataHandler wizardDataHandler)
        {
            // With no protocol resolved the handler is left unchanged, so its old values stay in
            // place.
            if (Protocol != null)
            {
                wizardDataHandler.SelectedVrfInstance = Protocol.VirtualRouter.Address;
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                wizardDataHandler.RoutingRules = Protocol.Rules;
                wizardDataHandler.MaxAllowedRules = Protocol.MaxAllowedRules;
            }
        }
    }

    /// <summary>
    /// The wizard step handler classes in this file implement the different steps of the static routing wizard
    /// </summary>
    internal class GetAvailableVrfStepHandler : WizardStepHandler<IStaticRoutingDataHandler, IStaticRouting>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Object the wizard belongs to.</param>
        public GetAvailableVrfStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// This method finds all virtual routers on which a static routing protocol can be added.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        /// <param name="cookie">The cookie identifies the actions triggered by the user.</param>
        /// <param name="result">Stores the result of the wizard.</param> 
        public override void HandleThisStep(IStaticRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            IProtocolType type = NetworkConfigurator.GetProtocolTypeHandler(StaticRouting.ProtocolTypeName);
            List<Address> result_list = new List<Address>();

            if (type is null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolTypeNotRegistered, new object[] { StaticRouting.ProtocolTypeName }));
            }
            else
            {
                foreach (var vrf in type.FindProtocols<IVirtualRouter>(VRF.VirtualRouter.ProtocolTypeName))
                {
                    // Only routers without a static routing protocol are offered, because a router
                    // takes at most one.
                    if (vrf.GetStaticRoutingProtocol() is null)
                    {
                        result_list.Add(vrf.Address);
                    }
                }
            }

            // Set even on error, so the client gets an empty list and no stale one.
            wizardDataHandler.AvailableVRFs = result_list;
        }
    }

    /// <summary>
    /// Read-only step that returns the rules and limits of an existing protocol.
    /// </summary>
    internal class RetrieveConfigurationWizardStep : StaticRoutingStepHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Object the wizard belongs to.</param>
        public RetrieveConfigurationWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// This method finds all static routing element referenced in the data handler object.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        /// <param name="cookie">The cookie identifies the actions triggered by the user.</param>
        /// <param name="result">Stores the result of the wizard.</param>
        public override void HandleThisStep(IStaticRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            FindElements(wizardDataHandler, ref result);
            // A missing protocol reference is an error here, even when FindElements found nothing
            // wrong because no reference was given.
            if (Protocol is null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,new object[] { wizardDataHandler.CreatedProtocol }));
                return;
            }
            SerializeToDatahandler(wizardDataHandler);
        }
    }

    internal class CreateStaticRoutingWizardStep : StaticRoutingStepHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Object the wizard belongs to.</param>
        public CreateStaticRoutingWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// This method creates the static routing protocol type or changes an already created static routing protocol type.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        /// <param name="cookie">The cookie identifies the actions triggered by the user.</param>
        /// <param name="result">Stores the result of the wizard.</param>
        public override void HandleThisStep(IStaticRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            FindElements(wizardDataHandler, ref result);

            // Creation needs a target router, either selected directly or taken from a given
            // protocol.
            if (VirtualRouter is null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[] { wizardDataHandler.SelectedVrfInstance }));
            }
            else if (result.Success)
            {
                Protocol = new Routing.StaticRouting(NetworkConfigurator, VirtualRouter, ref result);
            }        

            if (result.Success && Protocol != null)
            {
                // At least one rule is required, so a protocol is never created empty.
                if (wizardDataHandler.RoutingRules.Count > 0)
                {
                    Protocol.Rules = wizardDataHandler.RoutingRules;
                    Protocol.MaxAllowedRules = wizardDataHandler.MaxAllowedRules;
                } else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingNoRulesDefined, new object[] { wizardDataHandler.SelectedVrfInstance }));
                }
            }

            if (result.Success && Protocol != null)
            {
                // The element is marked as changed before the post-creation actions, so both are
                // part of the same commit.
                AddChangedElement(Protocol);
                Protocol.DoPostCreationActions(cookie, ref result);
                SerializeToDatahandler(wizardDataHandler);
            }
        }
    }

    /// <summary>
    /// Replaces the whole rule list of an existing protocol. Unlike creation, an empty list is
    /// accepted.
    /// </summary>
    internal class StaticRoutingChangeConfigurationWizardStep : StaticRoutingStepHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Object the wizard belongs to.</param>
        public StaticRoutingChangeConfigurationWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// This method changes the static routing configuration.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        /// <param name="cookie">The cookie identifies the actions triggered by the user.</param>
        /// <param name="result">Stores the result of the wizard.</param>
        public override void HandleThisStep(IStaticRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            FindElements(wizardDataHandler, ref result);

            // The protocol is needed after this point; a null here with Success still true would
            // fail at AddChangedElement.
            if (result.Success && Protocol is null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[] { wizardDataHandler.CreatedProtocol }));
            } else if (result.Success)
            {
                Protocol.Rules = wizardDataHandler.RoutingRules;
            }

            if (result.Success)
            {
                AddChangedElement(Protocol);
                Protocol.DoPostModificationActions(cookie, ref result);
            }
        }
    }

    /// <summary>
    /// Lists next hops and destinations reachable through VLANs that the selected router shares
    /// with routers on other elements.
    /// </summary>
    internal class GetPossibleDestinationsAndViasWizardStep : StaticRoutingStepHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nc">Object the wizard belongs to.</param>
        public GetPossibleDestinationsAndViasWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// This method finds all possible destinations and Via addresses in the current routing domain.
        /// </summary>
        /// <param name="wizardDataHandler">Holds the data which is either requested or set via the static routing wizard.</param>
        /// <param name="cookie">The cookie identifies the actions triggered by the user.</param>
        /// <param name="result">Stores the result of the wizard.</param>
        public override void HandleThisStep(IStaticRoutingDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var vrfs = NetworkConfigurator.ProtocolList.OfType<IVirtualRouter>().ToList();
            IVirtualRouter myVrf = null;

            // The lists are cleared first, so an unknown VRF returns them empty and not stale.
            wizardDataHandler.KnownViaList.Clear();
            wizardDataHandler.AvailableDestinations.Clear();

            if (wizardDataHandler.SelectedVrfInstance != null)
            {
                myVrf = NetworkConfigurator.FindElement<IVirtualRouter>(wizardDataHandler.SelectedVrfInstance);
            }

            if (myVrf is null)
            {
                return;
            }

            // The client gets the rule limit of the element the selected router runs on.
            wizardDataHandler.MaxAllowedRules = myVrf.LoadOwner.MaxNumberStaticRoutingRulesPerVRF;

            // Iterate over configured vlans in the given vrf
            foreach (var vlan in myVrf.VlanList)
            {
                // Iterate over all vrfs on other ifms
                foreach (var vr in vrfs.Where(r=>!r.LoadOwner.Equals(myVrf.LoadOwner)))
                {
                    // if the other vrf contains the same VLAN
                    // add the ip address of the vlan to the list of via addresses
                    if (vr.VlanList.Contains(vlan))
                    {
                        // A VLAN shared with a router on another element makes that router's
                        // address on the VLAN a possible next hop. AddIfNotInList relies on
                        // StaticRoutingAddress equality to skip duplicates.
                        wizardDataHandler.KnownViaList.AddIfNotInList(new StaticRoutingAddress()
                        {
                            Address = vlan.Address,
                            VrfInstance = vr.Address,
                            IpAddress = vr.GetIPAddress(vlan)
                        });
                    }
                }
            }

            // Only VRFs not configured on same IFM can be used as next hop
            vrfs = vrfs.Where(r => !r.LoadOwner.Equals(myVrf.LoadOwner)).ToList();
            // Only remote routers that share at least one VLAN with the selected one can be
            // reached, so only their networks are destinations.
            vrfs = vrfs.Where(r => r.VlanList.Intersect(myVrf.VlanList).Any()).ToList();

            // Iterate over all known VRFs
            foreach (var vrf in vrfs)
            {
                // Iterate over the router ports
                foreach (var routerPorts in vrf.RouterPorts)
                {
                    // Every router port of a reachable remote router is a possible destination
                    // network.
                    wizardDataHandler.AvailableDestinations.Add(new StaticRoutingAddress() {
                        Address = routerPorts.Address,
                        IpAddress = routerPorts.GetNetworkAddress(),
                        VrfInstance = vrf.Address
                    });
                }

                // Iterate over vrf enabled interfaces which are not already inserted in
                // other vrfs of this bridge
                foreach (var vlan in vrf.VlanList.Except(GetAllVlansInsertedInVRFsOnIFM(myVrf.LoadOwner.Address)))
                {
                    wizardDataHandler.AvailableDestinations.Add(new StaticRoutingAddress()
                    {
                        Address = vlan.Address,
                        IpAddress = vlan.GetNetworkAddress(),
                        VrfInstance = vrf.Address
                    });
                }
            }
        }

        /// <summary>
        /// Getter function which returns a list of all Vlans which are
        /// inserted in a VRF on the given ifm address.
        /// </summary>
        /// <param name="vrfOwnerAddress">VRF owner address, VLANS to look for.</param>
        /// <returns>List of VRF enabled interfaces</returns>
        private List<Layer2.IVrfEnabledInterface> GetAllVlansInsertedInVRFsOnIFM(Address vrfOwnerAddress)
        {
            // Collects the VLANs of every router on the given element, the selected one included,
            // so networks already reachable locally are not offered as destinations.
            var vrfs = NetworkConfigurator.ProtocolList.OfType<IVirtualRouter>().ToList();
            var allVlans = new List<Layer2.IVrfEnabledInterface>();
            foreach(var vrf in vrfs.Where(r => r.LoadOwner.Address.Equals(vrfOwnerAddress)))
            {
                allVlans.AddRange(vrf.VlanList);
            }
            return allVlans;
        }
    }
}
