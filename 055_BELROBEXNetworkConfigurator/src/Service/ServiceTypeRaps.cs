/*
 * Decides, per node, which ERPS configuration steps to add by comparing the planned model with the
 * measured model. CreateErpsContext and RemoveErpsContext each start an empty scenario for the
 * node's address and call NodeHasConfiguredRapsService, which scans this handler's RAPS services
 * for the node. Each then checks whether the measured model holds any RingXtranConnection.
 * Creation happens only when RAPS is planned and the measured model has no ring, and removal only
 * in the reverse case, so a call adds steps only when the two models differ.
 */
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// RAPS service contains only one service so only one instance of servicetypeRaps is created, and assigned to all raps services loaded. So all common and default configuration
    ///  is stored here, not in the service
    /// </summary>
    public class ServiceTypeRaps : ServiceTypeHandler
    {
        public ServiceTypeRaps(BELROBEX.NetworkConfigurator.Interface.INetworkElementContainer owner, string serviceTypeName)
            : base(owner, serviceTypeName)
        {

        }

        public Scenario CreateErpsContext(INode node, IMeasuredModel measuredModel)
        {
            Scenario scenario = new Scenario(node.Address, true);
            var csmService = node.CSM;

            bool nodehasRapsService = NodeHasConfiguredRapsService(node);
            bool nodeIsIncludedInRingXtran = false;
            // The node counts as in a ring when any RingXtranConnection of the owner lists it
            // among its nodes to load; the loop doesn't break, so later matches only set true
            // again.
            foreach (var i in Owner.GetElements<RingXtranConnection>())
            {
                if (i.GetInvolvedNodesToLoad().Contains(node))
                {
                    nodeIsIncludedInRingXtran = true;
                }
            }
            bool measuredModelHasXtraRing = measuredModel.GetElements<RingXtranConnection>().Count > 0;

            // Example: RAPS planned and zero measured ring connections means the context is
            // created.
            if (nodehasRapsService == true && measuredModelHasXtraRing == false)
            {

                // Without a CSM or ring membership the scenario is returned empty.
                if (csmService != null && nodeIsIncludedInRingXtran)
                {
                    // Context index 0 is the same one RemoveErpsContext removes.
                    scenario.Combine(csmService.CreateErpsContext(0));
                }
            }

            return scenario;
        }

        public Scenario RemoveErpsContext(INode node, IMeasuredModel measuredModel)
        {
            Scenario scenario = new Scenario(node.Address, true);
            var csmService = node.CSM;

            bool nodehasRapsService = NodeHasConfiguredRapsService(node);
            bool measuredModelHasXtraRing = measuredModel.GetElements<RingXtranConnection>().Count > 0;

            // Mirror of the create condition: no planned RAPS service while the measured model
            // still has a ring connection.
            if (nodehasRapsService == false && measuredModelHasXtraRing == true)
            {
                if (csmService != null)
                {
                    scenario.Combine(csmService.RemoveErpsContext(0));
                    // CFM is disabled after the ERPS context removal within the combined scenario.
                    scenario.Combine(csmService.DisableCfm());
                }
            }

            return scenario;
        }

        /// <summary>
        /// Returns true at the first RAPS service listing the node, and false when there are none.
        /// </summary>
        bool NodeHasConfiguredRapsService(INode node)
        {
            bool isConfRapsServ = false;

            var rapsServices = GetAllServices<ServiceRaps>();
            foreach (ServiceRaps service in rapsServices)
            {
                if (service.GetInvolvedNodesToLoad().Contains(node))
                {
                    isConfRapsServ = true;
                    break;
                }
            }

            return isConfRapsServ;
        }

    }
}
