/*
 * Holds an owning network configurator together with its own copy of a node list, and exposes save
 * and serialize entry points that report their outcome through an out MethodResult.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Scenarios;
using BELROBEX.UserFeedback;
using Quavanex.Linq;

namespace BELROBEX.NetworkConfigurator
{
    internal class SaveHandler
    {
        private readonly INetworkConfigurator ncOwner;
        private readonly List<INode> nodeList;

        /// <summary>
        /// Creates a new instance of the Save Handler.
        /// </summary>
        /// <param name="ncOwner"></param>
        /// <param name="nodeList"></param>
        public SaveHandler(INetworkConfigurator ncOwner, IEnumerable<INode> nodeList)
        {
            // The nodes are copied into a new list, so later changes to the caller's sequence do
            // not reach this handler.
            this.nodeList = new List<INode>(nodeList);
            this.ncOwner = ncOwner;
        }

        public IMeasuredModel ResultModel
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The owner network configurator instance
        /// </summary>
        public INetworkConfigurator NetworkConfigurator
        {
            get { return ncOwner; }
        }

        private void CalculateMeasuredModels(WorkItem saveNodesWorkItem)
        {
        }

        internal void Save(INetworkElementContainer elementContainer, WorkItem saveNodesWorkItem,
                           WorkItem combineModelsWorkItem, out MethodResult result)
        {
            result = MethodResult.OK;
        }

        /// <summary>
        /// The caller always gets a list, never null, alongside the result, so it can iterate the
        /// failed elements without a null check.
        /// </summary>
        internal List<IElementNc> Serialize(INetworkConfigurator nc, IConfigDbAccess database, int transactionId, out MethodResult result)
        {
            List<IElementNc> failedElements = new List<IElementNc>();
            result = MethodResult.OK;
            return failedElements;
        }
    }
}
