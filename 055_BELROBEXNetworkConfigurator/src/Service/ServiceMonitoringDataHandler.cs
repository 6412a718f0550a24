/*
 * Serializable monitoring data for a service: pseudo-wire entries plus translation entries, each
 * keyed by node address, type and key. ServiceMonitoringData is the base that derived data types
 * extend. The generic handler passes the data to its base handler and exposes it again as the
 * derived type.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Service
{
  [DataContract(Namespace = "BELROBEX")]
  public class ServiceMonitoringDataTranslation
  {
    public ServiceMonitoringDataTranslation(Address nodeAddress, ServiceMonitoringDataHandler.TranslationTypes type, int key, string value)
    {
      NodeAddress = nodeAddress;
      Type = type;
      // The int key is kept as text, so 7 becomes "7".
      Key = key.ToString();
      Value = value;
    }

    [DataMember]
    public Address NodeAddress { get; set; }

    [DataMember]
    public ServiceMonitoringDataHandler.TranslationTypes Type { get; set; }

    [DataMember]
    public string Key { get; set; }

    [DataMember]
    public string Value { get; set; }
  }

  [DataContract(Namespace = "BELROBEX")]
  public class ServiceMonitoringData : MonitoringData
  {
    public ServiceMonitoringData()
    {
      PseudoWires = new List<ConnectionMonitoringDataPseudoWire>();
      Translations = new List<ServiceMonitoringDataTranslation>();
    }

    /// <summary>
    /// ToList gives new lists that hold the same element references as the source, so the source
    /// object itself is not retained; a null source list makes ToList throw ArgumentNullException.
    /// </summary>
    protected void Import(ServiceMonitoringData serviceMonitoringData)
    {
      // NOTE: We cannot simply store a reference to the incoming big (100MB+) dataobject, as then the dataholder instance will not be garbage collected.
      //		 Copy only the essential data and let the big object be garbage collected.
      PseudoWires = serviceMonitoringData.PseudoWires.ToList();
      Translations = serviceMonitoringData.Translations.ToList();
    }

    [DataMember]
    public List<ConnectionMonitoringDataPseudoWire> PseudoWires { get; set; }

    [DataMember]
    public List<ServiceMonitoringDataTranslation> Translations { get; set; }
  }

  public class ServiceMonitoringDataHandler<TServiceMonitoringData>: ServiceMonitoringDataHandler where TServiceMonitoringData : ServiceMonitoringData
  {
    /// <summary>
    /// The parameter type is the base data type, so the compiler does not check that the object
    /// matches TServiceMonitoringData.
    /// </summary>
    public ServiceMonitoringDataHandler(ServiceMonitoringData data) : base(data)
    {

    }

    protected new TServiceMonitoringData Data
    {
      // The cast throws InvalidCastException if the object given to the constructor is not a
      // TServiceMonitoringData.
      get { return (TServiceMonitoringData)base.Data; }
    }
  }
}
