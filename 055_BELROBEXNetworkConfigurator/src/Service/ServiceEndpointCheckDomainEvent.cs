/*
 * Domain event that carries a service and a port to be checked as an endpoint; its Result starts
 * as OK until something assigns another value.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
  public class ServiceEndpointCheckDomainEvent : IDomainEvent
  {
    public ServiceEndpointCheckDomainEvent(IService service, INCPort port)
    {
      Service = service;
      Port = port;
      Result = MethodResult.OK;
    }

    public IService Service { get; set; }

    public INCPort Port { get; set; }

    public MethodResult Result { get; set; }
  }
}
