using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard step that sorts the VLAN services touching the two selected ports into usable
    /// services and affected local or data services.
    /// </summary>
    internal class GetAvailableRingProtectionServices<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        : RingProtectionBaseWizardStep
            <TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionDataHandler : class, IRingProtectionDataHandler
        where TRingProtectionBase : RingProtectionBase
            <TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionNode : class, MSTP.IRingProtectionNode
        where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
    {
        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAvailableRingProtectionServices"/> class.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="helper">The helper class.</param>
        public GetAvailableRingProtectionServices (
            INetworkConfigurator nc, 
            RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper)
            : base (nc, helper)
        {
        }

        /// <summary>
        /// Handles this wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The result of executing the wizard step.</param>
        public override void HandleThisStep(
            TRingProtectionDataHandler wizardDataHandler, 
            Cookie cookie, 
            ref MethodResult result)
        {
            // Get the available services
            Dictionary<Address, int> affectedLocalServices;
            // Both affected dictionaries are always set, even when no service is available,
            // because the out parameters are created before any early return.
            Dictionary<Address, int> affectedDataServices;
            // A null result (wrong port count or no service list) is treated like an empty one, so
            // the error below is raised in both cases.
            Dictionary<Address, int> availableServices = 
                GetAvailableServices (
                    wizardDataHandler.InsertedPorts, 
                    out affectedLocalServices, 
                    out affectedDataServices) ?? new Dictionary<Address, int> ();

            // If there are no available service, add an error.
            if (availableServices.Count == 0)
            {
                // The step still stores the empty list and the affected services after adding this
                // error.
                result.AddErrorCode (new NCMethodResult (NCErrorCode.RingProtectionNoAvailableServices));
            }

            // Set the available services.
            wizardDataHandler.AvailableServices = availableServices;

            // Set the affected local services and data services
            wizardDataHandler.AffectedLocalServices = affectedLocalServices;
            // Each dictionary maps a service address to its default VLAN.
            wizardDataHandler.AffectedDataServices = affectedDataServices;
        }

        /// <summary>
        /// Gets all the available services for a ring protection protocol.
        /// </summary>
        /// <param name="ports">The ports that the user has selected.</param>
        /// <param name="affectedLocalServices">The location for where to put the affected local services.</param>
        /// <param name="affectedDataServices">The location for where to put the affected data services.</param>
        /// <returns>The available services, or null in an error occured.</returns>
        public Dictionary<Address, int> GetAvailableServices (List<Address> ports, out Dictionary<Address, int> affectedLocalServices, out Dictionary<Address, int> affectedDataServices)
        {
            // Each VLAN service is tested against the rules below in order; the first rule that
            // matches decides and the rest are skipped.
            List<IService> serviceList = NetworkConfigurator.ServiceList;
            Dictionary<Address, int> availableServices = new Dictionary<Address, int> ();
            List<IVlanService> affectedServices = new List<IVlanService> ();
            affectedLocalServices = new Dictionary<Address, int> ();
            affectedDataServices = new Dictionary<Address, int> ();

            // First, check the inputs.
            if (ports.Count != 2 || serviceList == null)
            {
                // Exactly two selected ports are required; with one or three ports the out
                // dictionaries stay empty.
                return null;
            }

            // Get selected setting
            bool allowRingProtectionServiceWithMoreThanTwoPorts = NetworkConfigurator.AppSettings?.GetSetting<bool>("AllowRingProtectionServiceWithMoreThanTwoPorts", false) ?? false;

            // Get available services
            foreach (IService s in serviceList)
            {
                // Services that are not VLAN services are ignored entirely and never count as
                // affected.
                IVlanService service = s as IVlanService;
                if (service != null)
                {
                    // Get the ports
                    List<INCPort> ports2 =
                        ports
                            .Select (p => NetworkConfigurator.FindNetworkElement<INCPort> (p))
                            .Where (p => p != null)
                            .ToList ();

                    // Local ports are for internal use only. 
                    // All operations like moving local ports between services must  ignore 'Local ports'.
                    IList<INCPort> localPorts = ports2.Where (p => p is IL3Port).ToList ();

                    // Get all non local ports
                    IList<INCPort> nonLocalPorts = ports2.Except (localPorts).ToList ();

                    // Get the services ports that are not internal
                    IList<INCPort> nonInternalServicePorts =
                        service
                            .InsertedPorts
                            .Where (p => p.IsFrontEndPort)
                            .ToList ();

                    // Get the non internal local service ports
                    IList<INCPort> nonInternalLocalServicePorts =
                        nonInternalServicePorts
                            .Where (p => p is IL3Port)
                            .ToList ();

                    // Find the number of ports that are the same as in the inserted ports
                    int servicePorts = nonInternalServicePorts.Intersect (ports2).Count ();

                    // If no ports were the same, continue.
                    if (servicePorts == 0)
                    {
                        // Services sharing no front-end port with the selection are neither usable
                        // nor affected.
                        continue;
                    }

                    // A non-VLAN service is usable with VLAN 0 only when it has both selected
                    // ports and neither is a local port; otherwise it is skipped and not reported
                    // as affected.
                    if (!service.IsVlanBased)
                    {
                        // Non-VLAN based services are only used without a VLAN.
                        if (servicePorts == 2 && !ports2.Any (p => p is IL3Port))
                        {
                            // If the ports are double tagged or untagged port, use the Vlan field.
                            availableServices.Add (service.Address, 0);
                        }
                        continue;
                    }

                    // Local services can be modeled as Ring Protection services.
                    if (service.IsLocalService && nonInternalServicePorts.Intersect (ports2).Count () == 2)
                    {
                        // Kept as a candidate so it can be moved to the affected data services if
                        // no usable service is found.
                        affectedServices.Add (service);
                        affectedLocalServices.Add (service.Address, service.DefaultVlan);
                        continue;
                    }

                    // Two-Port-Ethernet-only services can be modeled as Ring Protection services.
                    if (nonInternalServicePorts.Count == 2 && nonInternalServicePorts.Intersect (ports2).Count () == 2)
                    {
                        // A service with exactly two front-end ports, both selected, is used as it
                        // is.
                        availableServices.Add (service.Address, service.DefaultVlan);
                        continue;
                    }

                    // Only when the setting allows it: a service with more than two local
                    // front-end ports, two of them selected, is usable.
                    if (allowRingProtectionServiceWithMoreThanTwoPorts &&
                        nonInternalLocalServicePorts.Count > 2 &&
                        nonInternalLocalServicePorts.Intersect (ports2).Count () == 2)
                    {
                        // Note that the count tested uses local (L3) ports only, not all front-end
                        // ports.
                        availableServices.Add (service.Address, service.DefaultVlan);
                        continue;
                    }

                    // Non-local services that specify the parent service can be modeled as Ring Protection
                    // services if the non-local selected ports are all contained in the ports of the
                    // parent service.
                    if (service.IsChildService
                        && !nonLocalPorts.Except (service.ParentService.InsertedPorts).Any ())
                    {
                        // If there are any service ports that are not contained in the selected ports,
                        // then it is an affected service.
                        if (nonInternalServicePorts.Except (ports2).Any ())
                        {
                            // A child service with front-end ports outside the selection would be
                            // split by the ring, so it is reported as affected.
                            affectedDataServices.Add (service.Address, service.DefaultVlan);
                        }
                        else
                        {
                            // Else, the child service can be entirely contained
                            // in the ring protection protocol that is being created.
                            availableServices.Add (service.Address, service.DefaultVlan);
                        }
                        // Child services never fall through to the remaining rules, whichever
                        // branch was taken.
                        continue;
                    }

                    // Two-tagged-only services can be modeled with Ring Protection if
                    // they have two ports that are on the same node and not double tagged,
                    // and they use the same ports as inserted.
                    if (nonInternalServicePorts.Select (p => p.Node).Distinct ().Count () == 2 &&
                        nonInternalServicePorts.Intersect (ports2).Count () == 2 &&
                        ports[0].NodeAddress.Equals (ports[1].NodeAddress)
                        && nonInternalServicePorts.Count == 3)
                    {
                        // Example: three front-end ports spread over two nodes, two of them the
                        // selected pair on one node, makes the service usable.
                        availableServices.Add (service.Address, service.DefaultVlan);
                        continue;
                    }

                    // Save away affected services.
                    // Any service that cannot be entirely contained in the ring protection protocol is an affected service.
                    affectedDataServices.Add (service.Address, service.DefaultVlan);
                }
            }

            //Local services are handled like two port two tagged services (as much as possible).
            //Fails if there are not only local affected services found (functional requirement)
            if (availableServices.Count == 0)
            {
                // Local service candidates are demoted only when nothing else is usable; otherwise
                // they stay in the affected local services.
                foreach (IVlanService candidateService in affectedServices)
                {
                    // Only a four-port local service whose ports have exactly two distinct load
                    // owners stays local; every other candidate is moved.
                    if (candidateService.InsertedPorts.Count == 4)
                    {
                        // Make sure that each loadowner is on a different node.
                        int numLoadOwners = candidateService.InsertedPorts.Select (p => p.LoadOwner).Distinct ().Count ();
                        if (numLoadOwners == 2)
                        {
                            // Example: four ports with load owners X, X, Y, Y stay as affected
                            // local; with X, Y, Z, W they are moved.
                            continue;
                        }
                    }
                    // The default VLAN is taken from the local dictionary before removal, since
                    // the candidate was added there earlier.
                    affectedDataServices.Add (candidateService.Address, affectedLocalServices[candidateService.Address]);
                    // Removed so a service never appears in both affected dictionaries.
                    affectedLocalServices.Remove (candidateService.Address);
                }
            }
            // Return the available services.
            return availableServices;
        }

        #endregion
    }
}
