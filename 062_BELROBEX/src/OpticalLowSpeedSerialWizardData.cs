/*
 * Extends the service wizard data with a PortConfig list, serialized as a data member under the
 * "BELROBEX" contract namespace. Every constructor and ClearAllData start the list as a new empty
 * one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX;
using BELROBEX.NetworkConfigurator.ServiceWizard;

[DataContractAttribute(Namespace = "BELROBEX")]
public class OpticalLowSpeedSerialWizardData : ServiceWizardData
{
  public OpticalLowSpeedSerialWizardData(string wizardType)
      : base(wizardType)
  {
    InitLists();
  }

  public OpticalLowSpeedSerialWizardData(WCFWizardData sourceData)
      : base(sourceData)
  {
    InitLists();
    OpticalLowSpeedSerialWizardData opticalLowSpeedSerialWizardData = sourceData as OpticalLowSpeedSerialWizardData;
    if (opticalLowSpeedSerialWizardData != null)
    {
      // Copies the reference, so both objects share one list; a source of any other type leaves
      // the list empty.
      PortConfig = opticalLowSpeedSerialWizardData.PortConfig;
    }
  }

  public override void ClearAllData()
  {
    base.ClearAllData();
    InitLists();
  }

  private void InitLists()
  {
    PortConfig = new List<BELROBEX.NetworkConfigurator.ServiceWizard.OLSPortConfigData>();
  }

  [DataMember]
  public List<BELROBEX.NetworkConfigurator.ServiceWizard.OLSPortConfigData> PortConfig { get; set; }
}
