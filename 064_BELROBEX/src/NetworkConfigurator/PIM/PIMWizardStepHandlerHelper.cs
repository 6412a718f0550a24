namespace BELROBEX.NetworkConfigurator.PIM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Interface;
    using ConfigurationDatabaseAccess;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.Protocol;
    using Wizard;
    using BELROBEX.NetworkConfigurator.VRF;

    /// <summary>
    /// Class provides CreateMethodHandler functionality for PIM
    /// </summary>
    public class PIMWizardStepHandlerHelper
    {
        /// <summary>
        /// This method gathers all PIM readyVrfs and the number of selectable Interfaces per
        /// readyVrfs based on the number of existing interfaces on the current loadOwner
        /// and the current usages in PIM.
        /// </summary>
        /// <param name="wizardDataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="nc">An implementation of <see cref="INetworkConfigurator" />.</param>
        public static void GetAvailableVRRPReadyVrfsAndNumberOfInterfacesPerVRF(IPIMDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // Must run before CalculateAmountOfMultiCastRangesPerVRF, which iterates the
            // AvailableVrfs list that this call replaces.
            GetAvailableVRRPReadyVrfs(wizardDataHandler, nc);
            GetNumberOfInstancesPerVRF(wizardDataHandler, nc);
            CalculateAmountOfMultiCastRangesPerVRF(wizardDataHandler, nc);
        }

        /// <summary>
        /// Calculate the amount of free interfaces per VRF
        /// </summary>
        /// <param name="wizardDataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="nc">An implementation of <see cref="INetworkConfigurator" />.</param>
        private static void GetNumberOfInstancesPerVRF(IPIMDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // The count per VRF is the load owner's PIM interface limit minus the interfaces other
            // PIM instances already select on that VRF. Example: a limit of 8, with two other
            // instances using 3 and 2 interfaces there, gives 3.
            var dict = new Dictionary<Address, int>();
            foreach (IVirtualRouter vrf in nc.ProtocolList.OfType<IVirtualRouter>())
            {
                var theVRF = vrf as VirtualRouter;
                // Every IVirtualRouter here must be a VirtualRouter. VRFs whose load owner does not
                // implement IPIMEnabledElement are skipped.
                var pimOwner = theVRF.LoadOwner as IPIMEnabledElement;
                if (pimOwner == null)
                {
                    continue;
                }

                var max = pimOwner.MaxNbrInterfacesForPIM;
                foreach (var pim in nc.ProtocolList.Where(a => a.ProtocolType == PIM.ProtocolTypeName))
                {
                    var thePIM = pim as IPIM;
                    // The instance being edited is skipped, so its own interfaces stay selectable.
                    if (thePIM.Address.Equals(wizardDataHandler.CreatedProtocol) == false)
                    {
                        var interfaces = thePIM.SelectedInterfaces
                                               .Where(i => i.Key.VRFAddress.Equals(theVRF.Address))
                                               .Select(i => i.Value);

                        max -= interfaces.Count();
                    }
                }

                // Add throws if two protocols share the same address.
                dict.Add(theVRF.Address, max);
            }

            wizardDataHandler.NumberOfSelectableInterfacesPerVRF = dict;
        }

        private static void CalculateAmountOfMultiCastRangesPerVRF(IPIMDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // Cleared first so VRFs that are no longer available do not keep old counts.
            wizardDataHandler.AmountOfMCRangesPerVRF.Clear();
            foreach (var vrfAddress in wizardDataHandler.AvailableVrfs.Select(v => v.VRFAddress))
            {
                var amount = 0;
                // First throws if no protocol has this address. The null check only catches a
                // match that is not an IVirtualRouter.
                var theVRF = nc.ProtocolList.First(p => p.Address.Equals(vrfAddress)) as IVirtualRouter;
                if (theVRF != null)
                {
                    // Counts the ranges of every PIM instance on the VRF's load owner, without
                    // excluding the instance being edited, so all VRFs of one load owner get the
                    // same total. Example: RV points with 2 and 3 ranges give 5.
                    foreach (var pim in theVRF.LoadOwner.GetEnabledProtocols<IPIM>())
                    {
                        amount += pim.SelectedRvPoints.SelectMany(rv => rv.Value.Ranges).Count();
                    }

                    wizardDataHandler.AmountOfMCRangesPerVRF.Add(vrfAddress, amount);
                }
            }
        }

        private static void GetAvailableVRRPReadyVrfs(IPIMDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            var availableVrfs = new List<VRFData>();
            var forbiddenVRFs = new List<Address>();

            // forbid all other VRFs on the load owners of the VRFs used by the current PIM instance
            foreach (var vrfAddress in wizardDataHandler.SelectedInterfaces.Select(i => i.Key.VRFAddress))
            {
                var theVRF = nc.ProtocolList.FirstOrDefault(p => p.Address.Equals(vrfAddress)) as IVirtualRouter;
                if (theVRF != null)
                {
                    // Once the current instance uses a VRF on a load owner, every other VRF on
                    // that load owner is forbidden. This keeps the instance to one VRF per load
                    // owner.
                    forbiddenVRFs.AddRange(
                        theVRF.LoadOwner.GetEnabledProtocols<IVirtualRouter>().Except(new[] { theVRF }).Select(v => v.Address));
                }
            }

            // add all conflicting VRFs based on PIM and IGMP Snooping configuration
            foreach (var element in nc.GetElements<IPIMEnabledElement>())
            {
                // Reset per element, so snooping conflicts only apply to that element's own VRFs.
                var conflictingVrfAddresses = new List<Address>();
                foreach (var otherPim in element.GetEnabledProtocols<IPIM>(PIM.ProtocolTypeName))
                {
                    // A VRF carrying any interface of another PIM instance is forbidden as a
                    // whole. With no CreatedProtocol, every instance counts as another one.
                    if (wizardDataHandler.CreatedProtocol == null || wizardDataHandler.CreatedProtocol.Equals(otherPim.Address) == false)
                    {
                        foreach (var interfaceKey in otherPim.SelectedInterfaces)
                        {
                            forbiddenVRFs.AddIfNotInList(interfaceKey.Key.VRFAddress);
                        }
                    }
                }

                // find snooping services in proxy mode
                foreach (var snoopProtocol in element.GetEnabledProtocols<IGMPSnooping.IGMPSnooping>(IGMPSnooping.IGMPSnooping.ProtocolTypeName))
                {
                    // Only snooping in IGMPSNOOP_V2_PROXY mode conflicts. Its service address is
                    // compared with interface addresses below, and matching interfaces are left
                    // out.
                    if (snoopProtocol.ForwardingMode == IGMPSnooping.IGMPMulticastForwardModeProperty.Values.IGMPSNOOP_V2_PROXY)
                    {
                        conflictingVrfAddresses.Add(snoopProtocol.Service.Address);
                    }
                }

                foreach (var vrf in element.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName).Where(p => !forbiddenVRFs.Contains(p.Address)))
                {
                    var vrfData = new VRFData(vrf.Address);

                    // test interfaces, create NC VRF based on conflict information
                    foreach (var vrfAddress in vrf.VlanIPAddresses)
                    {
                        var vrfOject = vrfAddress.Key as IVrfEnabledInterface;
                        if (conflictingVrfAddresses.Contains(vrfOject.Address))
                        {
                            continue;
                        }

                        // VLAN interfaces are offered whatever AllowPorts says; only router ports
                        // depend on it.
                        vrfData.AddVlanToList(new VRFWizard.DAO.VRFVirtualLan(vrfOject.Address, vrfAddress.Value));
                    }

                    foreach (var vrfAddress in vrf.RouterPortIPAddresses)
                    {
                        var vrfObject = vrfAddress.Key as IVrfPort;
                        if (conflictingVrfAddresses.Contains(vrfObject.Address))
                        {
                            continue;
                        }

                        if (wizardDataHandler.AllowPorts)
                        {
                            vrfData.AddRouterPortToList(new VRFWizard.DAO.VRFPort(vrfObject.Address, vrfAddress.Value, null));
                        }
                    }

                    // A VRF left with no offerable interface is not listed.
                    if (vrfData.RouterPorts.Count > 0 || vrfData.Vlans.Count > 0)
                    {
                        availableVrfs.Add(vrfData);
                    }
                }
            }

            wizardDataHandler.AvailableVrfs = availableVrfs;
        }

        /// <summary>
        /// Get a list of available component numbers for PIM
        /// </summary>
        /// <param name="wizardDataHandler">The <see cref="IPIMDataHandler" /> handling the wizard's data.</param>
        /// <param name="nc">Implementation of the <see cref="INetworkConfigurator" />.</param>
        /// <param name="result">The <see cref="MethodResult"/>.</param>
        /// <returns>Returns the lowest available component number, or 0 if none is available.</returns>
        public static int GetNextFreeComponentNumber(IPIMDataHandler wizardDataHandler, INetworkConfigurator nc, ref MethodResult result)
        {
            var usedInstances = new List<int>();
            var involvedLoadOwners = new List<ILoadableElementNC>();

            // Get loadables the selected interfaces belong to
            foreach (var vrfAddress in wizardDataHandler.SelectedInterfaces.Select(i => i.Key.VRFAddress))
            {
                var vrf = nc.FindElement<IVirtualRouter>(vrfAddress);
                involvedLoadOwners.AddIfNotInList(vrf.LoadOwner as ILoadableElementNC);
            }

            foreach (var loadable in involvedLoadOwners)
            {
                // Only instances on the load owners of the selected interfaces count, so a number
                // only has to be free there. The instance being edited is skipped, so it can keep
                // its own number.
                foreach (var pim in loadable.GetEnabledProtocols<IPIM>(PIM.ProtocolTypeName).Where(p => p.Address.Equals(wizardDataHandler.CreatedProtocol) == false))
                {
                    usedInstances.AddIfNotInList(pim.ComponentNumber);
                }
            }

            // Enumerable.Range(2, 5) yields 2, 3, 4, 5 and 6. Example: with 2 and 3 in use, the
            // list is 4, 5, 6 and 4 is returned. With no selected interfaces nothing is excluded
            // and 2 is returned.
            var availableInstances = Enumerable.Range(2, 5).Except(usedInstances).ToList();
            if (availableInstances.Any())
            {
                wizardDataHandler.AvailableComponentNumbers = availableInstances;
                return availableInstances.Min();
            }

            // 0 lies outside 2 to 6, so callers can tell failure from the return value.
            // AvailableComponentNumbers keeps its previous value in this case.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMNoFreeComponentNumberAvailable));
            return 0;
        }
    }
}
