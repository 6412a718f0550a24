using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using System;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.SharedResourceManager
{
    public static class NodeExtensionMethods
    {
        /// <summary>
        /// Get all services from a node. This is not included in the "INode" interface itself due to the shared dependencies involved.
        /// </summary>
        /// <typeparam name="T">The type of services you want. Give IService for all services.</typeparam>
        /// <param name="node">The node from which you want to get the services</param>
        /// <param name="cachedConnections">(Optional) A list of cached connections. Otherwise the connections will be taken from the node.</param>
        /// <param name="addServicesInConnections">(Optional) If true, the services from the connections on this node will also be counted. True by default.</param>
        public static List<T> GetAllServices<T>(this INode node, List<IXtranConnection> cachedConnections = null, bool addServicesInConnections = true) where T : class, IService
        {
            // Services are de-duplicated per port set and per connection set, but not across the
            // two, so a service reached both ways appears twice.
            var refs = node.PortList.SelectMany(p => p.Services).OfType<T>().Distinct().ToList();
            if (addServicesInConnections)
            {
                // A null cache means the connections are looked up from the node, which walks
                // every connected WAN link.
                var connections = cachedConnections ?? node.GetAllConnections<IXtranConnection>();
                refs.AddRange(connections.SelectMany(conn => conn.Services).OfType<T>().Distinct());
            }
            return refs;
        }

        /// <summary>
        /// Get all connections from a node. This is not included in the "INode" interface itself due to the shared dependencies involved.
        /// </summary>
        /// <typeparam name="T">The type of connections you want. Give IXtranConnection for all connections.</typeparam>
        /// <param name="node">The node from which you want to get the connections</param>
        /// <param name="addConnectionsWhereNodeIsLsr">(Optional) If true, connections will also be counted for nodes that are LSRs (and thus don't have this node as edge) True by default (should always be True!).</param>
        public static List<T> GetAllConnections<T>(this INode node, bool addConnectionsWhereNodeIsLsr = true) where T : class, IXtranConnection
        {
            // Connections are found through the LSPs on the node's WAN links.
            IEnumerable<ILSP> lsps = node.ConnectedWanLinks.SelectMany(link => link.LSPs);
            if (!addConnectionsWhereNodeIsLsr)
            {
                // With the flag off, only LSPs where this node is an edge node count, so LSR-only
                // transit connections are left out.
                lsps = lsps.Where(lsp => lsp.EdgeNodes.Contains(node));
            }
            // Distinct comes before OfType, so each connection appears once whatever type is asked
            // for.
            return lsps.SelectMany(lsp => lsp.Connections).Distinct().OfType<T>().ToList();
        }

        /// <summary>
        /// Get all enabled protocols.
        /// </summary>
        /// <typeparam name="T">Use INCProtocol for all protocols.</typeparam>
        /// <param name="node">The node from which you want to get the protocols</param>
        public static List<T> GetAllProtocols<T>(this INode node) where T : class, INCProtocol
        {
            return node.GetAllEnabledProtocols().OfType<T>().ToList();
        }
    }
}
