/*
 * Binds the generic service monitoring data handler to OpticalLowSpeedSerialServiceMonitoringData,
 * passing the data to the base constructor and adding nothing else.
 */
namespace OpticalLowSpeedSerialService.NetworkConfigurator.Service
{
  using BELROBEX.NetworkConfigurator.Service;

  public class OpticalLowSpeedSerialServiceMonitoringDataHandler : ServiceMonitoringDataHandler<OpticalLowSpeedSerialServiceMonitoringData>
  {
    public OpticalLowSpeedSerialServiceMonitoringDataHandler(OpticalLowSpeedSerialServiceMonitoringData data)
      : base(data)
    { }
  }
}
