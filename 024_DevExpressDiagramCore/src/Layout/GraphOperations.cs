/*
 * Builds the layout graph from diagram items. Nodes are the non-connector items, and edges come
 * from connectors. Unless ignoreProtectionProperty is set, only items and connectors with
 * AffectedByLayoutAlgorithms take part. Each connector end is first redirected to a container of
 * the item it touches, so edges run between top-level blocks rather than nested children.
 */
using System;
using System.Windows;
using Size = System.Windows.Size;
using Rect = System.Windows.Rect;
using Point = System.Windows.Point;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace DevExpress.Diagram.Core.Layout {
    using DevExpress.Diagram.Core.Layout.Native;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public static class GraphOperations {
        public static Graph<IDiagramItem> GetDiagramGraph(IDiagramControl diagram) {
            return GetItemsGraph(diagram.Items());
        }
        public static Graph<IDiagramItem> GetItemsGraph(IEnumerable<IDiagramItem> items, bool ignoreProtectionProperty = false) {
            return new Graph<IDiagramItem>(GetNodes(items, ignoreProtectionProperty), GetEdges(items, ignoreProtectionProperty));
        }

        /// <summary>
        /// ToList materializes the filter once, so the Graph receives a fixed node list instead of
        /// a query that would be re-run on each enumeration.
        /// </summary>
        static IEnumerable<IDiagramItem> GetNodes(IEnumerable<IDiagramItem> items, bool ignoreProtectionProperty) {
            return items.Where(item => (ignoreProtectionProperty || item.AffectedByLayoutAlgorithms) && !(item is IDiagramConnector)).ToList();
        }

        static IEnumerable<Edge<IDiagramItem>> GetEdges(IEnumerable<IDiagramItem> items, bool ignoreProtectionProperty) {
            // Maps a connector end to the last IDiagramContainer in its GetParents sequence, or to
            // the item itself when it has no container parent.
            Func<IDiagramItem, IDiagramItem> getEdgeItem = (IDiagramItem item) => {
                var parents = item.GetParents().OfType<IDiagramContainer>();
                if(!parents.Any())
                    return item;
                return parents.Last();
            };
            // Every edge gets weight 1, so later weight-based choices only break ties by traversal
            // order.
            Func<IDiagramConnector, Edge<IDiagramItem>> toEdge = connector => new Edge<IDiagramItem>(getEdgeItem(connector.BeginItem), getEdgeItem(connector.EndItem), 1);

            return items
                    .OfType<IDiagramConnector>()
                    .Where(connector => ignoreProtectionProperty || connector.AffectedByLayoutAlgorithms)
                    .Select(toEdge)
                    .Where(edge => edge.From != null && edge.To != null && !ReferenceEquals(edge.From, edge.To))
                    .Where(edge => ignoreProtectionProperty || edge.From.AffectedByLayoutAlgorithms && edge.To.AffectedByLayoutAlgorithms)
                    .Distinct()
                    .ToList();
        }
    }
}
