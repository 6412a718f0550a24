/*
 * Domain event that hands a service and its Ethernet service-wizard data handler to a check of
 * incomplete VLANs, with a writable Result.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
    public class MSTPServiceCheckIncompleteVlansDomainEvent : IDomainEvent
    {
        public MSTPServiceCheckIncompleteVlansDomainEvent(IService service, IDatahandlerServiceWizardEthernet serviceDatahandler)
        {
            // Result starts as OK and stays so unless something assigns another value.
            Result = MethodResult.OK;
            Service = service;
            ServiceDatahandler = serviceDatahandler;
        }

        public MethodResult Result { get; set; }

        public IService Service { get; set; }

        public IDatahandlerServiceWizardEthernet ServiceDatahandler { get; set; }
    }
}
