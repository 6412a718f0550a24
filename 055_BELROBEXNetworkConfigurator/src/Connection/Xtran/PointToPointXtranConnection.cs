using System.Collections.Generic;
using System.Linq;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Interface;
using Address = BELROBEX.Common.Address;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// A xTran connection based on point to point topology.
    /// Protection path is optional.
    /// </summary>
    public class PointToPointXtranConnection : XtranConnection
    {

        #region Constructors

        /// <summary>
        /// Constructor of a point to point Xtran connection based on a given database identification number.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="databaseId">Database identification number of the point to point Xtran connection.</param>
        public PointToPointXtranConnection(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
        }

        /// <summary>
        /// Constructor of a point to point Xtran connection based on a given name and topology type. (used when we create a new topology)
        /// </summary>
        /// <param name="nc">NC for container search.</param>
        /// <param name="name">Name of the point to point Xtran connection.</param>
        /// <param name="topologyType">Topology type.</param>
        public PointToPointXtranConnection(INetworkElementContainer nc, string name, NCDefinitions.TopologyTypes topologyType) : base(nc, name, topologyType)
        {
        }

        #endregion

        /// <summary>
        /// In this method we verify that the topology is valid. We have to verify the next:
        /// 1. There are exactly two nodes.
        /// 2. There is one unprotected LSP, or two LSPs of which the first is protected.
        /// 3. The protection LSP is not identical to the main LSP.
        /// </summary>
        /// <param name="lspList">List of all the created lsps in the topology.</param>
        /// <param name="nodeList">List of all the selected nodes in the topology.</param>
        /// <param name="result">The scenario in case that there is a protection in the configuration</param>
        public override void VerifyCorrectConnection(ICollection<ILSP> lspList, ICollection<INode> nodeList, ref MethodResult result)
        {
            //Verify in the base class.
            base.VerifyCorrectConnection(lspList, nodeList, ref result);

            //Verify that there is only two nodes.
            if (nodeList.Count != 2)
            {
                // Recorded without returning, so the LSP count is still checked.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalNumberOfConnectedNodesForPointToPointConnection));
            }

            //Verify that we have one or two LSPs.
            switch (lspList.Count)
            {
                // A single LSP must be unprotected; returns at once since no other check applies.
                case 1:
                    if (lspList.First().ProtectionType != NCDefinitions.PathProtectionType.None)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForPointToPointTopology));
                        return;
                    }
                    break;
                case 2:
                    // With two LSPs, the first in collection order must be protected.
                    if (lspList.First().ProtectionType == NCDefinitions.PathProtectionType.None)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForPointToPointTopology));
                    }
                    // True only when both LSPs start and end at selected nodes. The identity check
                    // needs this and a protection LSP, and is skipped otherwise.
                    bool isMainPathExist = lspList.All(lsp => (nodeList.Contains(lsp.DestinationNode) && nodeList.Contains(lsp.SourceNode)));
                    var internalLsp = lspList.FirstOrDefault(lsp => !lsp.IsProtectionLsp);
                    var externalLsp = lspList.FirstOrDefault(lsp => lsp.IsProtectionLsp);

                    if (isMainPathExist && externalLsp != null && externalLsp.IsIdenticalTo(internalLsp))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForPointToPointTopology));
                    }
                    break;
                // Zero or more than two LSPs; every count error uses the same code.
                default:
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForPointToPointTopology));

                    }
                    break;
            }
        }

        /// <summary>
        /// After loading, a connection without an unprotected working LSP gets every working LSP's
        /// pseudowires added to every protection LSP. The working LSPs keep theirs. With no LSPs
        /// nothing changes.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);

            // With old database version we didn't save protection LSP
            if (LSPs.Count > 0)
            {
                var internalLsp = LSPs.FirstOrDefault(x => !x.IsProtectionLsp && x.ProtectionType == NCDefinitions.PathProtectionType.None);
                if (internalLsp != null)
                {
                    return;
                }
            }

            // For protection old versions we build connection with PWs of path protection, so we need to move it from internal to external LSP 
            foreach (var protectionLsp in LSPs.Where(lsp => lsp.IsProtectionLsp))
            {
                foreach (var pw in LSPs.Where(lsp => !lsp.IsProtectionLsp).SelectMany(lsp => lsp.PseudoWires))
                {
                    protectionLsp.PseudoWires.Add(pw);
                }
            }
        }

        /// <summary>
        /// Gets a link monitoring information based on the pseudo wires and bfd sessions.
        /// </summary>
        /// <param name="result">Results to return to the larger application.</param>
        /// <returns>A link monitoring information objects.</returns>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            lock (this)
            {
                var monitoringData = new ConnectionMonitoringData();
                var dataHandler = new PointToPointConnectionMonitoringDataHandler(monitoringData);
                AddTunnelPropertiesToHandler(dataHandler);

                AddProtectionPropertiesToHandler(dataHandler);

                return monitoringData;
            }
        }

        private void AddProtectionPropertiesToHandler(ConnectionMonitoringDataHandler dataHandler)
        {
            // Reported only when both a working and a protection LSP exist and the source CSM of
            // the first LSP in the list supports protection.
            var connInt = LSPs.FirstOrDefault(lsp => !lsp.IsProtectionLsp);
            var connExt = LSPs.FirstOrDefault(lsp => lsp.IsProtectionLsp);
            var srcCSM = LSPs.Count > 0 ? LSPs[0].SourceNode.CSM as IProtectionCapableElement : null;

            if (connInt != null && connExt != null && srcCSM != null)
            {
                dataHandler.AddElps(srcCSM, connInt, this.Address, true);

                // BFD sessions of every LSP are added at both of its ends.
                foreach (var protectedLsp in LSPs)
                {
                    // E.g. session 17 gives index "0.17".
                    var bfdIndex = string.Format("0.{0}", protectedLsp.BfdSessionId);
                    var sourceNodeInt = protectedLsp.SourceNode.CSM as IRingConnectionCapableElement;
                    if(sourceNodeInt != null)
                    {
                        AddNodeBfdSessionPropertiesToHandler(dataHandler, protectedLsp.SourceNode.Address, sourceNodeInt, bfdIndex, protectedLsp.BfdSessionId.ToString());
                    }
                    var destNodeInt = protectedLsp.DestinationNode.CSM as IRingConnectionCapableElement;
                    if (destNodeInt != null)
                    {
                        AddNodeBfdSessionPropertiesToHandler(dataHandler, protectedLsp.DestinationNode.Address, destNodeInt, bfdIndex, protectedLsp.BfdSessionId.ToString());
                    }
                }

                var destCSM = connInt.DestinationNode.CSM as IProtectionCapableElement;
                if (destCSM != null)
                {
                    dataHandler.AddElps(destCSM, connInt, this.Address, false);
                }
            }
           
        }


        /// <summary>
        /// Runs only when a protection LSP exists. It adds maintenance entities for every LSP, then
        /// one ELPS group per protection LSP paired with the LSP it protects. Unprotected
        /// connections get only the base scenario. Applies to every connected node, not only tunnel
        /// ends.
        /// </summary>
        public override Scenario LoadToNode(INode node, ref MethodResult result)
        {
            var returnMe = base.LoadToNode(node, ref result);
            var nodeCSM = node.CSM;

            if (nodeCSM != null)
            {
                if (ConnectedNodes.Contains(node))
                {
                    if (LSPs.Any(lsp => lsp.IsProtectionLsp))
                    {
                        foreach (var lsp in LSPs)
                        {
                            returnMe.Combine(nodeCSM.CreateMaintenanceEntity(lsp.ToCreateCfmData()));
                        }

                        // Second pass, so all maintenance entities exist before any ELPS group
                        // refers to them.
                        foreach (var lsp in LSPs)
                        {
                            if (lsp.IsProtectionLsp) //Must be after BFD!!
                                returnMe.Combine(nodeCSM.CreateElps(this.ToElpsConfigurationData(lsp.ProtectedLsp, lsp)));
                        }

                    }
                }
            }
            else
            {
                // Only the error is recorded, and the base scenario is still returned.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noConfiguredCSMFound, node.Address));
            }
            return returnMe;
        }




        #region Methods
        /// <summary>
        /// Unloads a serviceModules from a CSM.
        /// </summary>
        /// <param name="node">The node that the CSM unloads from.</param>
        /// <param name="nc">All the nodes and connections in the NC.</param>
        /// <param name="result">The scenario in case that there is a protection in the configuration</param>
        /// <returns>Scenario that produces the unload.</returns>
        public override Scenario UnloadFromNode(INode node, INetworkConfigurator nc, ref MethodResult result)
        {
            // A protected connection is torn down in reverse order: all BFD sessions, all tunnels
            // down, the ELPS group keyed by the working tunnel id, then the maintenance entities.
            // An unprotected one gets only the base unload.
            var returnMe = new Scenario(node.Address, isAngel: true);
            var nodeCSM = node.CSM;

            if (nodeCSM != null)
            {
                if (ConnectedNodes.Contains(node))
                {
                    if(LSPs.Any(lsp => lsp.IsProtectionLsp))
                    {
                        foreach (var lsp in LSPs)
                        {
                            returnMe.Combine(nodeCSM.RemoveBfdConfiguration(lsp.BfdSessionId));
                        }

                        foreach (var lsp in LSPs)
                        {
                            returnMe.Combine(nodeCSM.SetLspAdminStateDown(lsp.ToRemoveLspData(node)));
                        }

                        returnMe.Combine(nodeCSM.RemoveElps(0, LSPs.First(lsp => !lsp.IsProtectionLsp).TunnelID));

                        foreach (var lsp in LSPs)
                        {
                            returnMe.Combine(nodeCSM.RemoveMaintenanceEntity(lsp.BfdSessionId));
                        }
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noConfiguredCSMFound, node.Address));
            }
            // Base teardown comes last and runs even without a CSM.
            returnMe.Combine(base.UnloadFromNode(node, nc, ref result));
            return returnMe;
        }


        #endregion
    }
}
