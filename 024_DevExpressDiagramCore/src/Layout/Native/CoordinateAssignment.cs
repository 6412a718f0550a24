/*
 * Turns layered graphs into node positions. For each disconnected graph it gives every node a
 * breadth slot, turns the slots into real breadth offsets and stacks the layers along the depth
 * axis; the graphs are then placed one after another using the layout settings. Slots come from
 * four alignment runs, each pairing incoming or outgoing edges with a lower or upper median
 * choice. Each run links nodes into chains along median edges that do not cross and moves every
 * chain to one shared position; the final slot is the mean of the two middle results. Slots are
 * whole or half numbers: a whole slot is a column as wide as its widest real node, and a half slot
 * centres the node on the gap between two columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
namespace DevExpress.Diagram.Core.Layout.Native
{
    public static class CoordinateAssignment<T>
    {
        /// <summary>
        /// Top modes align each node with a neighbour reached by an incoming edge, and Bottom modes
        /// with one reached by an outgoing edge. Left and Right decide which median is used when
        /// the edge count is even, and the side from which conflicts are scanned.
        /// </summary>
        enum MedianAlignmentMode
        {
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight
        }
        /// <summary>
        /// Lazy iterator: nothing is laid out until the result is enumerated. The tuple from
        /// GetOffsetAndAdvanceDepth gives, as its first item, the running depth for the next graph
        /// and, as its second, the offset applied to this graph's positions.
        /// </summary>
        public static IEnumerable<PositionInfo<T>> GetCoordinate(IEnumerable<GraphInfo<T>> disconnectedGraphs, Func<T, Size> getSize, GraphSugiyamaLayoutSettings settings)
        {
            double totalDepth = settings.GetStartTotalDepth();
            double totalBreadth = 0;
            var layoutInfos = new List<LayoutInfo<T>>();
            foreach (var graph in disconnectedGraphs)
            {
                var coordinates = GetCoordinate(graph, getSize, settings.SugiyamaLayout);
                // Every graph is laid out before any is placed, because the page breadth depends
                // on the widest graph.
                totalBreadth = Math.Max(totalBreadth, settings.GetBreadth(coordinates.TotalSize));
                layoutInfos.Add(coordinates);
            }
            double pagesBreadth = settings.GetPagesBreadth(totalBreadth);
            foreach (var layoutInfo in layoutInfos)
            {
                var totalDepthInfo = settings.GetOffsetAndAdvanceDepth(layoutInfo.TotalSize, totalDepth, pagesBreadth);
                var offset = totalDepthInfo.Do(x => totalDepth = x.Item1).Item2;
                foreach (var positionInfo in layoutInfo.Positions)
                {
                    yield return positionInfo.Offset(offset);
                }
            }
        }
        /// <summary>
        /// Layers are built only from real nodes, so dummy nodes get no position. They still take
        /// part in slot assignment and column sizing through graph.NodesInfo.
        /// </summary>
        public static LayoutInfo<T> GetCoordinate(GraphInfo<T> graph, Func<T, Size> getSize, SugiyamaLayoutSettings settings)
        {
            getSize = getSize.CheckNotASize();
            var currentPosition = new Point();
            Func<T, double> getBreadthSize = (node) => settings.BreadthOrientation.GetSize(getSize(node));
            Func<T, double> getDepthSize = (node) => settings.DepthOrientation.GetSize(getSize(node));
            Func<double, double> getDirectedValue = (value) => settings.LogicalDirection.GetDirectedValue(value);
            Func<double, double, double> chooseNearValue = (near, far) => settings.LogicalDirection.ChooseDirectionStartValue(near, far);
            Func<double, Point> setPosition = (position) => settings.BreadthOrientation.SetPoint(currentPosition, position);
            Func<double, Point> offsetPosition = (position) => settings.DepthOrientation.OffsetPoint(currentPosition, position);
            Func<Point, double> getNodePosition = (nodePosition) => settings.BreadthOrientation.GetPoint(nodePosition);
            var absoluteCoordinates = GetAbsoluteCoordinate(graph);
            var layers = GetSortedLayers(graph.NodesInfo.Where(nodeInfo => !nodeInfo.IsDummy));
            var absolutePosition = GetAbsolutePosition(graph.NodesInfo, absoluteCoordinates, getBreadthSize, settings.ColumnSpacing);
            var nodePositions = new Dictionary<T, Point>();
            double totalDepth = 0;
            double minBreadth = double.MaxValue;
            double maxBreadth = double.MinValue;
            foreach (var layerNumber in layers.Keys)
            {
                double maxDepth = 0;
                foreach (var nodeInfo in layers[layerNumber])
                {
                    var node = nodeInfo.Node;
                    // The logical direction picks either 0 or the node's depth size here. The
                    // node's corner is then shifted back by that amount along depth.
                    var depthSize = chooseNearValue(0, getDepthSize(node));
                    // Sets only the breadth part of the cursor to the node's column-based offset,
                    // so nodes in one layer share a depth line.
                    currentPosition = setPosition(absolutePosition(absoluteCoordinates[nodeInfo], getBreadthSize(node)));
                    var nodePosition = offsetPosition(-depthSize);
                    nodePositions[node] = nodePosition;
                    // Min and max breadth across all layers are kept so the whole layout can later
                    // be shifted to start at breadth 0.
                    minBreadth = Math.Min(minBreadth, getNodePosition(nodePosition));
                    maxBreadth = Math.Max(maxBreadth, getNodePosition(nodePosition) + getBreadthSize(node));
                    maxDepth = Math.Max(maxDepth, getDepthSize(node));
                }
                // A layer is as deep as its deepest node. The cursor then returns to breadth 0 and
                // moves along depth by that depth plus LayerSpacing, signed by the logical
                // direction.
                totalDepth += maxDepth;
                currentPosition = setPosition(0);
                currentPosition = offsetPosition(getDirectedValue(maxDepth + settings.LayerSpacing));
            }
            // Adds one spacing per gap between layers. For example, three layers with depths 40,
            // 60 and 40 and a spacing of 20 give 140 + 40 = 180.
            totalDepth += settings.LayerSpacing * (layers.Keys.Count - 1);
            // Moves the minimum breadth to 0. Along depth the shift is 0 or the total depth,
            // depending on which start value the direction chooses.
            var offset = settings.BreadthOrientation.MakePoint(-minBreadth, chooseNearValue(0, totalDepth));
            return new LayoutInfo<T>(nodePositions.Select(pair => new PositionInfo<T>(pair.Key, pair.Value).Offset(offset)), settings.DepthOrientation.MakeSize(totalDepth, maxBreadth - minBreadth));
        }
        /// <summary>
        /// Builds the column table once and returns a mapper from a node's slot and breadth size to
        /// its breadth offset.
        /// </summary>
        static Func<double, double, double> GetAbsolutePosition(IEnumerable<NodeInfo<T>> nodesInfo, Dictionary<NodeInfo<T>, double> absoluteCoordinates, Func<T, double> getBreadthSize, double columnSpacing)
        {
            var absoluteOffsetMatrix = GenerateAbsoluteOffsetMatrix(nodesInfo, absoluteCoordinates, getBreadthSize);
            var absoluteOffsetInfo = GenerateAbsoluteOffsetInfo(absoluteOffsetMatrix, columnSpacing);
            return (absoluteCoordinate, itemSize) =>
            {
                double intAbsCoord = Math.Truncate(absoluteCoordinate);
                double leftOffset = absoluteOffsetInfo[intAbsCoord].Item1;
                double width = absoluteOffsetInfo[intAbsCoord].Item2;
                // A whole slot centres the node in its column: left 120, width 100 and size 60
                // give 140. A half slot centres the node on the gap after the column: left 0,
                // width 100, spacing 20 and size 60 give 100 - 20 = 80, so the node spans 80 to
                // 140 with its centre at 110, the middle of the 100 to 120 gap.
                if (absoluteCoordinate % 1 == 0)
                    return leftOffset + (width - itemSize) / 2;
                else
                    return leftOffset + (width - (itemSize - columnSpacing) / 2);
            };
        }
        /// <summary>
        /// Maps each truncated slot to the widest real node using it. A node on a half slot counts
        /// fully in both neighbouring columns. Dummy nodes only make sure their columns exist, at
        /// width 0 if nothing else is there.
        /// </summary>
        static SortedDictionary<double, double> GenerateAbsoluteOffsetMatrix(IEnumerable<NodeInfo<T>> nodesInfo, Dictionary<NodeInfo<T>, double> absoluteCoordinates, Func<T, double> getBreadthSize)
        {
            var absoluteOffsetMatrix = new SortedDictionary<double, double>();
            Action<double> addDummyCell = (intAbsCoord) =>
            {
                absoluteOffsetMatrix.GetOrAdd(intAbsCoord, () => 0);
                absoluteOffsetMatrix[intAbsCoord] = Math.Max(0, absoluteOffsetMatrix[intAbsCoord]);
            };
            Action<T, double> addCell = (node, intAbsCoord) =>
            {
                absoluteOffsetMatrix.GetOrAdd(intAbsCoord, () => getBreadthSize(node));
                absoluteOffsetMatrix[intAbsCoord] = Math.Max(getBreadthSize(node), absoluteOffsetMatrix[intAbsCoord]);
            };
            nodesInfo.ForEach(nodeInfo =>
            {
                var intAbsCoord = Math.Truncate(absoluteCoordinates[nodeInfo]);
                if (nodeInfo.IsDummy)
                {
                    addDummyCell(intAbsCoord);
                    if (absoluteCoordinates[nodeInfo] % 1 != 0)
                        addDummyCell(intAbsCoord + 1);
                }
                else
                {
                    addCell(nodeInfo.Node, intAbsCoord);
                    if (absoluteCoordinates[nodeInfo] % 1 != 0)
                        addCell(nodeInfo.Node, intAbsCoord + 1);
                }
            });
            return absoluteOffsetMatrix;
        }
        /// <summary>
        /// Columns are packed in key order: each gets its left offset and width, and the next
        /// starts after width plus spacing. For example, widths 100, 0 and 60 with spacing 20 give
        /// offsets 0, 120 and 140. Slot numbers that no node uses take no space.
        /// </summary>
        static SortedDictionary<double, Tuple<double, double>> GenerateAbsoluteOffsetInfo(SortedDictionary<double, double> absoluteOffsetMatrix, double columnSpacing)
        {
            double leftOffset = 0;
            // The running offset depends on ToDictionary visiting the sorted source in key order,
            // with each value lambda called once per entry.
            return new SortedDictionary<double, Tuple<double, double>>(absoluteOffsetMatrix.ToDictionary(pair => pair.Key, pair =>
            {
                var result = Tuple.Create(leftOffset, pair.Value);
                leftOffset += pair.Value + columnSpacing;
                return result;
            }));
        }
        /// <summary>
        /// Computes one integer position per node for each of the four modes and averages the two
        /// middle ones, so the result is whole or half. For example, 2, 5, 3 and 4 sort to 2, 3, 4,
        /// 5 and give 3.5.
        /// </summary>
        static Dictionary<NodeInfo<T>, double> GetAbsoluteCoordinate(GraphInfo<T> graphInfo)
        {
            var mediansPositions = new List<Dictionary<NodeInfo<T>, int>>();
            foreach (MedianAlignmentMode medianAlignmentMode in Enum.GetValues(typeof(MedianAlignmentMode)))
            {
                mediansPositions.Add(GetPositionsByMedian(graphInfo, medianAlignmentMode));
            }
            return graphInfo.NodesInfo.ToDictionary(nodeInfo => nodeInfo, nodeInfo =>
            {
                var xCoords = mediansPositions.Select(positions => positions[nodeInfo]).ToList();
                xCoords.Sort();
                return (xCoords[1] + xCoords[2]) / 2d;
            });
        }
        /// <summary>
        /// Positions start at each node's in-layer order. Blocks are handled in their sorted order,
        /// and each block is moved to the largest position among its nodes.
        /// </summary>
        static Dictionary<NodeInfo<T>, int> GetPositionsByMedian(GraphInfo<T> graphInfo, MedianAlignmentMode medianAlignmentMode)
        {
            var sortedLayers = GetSortedLayers(graphInfo.NodesInfo);
            var positions = graphInfo.NodesInfo.ToDictionary(nodeInfo => nodeInfo, nodeInfo => nodeInfo.Position);
            var adjacentEdges = GetAdjacentEdges(graphInfo);
            var medians = GetMedians(graphInfo.NodesInfo, adjacentEdges, medianAlignmentMode);
            Action<List<NodeInfo<T>>> process = block =>
            {
                int maxPosition = block.Max(nodeInfo => positions[nodeInfo]);
                block.ForEach(currentNodeInfo =>
                {
                    int delta = maxPosition - positions[currentNodeInfo];
                    // When a node moves right by delta, every node after it in its layer, judged
                    // by the original Position, moves by the same delta, so the layer order is
                    // kept. For example, a block at positions 1 and 3 moves its first node to 3
                    // and moves that node's later neighbours by 2.
                    if (delta > 0)
                        sortedLayers[currentNodeInfo.Layer].Where(nodeInfo => nodeInfo.Position > currentNodeInfo.Position).ForEach(nodeInfo => positions[nodeInfo] += delta);
                    positions[currentNodeInfo] = maxPosition;
                });
            };
            var filteredMedians = ResolveConflicts(sortedLayers, medians, medianAlignmentMode);
            var blocks = GetSortedBlocks(graphInfo.NodesInfo, filteredMedians, medianAlignmentMode);
            blocks.ForEach(process);
            return positions;
        }
        /// <summary>
        /// Edge lists are sorted by the position of the node at the far end, which the median index
        /// depends on. Nodes without edges share one empty list.
        /// </summary>
        static Func<NodeInfo<T>, Tuple<List<EdgeInfo<T>>, List<EdgeInfo<T>>>> GetAdjacentEdges(GraphInfo<T> graphInfo)
        {
            var outgoing = graphInfo.EdgesInfo
                .GroupBy(edgeInfo => edgeInfo.From)
                .ToDictionary(
                    group => group.Key,
                    group => group
                        .OrderBy(edgeInfo => edgeInfo.To.Position)
                        .ToList()
                );
            var incoming = graphInfo.EdgesInfo
                .GroupBy(edgeInfo => edgeInfo.To)
                .ToDictionary(
                    group => group.Key,
                    group => group
                        .OrderBy(edgeInfo => edgeInfo.From.Position)
                        .ToList()
                );
            var empty = new List<EdgeInfo<T>>();
            return node => new Tuple<List<EdgeInfo<T>>, List<EdgeInfo<T>>>(incoming.GetValueOrDefault(node, empty), outgoing.GetValueOrDefault(node, empty));
        }
        /// <summary>
        /// Layer number maps to the nodes of that layer ordered by Position. Layers are enumerated
        /// in ascending order.
        /// </summary>
        static SortedDictionary<int, List<NodeInfo<T>>> GetSortedLayers(IEnumerable<NodeInfo<T>> nodesInfo)
        {
            return new SortedDictionary<int, List<NodeInfo<T>>>(nodesInfo
                .GroupBy(info => info.Layer)
                .ToDictionary(
                    group => group.Key,
                    group => group
                        .OrderBy(nodeInfo => nodeInfo.Position)
                        .ToList()
                )
            );
        }
        static Dictionary<NodeInfo<T>, EdgeInfo<T>> GetMedians(IEnumerable<NodeInfo<T>> nodesInfo, Func<NodeInfo<T>, Tuple<List<EdgeInfo<T>>, List<EdgeInfo<T>>>> getAdjacentEdges, MedianAlignmentMode medianAlignmentMode)
        {
            // A node with no edges in the chosen direction gets a null median, which later ends
            // its block.
            return nodesInfo.ToDictionary(nodeInfo => nodeInfo, nodeInfo =>
            {
                var adjacentEdges = GetActualAdjacentEdge(getAdjacentEdges(nodeInfo), medianAlignmentMode);
                var medianPosition = GetMedianPosition(adjacentEdges.Count, medianAlignmentMode);
                if (medianPosition == -1) return null;
                return adjacentEdges[medianPosition];
            });
        }
        static List<EdgeInfo<T>> GetActualAdjacentEdge(Tuple<List<EdgeInfo<T>>, List<EdgeInfo<T>>> adjacentEdges, MedianAlignmentMode medianAlignmentMode)
        {
            if (medianAlignmentMode == MedianAlignmentMode.TopLeft || medianAlignmentMode == MedianAlignmentMode.TopRight)
                return adjacentEdges.Item1;
            if (medianAlignmentMode == MedianAlignmentMode.BottomLeft || medianAlignmentMode == MedianAlignmentMode.BottomRight)
                return adjacentEdges.Item2;
            throw new InvalidOperationException();
        }
        /// <summary>
        /// With an odd count the middle edge is used. With an even count Left modes take the lower
        /// middle and Right modes the upper: a count of 4 gives 1 or 2, and a count of 3 gives 1.
        /// </summary>
        static int GetMedianPosition(int adjacentEdgesCount, MedianAlignmentMode medianAlignmentMode)
        {
            if (adjacentEdgesCount == 0)
                return -1;
            if (adjacentEdgesCount % 2 != 0)
                return adjacentEdgesCount / 2;
            if (medianAlignmentMode == MedianAlignmentMode.TopLeft || medianAlignmentMode == MedianAlignmentMode.BottomLeft)
                return adjacentEdgesCount / 2 - 1;
            if (medianAlignmentMode == MedianAlignmentMode.TopRight || medianAlignmentMode == MedianAlignmentMode.BottomRight)
                return adjacentEdgesCount / 2;
            throw new InvalidOperationException();
        }
        /// <summary>
        /// Per layer, nodes are scanned left to right for Left modes and right to left for Right
        /// modes. A median is kept only if its neighbour lies strictly beyond every neighbour
        /// already kept, so kept median edges in a layer neither cross nor share a neighbour. Other
        /// nodes get null.
        /// </summary>
        static Dictionary<NodeInfo<T>, EdgeInfo<T>> ResolveConflicts(SortedDictionary<int, List<NodeInfo<T>>> layers, Dictionary<NodeInfo<T>, EdgeInfo<T>> medians, MedianAlignmentMode medianAlignmentMode)
        {
            var filteredMedians = new Dictionary<NodeInfo<T>, EdgeInfo<T>>();
            Func<EdgeInfo<T>, int> getMedianPosition = median => medianAlignmentMode == MedianAlignmentMode.TopLeft || medianAlignmentMode == MedianAlignmentMode.TopRight ? median.From.Position : median.To.Position;
            Func<List<NodeInfo<T>>, IEnumerable<NodeInfo<T>>> getNodesForAlignment = nodesInfo => medianAlignmentMode == MedianAlignmentMode.TopLeft || medianAlignmentMode == MedianAlignmentMode.BottomLeft ? nodesInfo.AsEnumerable() : nodesInfo.OrderByDescending(nodeInfo => nodeInfo.Position);
            // Equal positions count as a conflict: with {2} already kept, a Left scan drops a
            // median whose neighbour is also at 2.
            Func<SortedSet<int>, int, bool> checkConflict = (occupiedPositions, medianPosition) => occupiedPositions.Any() && (medianAlignmentMode == MedianAlignmentMode.TopLeft || medianAlignmentMode == MedianAlignmentMode.BottomLeft ? occupiedPositions.Max >= medianPosition : occupiedPositions.Min <= medianPosition);
            foreach (int key in layers.Keys)
            {
                var occupiedPositions = new SortedSet<int>();
                getNodesForAlignment(layers[key]).ForEach(nodeInfo =>
                {
                    var median = medians[nodeInfo];
                    if (median == null || checkConflict(occupiedPositions, getMedianPosition(median)))
                        filteredMedians[nodeInfo] = null;
                    else
                    {
                        filteredMedians[nodeInfo] = median;
                        occupiedPositions.Add(getMedianPosition(median));
                    }
                });
            }
            return filteredMedians;
        }
        static IEnumerable<List<NodeInfo<T>>> GetSortedBlocks(IEnumerable<NodeInfo<T>> nodesInfo, Dictionary<NodeInfo<T>, EdgeInfo<T>> medians, MedianAlignmentMode medianAlignmentMode)
        {
            // Bottom modes enumerate layers in ascending order and Top modes in descending order,
            // matching the direction in which GetBlock walks median edges. Each block starts from
            // the first node still left in this set.
            Func<IEnumerable<NodeInfo<T>>> getNodesInTraversalOrder = () => medianAlignmentMode == MedianAlignmentMode.BottomLeft || medianAlignmentMode == MedianAlignmentMode.BottomRight ?
                nodesInfo.OrderBy(nodeInfo => nodeInfo.Layer) :
                nodesInfo.OrderByDescending(nodeInfo => nodeInfo.Layer);
            var unexaminedNodesInTraversalOrder = new HashSet<NodeInfo<T>>(getNodesInTraversalOrder());

            // Orders blocks left to right. It compares positions within a layer that both blocks
            // share, looking first at x's leftmost node's layer and then at y's; with no shared
            // layer it compares the layers of their leftmost nodes. It returns 0 only for the same
            // list, so the sorted set never drops a distinct block.
            Func<List<NodeInfo<T>>, List<NodeInfo<T>>, int> comparer = (x, y) =>
            {
                if (Equals(x, y)) return 0;
                var xMinNodeInfo = x.MinBy(nodeInfo => nodeInfo.Position);
                var yHasLayerX = y.Find(nodeInfo => nodeInfo.Layer == xMinNodeInfo.Layer);
                if (yHasLayerX != null)
                {
                    return xMinNodeInfo.Position <= yHasLayerX.Position ? -1 : 1;
                }
                var yMinNodeInfo = y.MinBy(nodeInfo => nodeInfo.Position);
                var xHasLayerY = x.Find(nodeInfo => nodeInfo.Layer == yMinNodeInfo.Layer);
                if (xHasLayerY != null)
                {
                    return xHasLayerY.Position <= yMinNodeInfo.Position ? -1 : 1;
                }
                return xMinNodeInfo.Layer <= yMinNodeInfo.Layer ? -1 : 1;
            };
            var result = new SortedSet<List<NodeInfo<T>>>(new ComparerHelper<List<NodeInfo<T>>>(comparer));
            while (unexaminedNodesInTraversalOrder.Any())
            {
                var block = GetBlock(unexaminedNodesInTraversalOrder.First(), medians, medianAlignmentMode);
                result.Add(block);
                unexaminedNodesInTraversalOrder.ExceptWith(block);
            }
            return result;
        }
        /// <summary>
        /// Follows the filtered medians from the root: Top modes step to the edge's source and
        /// Bottom modes to its target. The walk stops at the first node whose median is null, and
        /// every node reached must have an entry in medians.
        /// </summary>
        static List<NodeInfo<T>> GetBlock(NodeInfo<T> root, Dictionary<NodeInfo<T>, EdgeInfo<T>> medians, MedianAlignmentMode medianAlignmentMode)
        {
            var block = new List<NodeInfo<T>>();
            EdgeInfo<T> currentMedian = null;
            Func<EdgeInfo<T>, NodeInfo<T>> getActualNode = median => medianAlignmentMode == MedianAlignmentMode.TopLeft || medianAlignmentMode == MedianAlignmentMode.TopRight ? median.From : median.To;
            Action<NodeInfo<T>> addNodeToBlock = (nodeInfo) =>
            {
                block.Add(nodeInfo);
                currentMedian = medians[nodeInfo];
            };
            addNodeToBlock(root);
            while (currentMedian != null)
            {
                addNodeToBlock(getActualNode(currentMedian));
            }
            return block;
        }
    }
}
