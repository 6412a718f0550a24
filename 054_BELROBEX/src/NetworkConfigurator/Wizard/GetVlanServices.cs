/*
 * Lists the VLAN services the user may pick for an MSTP instance in the current region and marks
 * which of them are still free. It first fills the available instance ids and their maximum, then
 * resolves the created protocol to preselect its VLAN services. Services come from the user's
 * selection or, when nothing is selected, from the first MSTP instance on the device. Each
 * service's MSTP VLAN services are then flagged by whether another non-CIST instance of the region
 * already holds them.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    using Common;
    using Interface;

    /// <summary>
    /// Gets the available services of the device.
    /// </summary>
    internal class GetVlanServices : MstpXtranWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetVlanServices"/> class.
        /// </summary>
        /// <param name="owner">The owning NC.</param>
        public GetVlanServices(INetworkConfigurator owner) : base(owner)
        {
        }

        /// <summary>
        /// Handle this step using given data handler, cookie and method result.
        /// </summary>
        /// <param name="dataHandler">The data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The method result.</param>
        public override void HandleThisStep(MstpDataHandler dataHandler, Cookie cookie, ref MethodResult result)
        {
            dataHandler.VlanServices.Clear();
            var maxInstanceIdPerSpanningTreeProtocol = 0;
            // The out value is copied to MaxAvailableInstanceIds; result is passed by ref, so an
            // error reported here also skips the loop below.
            dataHandler.AvailableInstanceIds = GetAvailableInstanceIds(dataHandler, out maxInstanceIdPerSpanningTreeProtocol, ref result);
            dataHandler.MaxAvailableInstanceIds = maxInstanceIdPerSpanningTreeProtocol;
            Protocol = FindElement<BELROBEX.NetworkConfigurator.MSTP.MSTP>(dataHandler.CreatedProtocol);
            if (Protocol != null)
            {
                dataHandler.SelectedVlanServices = Protocol.VlanServices.ToAddressList();
            }

            List<BELROBEX.NetworkConfigurator.MSTP.MSTP> availableInstances = NetworkConfigurator.ProtocolList.OfType<BELROBEX.NetworkConfigurator.MSTP.MSTP>().ToList();
            // Leaves out the instance being edited and the CIST, so a VLAN service only counts as
            // taken when another non-CIST instance holds it.
            List<BELROBEX.NetworkConfigurator.MSTP.MSTP> relatedProtocols = BELROBEX.NetworkConfigurator.MSTP.MSTP.GetInstancesInSameRegion(availableInstances, dataHandler.RegionName).Where(p => p != Protocol && !p.CIST).ToList();

            List<IService> services;
            if (availableInstances.Any() && !dataHandler.SelectedServices.Any())
            {
                // The fallback takes the first of all MSTP instances on the device, not just those
                // in the region.
                services = availableInstances.First().ProtocolServices;
            }
            else
            {
                services = FindElements<IService>(dataHandler.SelectedServices, ref result);
            }

            if (result.Success)
            {
                foreach (IService service in services)
                {
                    IEnumerable<MstpVlanService> vlanService = service.GetMstpVlanServices()
                        .Select(s => new MstpVlanService(s.Address, s.DefaultVlan, !relatedProtocols.Any(p => p.VlanServices.Contains(s))));
                    dataHandler.VlanServices.AddRange(vlanService);
                }
            }
        }
    }
}
