/*
 * Builds the list of MSTP services offered in the wizard for the region named in the data handler,
 * and preselects the interface modules and L2CP ports that the region's instances already use. The
 * device's MSTP instances are split into those in the region and all the rest. Both sets are
 * handed to each participating element of a service, and each element returns its share of that
 * service's elements. A service is offered only if at least one element comes back, and the
 * Services list is rebuilt from scratch on each call.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    using Common;
    using Interface;
    using Layer2;
    using MSTP;

    /// <summary>
    /// Gets the services of this device.
    /// </summary>
    internal class GetServices : MstpXtranWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetServices"/> class.
        /// </summary>
        /// <param name="nc">The owning NC.</param>
        public GetServices(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Handle this step using given data handler, cookie and method result.
        /// </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The method result.</param>
        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            if (string.IsNullOrEmpty(wizardDataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
                // Returning here leaves Services and the selections untouched, so the caller must
                // check result before reading them.
                return;
            }

            wizardDataHandler.Services.Clear();
            List<IService> availableSerivces = NetworkConfigurator.ServiceList;
            List<BELROBEX.NetworkConfigurator.MSTP.MSTP> availableInstances = NetworkConfigurator.ProtocolList.OfType<BELROBEX.NetworkConfigurator.MSTP.MSTP>().ToList();
            List<BELROBEX.NetworkConfigurator.MSTP.MSTP> instances = BELROBEX.NetworkConfigurator.MSTP.MSTP.GetInstancesInSameRegion(availableInstances, wizardDataHandler.RegionName);
            // restInstances holds every MSTP instance outside the region; e.g. instances A and B
            // in region "R" and C elsewhere give instances {A, B} and restInstances {C}.
            List<BELROBEX.NetworkConfigurator.MSTP.MSTP> restInstances = availableInstances.Except(instances).ToList();

            // Takes the union over the region's instances, with Distinct dropping a module or port
            // that two instances share.
            wizardDataHandler.SelectedInterfaceModules = instances.SelectMany(p => p.InterfaceModules).Distinct().ToAddressList();
            wizardDataHandler.SelectedL2CPPorts = instances.SelectMany(p => p.L2CpPorts).Distinct().ToAddressList();

            foreach (IService service in availableSerivces)
            {
                if (service.CanBeUsedForMstp())
                {
                    MstpService mstpService = new MstpService(service.Address);
                    foreach (IMstpParticipatingElement participatingElement in service.GetAssociatedElements<IMstpParticipatingElement>())
                    {
                        List<MstpServiceElement> participatingMstpElements = participatingElement.GetMstpParticipatingElements(service, instances, restInstances);
                        mstpService.Elements.AddRange(participatingMstpElements);
                    }

                    // A service whose participating elements all return empty lists is left out.
                    if (mstpService.Elements.Any())
                    {
                        wizardDataHandler.Services.Add(mstpService);
                    }
                }
            }
        }
    }
}
