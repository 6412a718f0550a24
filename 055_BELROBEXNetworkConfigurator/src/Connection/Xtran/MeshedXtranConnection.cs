using System.Collections.Generic;
using System.Linq;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Interface;
using Address = BELROBEX.Common.Address;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// A xTran connection based on mesh topology.
    /// Protection path is optional.
    /// </summary>
    public class MeshedXtranConnection : XtranConnection
    {

        #region Constructors

        /// <summary>
        /// Constructor of a meshed Xtran connection based on a given database identification number.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="databaseId">Database identification number of the meshed Xtran connection.</param>
        public MeshedXtranConnection(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
        }

        /// <summary>
        /// Constructor of a meshed Xtran connection based on a given name and topology type. (used when we create a new topology)
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="name">Name of the meshed Xtran connection.</param>
        /// <param name="topologyType">Topology type.</param>
        public MeshedXtranConnection(INetworkElementContainer nc, string name, NCDefinitions.TopologyTypes topologyType) : base(nc, name, topologyType)
        {
        }

        #endregion


        /// <summary>
        /// In this method we verify that the topology is valid. We have to verify the next:
        /// 1. There is a valid main path.
        /// 2. Each protection path matches a protected working path.
        /// 3. A protection path does not use only the links of its working path.
        /// </summary>
        /// <param name="lspList">List of all the created lsps in the topology.</param>
        /// <param name="nodeList">List of all the selected nodes in the topology.</param>
        /// <param name="result">The scenario in case that there is a protection in the configuration.</param>
        public override void VerifyCorrectConnection(ICollection<ILSP> lspList, ICollection<INode> nodeList, ref MethodResult result)
        {
            //Verify in the base class.
            base.VerifyCorrectConnection(lspList, nodeList, ref result);

            // Only working LSPs form the main path; protection LSPs are checked separately below.
            var mainLspList = lspList.Where(x => x.IsProtectionLsp == false);
            VerifyMainPath(mainLspList, nodeList, ref result);
           
            // Gets the full list because it splits working from protection LSPs itself.
            VerifyProtectionsPaths(lspList, ref result);

        }

        /// <summary>
        /// Checks each working LSP against protection LSPs with the same source and destination
        /// addresses, in that direction only. An unprotected working LSP with any match is an
        /// error. A protected one with more than one match is an error, and one with no match is
        /// accepted. Each failing working LSP adds its own InvalidTopology code, and one more is
        /// added when a protection LSP joins the end nodes of no working LSP, in either direction
        /// (a shared LSP may run the other way).
        /// </summary>
        private void VerifyProtectionsPaths(IEnumerable<ILSP> lspList, ref MethodResult result)
        {
            var mainLsps = lspList.Where(x => !x.IsProtectionLsp).ToList();

            var protectionLsps = lspList.Where(x => x.IsProtectionLsp).ToList();

            foreach (var workingLsp in mainLsps)
            {
                var matchingWorkingLsps = protectionLsps.Where(lsp => lsp.SourceNode.Address.Equals(workingLsp.SourceNode.Address) && lsp.DestinationNode.Address.Equals(workingLsp.DestinationNode.Address)).ToList();

                if (workingLsp.ProtectionType == NCDefinitions.PathProtectionType.None)
                {
                    if (matchingWorkingLsps.Any())
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForMeshTopology));
                    }
                }
                else if (matchingWorkingLsps.Count > 1)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForMeshTopology));
                }
                else if (matchingWorkingLsps.Count == 1)
                {
                    var protectionLsp = matchingWorkingLsps.First();
                    // All() is true on an empty sequence, so a protection LSP with no links also
                    // fails here.
                    var usesOnlyWorkingLinks = protectionLsp.Links.All(link => workingLsp.Links.Contains(link));

                    if (usesOnlyWorkingLinks)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForMeshTopology));
                    }
                }
            }

            if (protectionLsps.Any(lsp => !mainLsps.Any(w =>
                (lsp.SourceNode.Address.Equals(w.SourceNode.Address) && lsp.DestinationNode.Address.Equals(w.DestinationNode.Address)) ||
                (lsp.SourceNode.Address.Equals(w.DestinationNode.Address) && lsp.DestinationNode.Address.Equals(w.SourceNode.Address)))))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForMeshTopology));
            }
        }

        private void VerifyMainPath(IEnumerable<ILSP> mainLspList, ICollection<INode> nodeList, ref MethodResult result)
        {

            // A failed main path adds a single InvalidTopology code, and the protection check
            // still runs afterwards.
            var isValid = MainPathVerifier.IsMainPathValid(mainLspList, nodeList);

            if (!isValid)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLinkSelectionForMeshTopology));
            }
        }

        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            // Held while the LSPs are read, excluding other code that locks this instance.
            lock (this)
            {
                var monitoringData = new ConnectionMonitoringData();
                var dataHandler = new MeshedConnectionMonitoringDataHandler(monitoringData);

                AddTunnelPropertiesToHandler(dataHandler);

                AddProtectionPropertiesToHandler(dataHandler);

                return monitoringData;
            }
        }

        /// <summary>
        /// Only LSPs that have a ProtectedLsp are handled, and connInt is that LSP. ELPS status is
        /// added at its source end (true) and its destination end (false). BFD sessions of both
        /// LSPs are added at both ends, but only when the source CSM supports protection.
        /// </summary>
        private void AddProtectionPropertiesToHandler(ConnectionMonitoringDataHandler dataHandler)
        {
            foreach (ILSP lsp in LSPs)
            {
                var connInt = lsp.ProtectedLsp;
                if (connInt != null)
                {
                    var protectedLsps = new List<ILSP>{connInt,lsp};

                    var srcCSM = connInt.SourceNode.CSM as IProtectionCapableElement;
                    if (srcCSM != null)
                    {
                        dataHandler.AddElps(srcCSM, connInt, this.Address, true);

                        foreach (var protectedLsp in protectedLsps)
                        {
                            // Index is "0." plus the session id, e.g. session 17 gives "0.17".
                            var bfdIndex = string.Format("0.{0}", protectedLsp.BfdSessionId);
                            var sourceNodeInt = protectedLsp.SourceNode.CSM as IRingConnectionCapableElement;
                            if (sourceNodeInt != null)
                            {
                                AddNodeBfdSessionPropertiesToHandler(dataHandler, protectedLsp.SourceNode.Address, sourceNodeInt, bfdIndex, protectedLsp.BfdSessionId.ToString());
                            }
                            var destNodeInt = protectedLsp.DestinationNode.CSM as IRingConnectionCapableElement;
                            if (destNodeInt != null)
                            {
                                AddNodeBfdSessionPropertiesToHandler(dataHandler, protectedLsp.DestinationNode.Address, destNodeInt, bfdIndex, protectedLsp.BfdSessionId.ToString());
                            }
                        }
                    }
                    // Checked separately, so the destination ELPS is reported even when the source
                    // CSM is not protection-capable.
                    var destCSM = connInt.DestinationNode.CSM as IProtectionCapableElement;
                    if (destCSM != null)
                    {
                        dataHandler.AddElps(destCSM, connInt, this.Address, false);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the base scenario. Each working LSP that ends at this node is paired with
        /// the first protection LSP sharing its endpoints in either direction. For each pair,
        /// maintenance entities and an ELPS group are added. Transit nodes get nothing extra.
        /// </summary>
        public override Scenario LoadToNode(INode node, ref MethodResult result)
        {
            var returnMe = base.LoadToNode(node, ref result);
            var nodeCSM = node.CSM;

            if (nodeCSM != null)
            {
                if (ConnectedNodes.Contains(node))
                {
                    // A copy, so pairs can be removed while LSPs itself is enumerated. Removing
                    // each visited working LSP and each matched protection LSP pairs every
                    // protection LSP at most once.
                    var lspListCopy = new List<ILSP>(LSPs);

                    foreach (var workingLsp in LSPs)
                    {
                        if(workingLsp.IsProtectionLsp)
                            continue;

                        lspListCopy.Remove(workingLsp);
                        if (workingLsp.SourceNode == node || workingLsp.DestinationNode == node)
                        {
                            foreach (var protectionLsp in lspListCopy)
                            {
                                if(!protectionLsp.IsProtectionLsp)
                                    continue;

                                if ((workingLsp.SourceNode == protectionLsp.SourceNode && workingLsp.DestinationNode == protectionLsp.DestinationNode) ||
                                    (workingLsp.SourceNode == protectionLsp.DestinationNode && workingLsp.DestinationNode == protectionLsp.SourceNode))
                                {
                                    // Maintenance entities come first because the ELPS group
                                    // refers to them by MEG id.
                                    returnMe.Combine(nodeCSM.CreateMaintenanceEntity(workingLsp.ToCreateCfmData()));
                                    returnMe.Combine(nodeCSM.CreateMaintenanceEntity(protectionLsp.ToCreateCfmData()));

                                    // Group id is the working tunnel id. MEG ids are the BFD
                                    // session ids, which must be non-negative or the uint cast
                                    // wraps (-1 becomes 4294967295).
                                    var elpsConfigurationData = new ElpsConfigurationData
                                    {
                                        PgId = workingLsp.TunnelID,
                                        WorkingMegId = (uint)workingLsp.BfdSessionId,
                                        ProtectionMegId = (uint)protectionLsp.BfdSessionId,
                                        WorkingTunnelIndex = workingLsp.TunnelIndex,
                                        ProtectionTunnelIndex = protectionLsp.TunnelIndex,
                                        WtrTime = ProtectionWtrTime,
                                        IsRevertive = IsProtectionRevertive
                                    };

                                    returnMe.Combine(nodeCSM.CreateElps(elpsConfigurationData));
                                    lspListCopy.Remove(protectionLsp);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a CSM only the error is recorded, and the base scenario is still
                // returned.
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
        /// <param name="result">The scenario in case that there is a protection in the configuration.</param>
        /// <returns>Scenario that produces the unload.</returns>
        public override Scenario UnloadFromNode(INode node, INetworkConfigurator nc, ref MethodResult result)
        {
            var returnMe = new Scenario(node.Address, isAngel: true);
            var nodeCSM = node.CSM;

            if (nodeCSM != null)
            {
                if (ConnectedNodes.Contains(node))
                {
                    var allLspsList = new List<ILSP>(LSPs);
                    foreach (var workingLsp in LSPs)
                    {
                        // Every protection LSP is set down, whether or not this node is one of its
                        // ends.
                        if (workingLsp.IsProtectionLsp)
                        {
                            returnMe.Combine(nodeCSM.SetLspAdminStateDown(workingLsp.ToRemoveLspData(node)));
                        }
                        else
                        {
                            //Remove the working LSP from the list to match it with the correct protection
                            allLspsList.Remove(workingLsp);

                            if (workingLsp.SourceNode == node || workingLsp.DestinationNode == node)
                            {
                                // Pairs by ProtectedLsp reference, not by endpoints as LoadToNode
                                // does.
                                var protectionLsp =
                                    allLspsList.FirstOrDefault(lsp => lsp.IsProtectionLsp && lsp.ProtectedLsp == workingLsp);

                                if (protectionLsp != null)
                                {
                                    // Reverse of loading: BFD sessions off, both tunnels down,
                                    // then the ELPS group, and only then the maintenance entities
                                    // it refers to.
                                    returnMe.Combine(nodeCSM.RemoveBfdConfiguration(protectionLsp.BfdSessionId));
                                    returnMe.Combine(nodeCSM.RemoveBfdConfiguration(workingLsp.BfdSessionId));
                                    returnMe.Combine(
                                        nodeCSM.SetLspAdminStateDown(protectionLsp.ToRemoveLspData(node)));
                                    returnMe.Combine(
                                        nodeCSM.SetLspAdminStateDown(workingLsp.ToRemoveLspData(node)));

                                    // Group id matches the PgId used when loading, the working
                                    // tunnel id.
                                    returnMe.Combine(nodeCSM.RemoveElps(0, workingLsp.TunnelID));
                                    returnMe.Combine(nodeCSM.RemoveMaintenanceEntity(protectionLsp.BfdSessionId));
                                    returnMe.Combine(nodeCSM.RemoveMaintenanceEntity(workingLsp.BfdSessionId));

                                    //1:1 cardinality between working lsp to protection lsp. Remove the found protection lsp from the list
                                    allLspsList.Remove(protectionLsp);
                                }
                            }
                            else
                            {
                                // A working LSP that only passes through this node is just set
                                // down.
                                returnMe.Combine(
                                    nodeCSM.SetLspAdminStateDown(workingLsp.ToRemoveLspData(node)));
                            }
                        }
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noConfiguredCSMFound, node.Address));
            }
            // Base teardown is appended last and runs even when the CSM is missing.
            returnMe.Combine(base.UnloadFromNode(node, nc, ref result));
            return returnMe;
        }

        #endregion
    }
}
