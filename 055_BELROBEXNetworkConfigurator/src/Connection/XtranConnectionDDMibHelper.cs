using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Connection
{
  /// <summary>
  /// This class contains the code to handle xTran connection Distributed DMib mismatches
  /// </summary>
  [N50DDMIBHelper]
  public class XtranConnectionDDMibHelper : DDMibFactoryHelper
  {
    public XtranConnectionDDMibHelper(INetworkConfigurator nc) : base(nc)
    {
    }

    protected override IEnumerable<string> PrerequisiteHelpers
    {
      // These helpers are named as prerequisites for this one.
      get { return new List<string>() { "LinkAggregationDDMibHelper", "XtranLspDDMibHelper", "XtranNodeDDMibHelper" }; }
    }

    /// <summary>
    /// Builds the scenarios that bring the measured xTran connections on one node in line with the
    /// planned ones. Any element that is not an INode gives an empty list and an error log.
    /// </summary>
    public override List<Scenario> FixMismatches(ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result)
    {
      INode requestNode = element as INode;
      if (requestNode == null)
      {
        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Element {0} should be if type INode", element.Address);
        return new List<Scenario>();
      }

      var loadScenario = new Scenario(requestNode.Address, true);
      var unloadScenario = new Scenario(requestNode.Address, true);
      var modifyScenario = new Scenario(requestNode.Address, true);
      // Get the requested node from the measured model - might be null
      var measureNode = measuredModel.FindNetworkElement<INode>(requestNode.Address);

      // This holds the connections to be fully loaded on the node
      List<IXtranConnection> connectionsNeedReload = new List<IXtranConnection>();

      // This holds the participating xTran connections in the measured model
      List<IXtranConnection> measuredParticipatingConnections = new List<IXtranConnection>(measuredModel.GetElements<IXtranConnection>());

      // <latestConnection, measuredConnection> pairs which can be modified to reflect the latestConnection's structure
      Dictionary<IXtranConnection, IXtranConnection> latestMeasuredConnectionsToModify = new Dictionary<IXtranConnection, IXtranConnection>();

      // Get participating connections
      foreach (IConnection iconnection in NetworkConfigurator.ConnectionList)
      {
        IXtranConnection xtranConnection = iconnection as IXtranConnection;
        if (xtranConnection != null && xtranConnection.GetInvolvedNodesToLoad().Contains(requestNode))
        {
          // Try and find the connection in the measured model
          IXtranConnection measuredConnection = measuredModel.FindNetworkElement<IXtranConnection>(xtranConnection.Guid);
          // A connection absent from the measured model, or one whose change cannot be applied in
          // place, is loaded from scratch instead of modified.
          if (measuredConnection == null || iconnection.NeedsFullReloadForModification(requestNode, measuredConnection))
          {
            connectionsNeedReload.Add(xtranConnection);
          }
          else
          {
            // Removing the matched measured connection here leaves only unmatched ones in the
            // list, and those are the ones unloaded below.
            measuredParticipatingConnections.Remove(measuredConnection);
            latestMeasuredConnectionsToModify.Add(xtranConnection, measuredConnection);
          }
        }
      }

      // Load the new connections in the order from the core network to the edge
      foreach (var connection in connectionsNeedReload.OrderBy((c) => c is RingXtranConnection ? (c as RingXtranConnection).SubRingLevel : 0))
      {
        loadScenario.AddSubScenario(new SubScenario(requestNode.Address, SubScenarioAction.Load, connection.Address));
        loadScenario.Combine(connection.LoadToNode(requestNode, ref result));
      }

      // Unload existing connections which were not matched with a connection in the latest configuration
      foreach (var measuredConnection in measuredParticipatingConnections.OrderBy((c) => c is RingXtranConnection ? (c as RingXtranConnection).SubRingLevel : 0))
      {
        unloadScenario.AddSubScenario(new SubScenario(requestNode.Address, SubScenarioAction.Unload, measuredConnection.Address));
        unloadScenario.Combine(measuredConnection.UnloadFromNode(measureNode, NetworkConfigurator, ref result));
      }

      // Fix mismatches in existing connections which need to be fixed before the connection version fix
      foreach (var connectionPair in latestMeasuredConnectionsToModify.Where(pair => !Equals(pair.Key.VersionGuid, pair.Value.VersionGuid)))
      {
        modifyScenario.AddSubScenario(new SubScenario(requestNode.Address, SubScenarioAction.Modify, connectionPair.Key.Address));
        modifyScenario.Combine(connectionPair.Key.FixNodeMismatchesBeforeConnectionModify(requestNode, connectionPair.Value, ref result));
      }

      // Modify measured connections to reflect the latest connection's structure
      foreach (var connectionPair in latestMeasuredConnectionsToModify.Where(pair => !Equals(pair.Key.VersionGuid, pair.Value.VersionGuid)))
      {
        modifyScenario.AddSubScenario(new SubScenario(requestNode.Address, SubScenarioAction.Modify, connectionPair.Key.Address));
        modifyScenario.Combine(connectionPair.Key.FixNodeMismatchesConnectionModify(requestNode, connectionPair.Value, ref result));
      }

      // This extra UnloadConnection step names the node itself and is always added to the load
      // scenario, even when no connection was loaded.
      loadScenario.AddSubScenario(new SubScenario(requestNode.Address, SubScenarioAction.Unload, requestNode.Address));
      // The order of the returned scenarios is unload, then modify, then load.
      return new List<Scenario>() { unloadScenario, modifyScenario, loadScenario };
    }
  }
}
