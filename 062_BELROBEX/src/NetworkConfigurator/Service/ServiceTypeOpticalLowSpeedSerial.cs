using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// The service type handler of the optical low speed serial services (the wizard names it); it
    /// corrects mismatches as every service type does.
    /// </summary>
    public class ServiceTypeOpticalLowSpeedSerial : ServiceTypeHandler
    {
        public ServiceTypeOpticalLowSpeedSerial(INetworkElementContainer owner, string serviceTypeName)
            : base(owner, serviceTypeName)
        {
        }
    }
}
