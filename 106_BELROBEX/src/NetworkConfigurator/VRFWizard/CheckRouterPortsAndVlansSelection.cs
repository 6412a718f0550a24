/*
 * Checks that the VLANs and router ports picked in the VRF wizard fit the selected owner element,
 * adding an error code to the result for each problem and never returning early. Each inserted
 * VLAN's service must involve the owner, and each inserted port must be loaded by it. If the VRF
 * instance already exists, the interfaces dropped from it are sent out in a domain event, and each
 * protocol reported as depending on them becomes an error. Finally the interfaces already used by
 * the owner's other VirtualRouter instances plus the inserted ones are checked against the owner's
 * per-card limit.
 */
namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VRF;

    /// <summary>
    /// Class to check if user has selected ports of the correct owner card for the VRF.
    /// </summary>
    internal class CheckRouterPortsAndVlansSelection : VrfInstanceStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckRouterPortsAndVlansSelection"/> class.
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        public CheckRouterPortsAndVlansSelection(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// HandleThisStep, default overloading.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard Data handler.</param>
        /// <param name="cookie">All data is supplied in this object.</param>
        /// <param name="result">The NCProtocol Test result.</param>
        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            IVRFEnabledElement owner = this.NetworkConfigurator.FindElement<IVRFEnabledElement>(wizardDataHandler.SelectedOwner);

            // Null when no protocol has the created instance's address or the match is not an
            // IVirtualRouter; the removed-interface check below is then skipped.
            IVirtualRouter protocol = this.NetworkConfigurator.ProtocolList.FirstOrDefault(p => p.Address.Equals(wizardDataHandler.CreatedVRFInstance)) as IVirtualRouter;

            // VLAN Check
            foreach (Address vlan in wizardDataHandler.InsertedVirtualLans)
            {
                var vlanService = NetworkConfigurator.ServiceList.Find(s => s.Address.Equals(vlan));

                // A VLAN fails both when no service has its address and when the service's
                // involved elements do not include the owner.
                if (vlanService == null || !vlanService.GetAllInvolvedElementsToLoad().Contains(owner))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfCannotAddServiceToVRF, vlan, wizardDataHandler.CreatedVRFInstance, wizardDataHandler.SelectedOwner));
                }
            }

            // Port Check
            foreach (Address routerPort in wizardDataHandler.InsertedRouterPorts)
            {
                var nPort = NetworkConfigurator.FindElement<INCPort>(routerPort);
                // Compares object references, so the port must be loaded by this exact owner
                // instance.
                if (nPort.LoadOwner != owner)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfCannotAddPortToVRF, nPort, wizardDataHandler.CreatedVRFInstance, wizardDataHandler.SelectedOwner));
                }
            }

            // Do the changed VLANs check and Router Port check
            if (protocol != null)
            {
                // Interfaces the instance has now but that are missing from the wizard's inserted
                // lists, i.e. the ones this edit removes.
                List<IElementNc> changedVlanList = protocol.VlanList.Where(v => !wizardDataHandler.InsertedVirtualLans.Contains(v.Address)).ToList<IElementNc>();
                List<IVrfPort> changedPortList = protocol.RouterPorts.Where(p => !wizardDataHandler.InsertedRouterPorts.Contains(p.Address)).ToList();

                // Check of the affected protocols
                IDoesVRFInterfaceRemoveAffectOtherProtocols eventProtocolsParameter = new DoesVRFInterfaceRemoveAffectOtherProtocols();
                eventProtocolsParameter.VrfInstance = protocol;
                eventProtocolsParameter.AffectedProtocols = new Dictionary<string, string>();
                eventProtocolsParameter.Interfaces = changedVlanList;
                // Ports are appended so the event handlers see removed VLANs and ports in one
                // list.
                eventProtocolsParameter.Interfaces.AddRange(changedPortList);
                DomainEvents.Raise(eventProtocolsParameter);
                // Whatever the handlers put into AffectedProtocols is kept on the wizard data
                // handler, and each entry's value is reported as an error.
                wizardDataHandler.AffectedProtocols = eventProtocolsParameter.AffectedProtocols;

                foreach (var proto in eventProtocolsParameter.AffectedProtocols)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfCantDeleteInterfacesBecauseOfAssociatedProtocols, proto.Value));
                }
            }

            // VRF Check
            var instancesInCard = NetworkConfigurator.ProtocolList.Where(p => (p is VirtualRouter) && ((p as VirtualRouter).LoadOwner.Address.Equals(wizardDataHandler.SelectedOwner)) && !p.Name.Equals(wizardDataHandler.InstanceName) && !p.Address.Equals(wizardDataHandler.CreatedVRFInstance)).Select(p => p as VirtualRouter);
            int instancesAmount = 0;

            foreach (VirtualRouter instance in instancesInCard)
            {
                // Instances named like the wizard's instance or at its address are excluded, so
                // its current interfaces are not counted twice.
                instancesAmount += instance.VlanList.Count + instance.RouterPorts.Count;
            }

            // Example: other instances hold 3 VLANs and 2 ports, and the wizard inserts 2 VLANs
            // and 1 port; 5 + 3 = 8 exceeds a limit of 7 and raises the error.
            if (instancesAmount + wizardDataHandler.InsertedVirtualLans.Count + wizardDataHandler.InsertedRouterPorts.Count > owner.MaxNumberVRFInterfacesPerL3Card)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfMaxNumberOfVRFInterfacesPerOwnerReached, ((IVRFEnabledElement)owner).Address, ((IVRFEnabledElement)owner).MaxNumberVRFInterfacesPerL3Card));
            }
        }
    }
}
