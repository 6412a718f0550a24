/*
 * Carries a virtual router and the VLAN service being removed from it as a domain event. Result
 * starts as OK and is settable, so handlers of the event can replace it.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.DomainEvents
{
    public interface ICanRemoveVlanServiceFromVirtualRouterDomainEvent : IDomainEvent
    {
        IVirtualRouter VirtualRouter { get; set; }
        IService RemovedService { get; set; }
        MethodResult Result { get; set; }
    }

    public class CanRemoveVlanServiceFromVirtualRouterDomainEvent : ICanRemoveVlanServiceFromVirtualRouterDomainEvent
    {
        public CanRemoveVlanServiceFromVirtualRouterDomainEvent(IVirtualRouter virtualRouter, IService vlanService)
        {
            this.VirtualRouter = virtualRouter;
            this.RemovedService = vlanService;
            // Starting at OK means an event that no handler changes still reports success.
            this.Result = MethodResult.OK;
        }
        public IVirtualRouter VirtualRouter { get; set; }
        public IService RemovedService { get; set; }
        public MethodResult Result { get; set; }
    }
}
