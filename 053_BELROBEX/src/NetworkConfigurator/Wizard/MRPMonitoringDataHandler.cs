/*
 * Wraps MRPMonitoringData so MRP monitoring code can set its protocol record and append one
 * MRPNode per involved node, each built from an address and its positional property list.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
  public class MRPMonitoringDataHandler : MonitoringDataHandler<MRPMonitoringData>
  {

    public MRPMonitoringDataHandler(MRPMonitoringData data) : base(data)
    {
    }

    public void SetProtocolData(MRPProtocolData protocolData)
    {
      Data.Protocol = protocolData;
    }

    public List<MRPNode> Nodes { get { return Data.Nodes; } }

    public void AddInvolvedNode(Address address, List<FullPropertyIdentifier> properties)
    {
      Nodes.Add(new MRPNode(address, properties));
    }
  }
}
