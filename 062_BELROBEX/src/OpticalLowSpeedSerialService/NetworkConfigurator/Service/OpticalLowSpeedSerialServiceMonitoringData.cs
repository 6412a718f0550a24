namespace OpticalLowSpeedSerialService.NetworkConfigurator.Service
{
  using System.Runtime.Serialization;
  using BELROBEX.NetworkConfigurator.Service;

  /// <summary>
  /// Adds no members to ServiceMonitoringData and is serialized under the "BELROBEX" contract
  /// namespace.
  /// </summary>
  [DataContractAttribute(Namespace = "BELROBEX")]
  public class OpticalLowSpeedSerialServiceMonitoringData : ServiceMonitoringData
  {
    public OpticalLowSpeedSerialServiceMonitoringData()
    { }
  }
}
