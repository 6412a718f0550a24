/*
 * Extends the wizard info contract with queries that derive model data from WCFWizardData. It
 * covers the connections a service uses, a flag per connection, counter data for TDM and serial
 * Ethernet services, and an Ethernet VLAN ID.
 */
using BELROBEX.Common;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Interface for storing information from a wizard
  /// </summary>
  public interface IWizardToModelInfo : BELROBEX.GuiRD.IWizardInfo
  {
    List<Connection> GetUsedConnectionsForService(WCFWizardData wizardData);

    Dictionary<Connection, bool> GetUsedConnectionsExtraInfoForService(WCFWizardData wizardData);

    Dictionary<Address, string> GetTdmServiceCounterData(WCFWizardData wizardData);

    Dictionary<Address, string> GetSerialEthernetServiceCounterData(WCFWizardData wizardData);

    int GetEthernetServiceVlanId(WCFWizardData wizardData);
    }
}
