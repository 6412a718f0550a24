/*
 * Computes positions for the nodes of a graph or tree, returning each node with its point and each
 * layout with its overall size. LayoutGraph splits a graph into a forest, lays out every tree
 * through the tree settings, and stacks the results with page offsets. Tree layouts come in three
 * kinds: a non-compact one that reserves each subtree's full breadth, a compact one that places
 * layers bottom-up and then pushes shifts down subtrees, and a tip-over one that lists nodes in
 * rows with growing indentation. Breadth and depth axes are mapped to X and Y through orientation
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
namespace DevExpress.Diagram.Core.Layout.Native {
	public static class TreeLayout {
		/// <summary>
		/// True for a default tree value or one without a root; callers then return
		/// LayoutInfo.Empty.
		/// </summary>
		static bool CheckNotATree<T>(Tree<T> tree) {
			if(Equals(tree, default(Tree<T>)) || tree.Root == null) return true;
			return false;
		}
		/// <summary>
		/// An iterator, so no layout runs until the result is enumerated, and enumerating it again
		/// repeats the whole layout.
		/// </summary>
		public static IEnumerable<PositionInfo<T>> LayoutGraph<T>(Graph<T> graph, Func<T, Size> getSize, GraphTreeLayoutSettings settings) {
			double totalDepth = settings.GetStartTotalDepth();
			var layoutInfos = new List<LayoutInfo<T>>();
			double maxBreadth = 0;
			Action<LayoutInfo<T>> processLayoutInfo = (layoutInfo) => {
				layoutInfos.Add(layoutInfo);
				// The widest breadth over all pieces, trees and loose items alike, is what the
				// page breadth is derived from.
				maxBreadth = Math.Max(maxBreadth, settings.GetBreadth(layoutInfo.TotalSize));
			};
			foreach(var treeAndItem in graph.SplitToForest(settings.SplitMode)) {
				processLayoutInfo(settings.TreeLayoutSettings.LayoutTree(treeAndItem.Tree, getSize));
				// Items a split leaves outside its tree each become a one-node layout at the
				// origin, sized by getSize.
				var itemNotInTreeLayaoutInfos = GetItemsNotInTreeLayoutInfos(treeAndItem.Items, getSize);
				itemNotInTreeLayaoutInfos.ForEach(processLayoutInfo);
			}
			// Every tree and loose item is collected first, because page breadth depends on the
			// maximum over all of them.
			double pagesBreadth = settings.GetPagesBreadth(maxBreadth);
			foreach(var layoutInfo in layoutInfos) {
				var maybeTotalDepthWithOffset = settings.GetOffsetAndAdvanceDepth(layoutInfo.TotalSize, totalDepth, pagesBreadth);
				// The running depth changes only when the returned value carries one; the offset
				// in Item2 is applied either way.
				maybeTotalDepthWithOffset.Do(x => totalDepth = x.Item1);
				var finalOffset = maybeTotalDepthWithOffset.Item2;
				foreach(var positionInfo in layoutInfo.Positions) {
					yield return positionInfo.Offset(finalOffset);
				}
			}
		}
		static IEnumerable<LayoutInfo<T>> GetItemsNotInTreeLayoutInfos<T>(IEnumerable<T> itemsNotInTree, Func<T, Size> getSize) {
			return itemsNotInTree.Select(itemNotInTree => new LayoutInfo<T>(new PositionInfo<T>(itemNotInTree, default(Point)).Yield(), getSize(itemNotInTree)));
		}
		public static LayoutInfo<T> LayoutTree<T>(Tree<T> tree, Func<T, Size> getSize, TreeLayoutSettings settings) {
			if(CheckNotATree(tree)) return LayoutInfo<T>.Empty;
			getSize = GraphOperationsCore.CheckNotASize(getSize);
			if(!settings.IsCompact)
				return LayoutNonCompactTree(tree, getSize, settings);
			else
				return LayoutCompactTree(tree, getSize, settings);
		}
		/// <summary>
		/// Two passes: the first tree transform computes, for each node, the summed breadth of its
		/// children with spacing between them; the second turns those breadths into points.
		/// </summary>
		static LayoutInfo<T> LayoutNonCompactTree<T>(Tree<T> tree, Func<T, Size> getSize, TreeLayoutSettings settings) {
			// A subtree's breadth is the larger of its children's summed breadth and the node's
			// own breadth.
			Func<TreeWrapper<T, double>, double> getTotalBreadth = x => Math.Max(x.Value, settings.BreadthOrientation.GetSize(getSize(x.Item)));
			Func<Size, double> getDepthSize = x => settings.DepthOrientation.GetSize(x);
			Func<Size, double> getBreadthSize = x => settings.BreadthOrientation.GetSize(x);
			Func<T, double> getItemDepthSize = x => getDepthSize(getSize(x));
			Func<T, double> getItemBreadthSize = x => getBreadthSize(getSize(x));
			double maxDepth = 0;
			var wrapperTree = tree.Root
				.TransformTree(0d, tree.GetChildren,
					(children, item, depth) => {
						maxDepth = Math.Max(maxDepth, depth + getItemDepthSize(item));
						// Example: children of breadth 40 and 60 with spacing 10 give 40 + 10 + 60
						// = 110.
						return children.Select(getTotalBreadth).InsertDelimiter(getBreadthSize(settings.Spacing)).Sum();
					},
					x => x,
					(depth, item) => depth + getItemDepthSize(item) + getDepthSize(settings.Spacing),
					(depth, _) => depth);
			// Places a node inside its children's breadth: Near at 0, Far at the end, otherwise
			// centered; never negative, so a node wider than its children starts at 0.
			Func<double, double, double> getItemOffset = (itemValue, itemSize) =>
				settings.Alignment == Alignment.Near ? 0 :
				settings.Alignment == Alignment.Far ? Math.Max(0, itemValue - itemSize) :
				Math.Max(0, (itemValue - itemSize) / 2);
			var tree2 = wrapperTree.TransformTree(
				new Point(0, settings.LogicalDirection.ChooseDirectionStartValue(0, maxDepth)),
				x => x.Children,
				(TreeWrapper<T, Point>[] children, TreeWrapper<T, double> item, Point position) => {
					Size itemSize = getSize(item.Item);
					double breadthOffset = getItemOffset(item.Value, getBreadthSize(itemSize));
					// In the direction that starts from maxDepth, the node's depth size is
					// subtracted so the node ends at its depth instead of starting there.
					double depthOffset = settings.LogicalDirection.ChooseDirectionStartValue(0, getDepthSize(itemSize));
					var newPoint = position.OffsetPoint(new Point(breadthOffset, settings.LogicalDirection.GetDirectedValue(depthOffset)));
					return settings.BreadthOrientation.MakePoint(newPoint.X, newPoint.Y);
				},
				x => x.Item,
				(position, item) => {
					// Centers children under a parent wider than them: parent 150 over children
					// totalling 110 shifts the first child by 20; narrower parents give 0.
					double breadthOffset = Math.Max(0, (-item.Value + getItemBreadthSize(item.Item)) / 2);
					double depthOffset = getItemDepthSize(item.Item) + getDepthSize(settings.Spacing);
					return position.OffsetPoint(new Point(breadthOffset, settings.LogicalDirection.GetDirectedValue(depthOffset)));
				},
				(position, item) => position.OffsetPoint(new Point(getTotalBreadth(item) + getBreadthSize(settings.Spacing), 0)));
			return new LayoutInfo<T>(
				positions: tree2.Yield().Flatten(x => x.Children).Select(x => new PositionInfo<T>(x.Item, x.Value)),
				totalSize: settings.DepthOrientation.MakeSize(maxDepth, Math.Max(wrapperTree.Value, getItemBreadthSize(wrapperTree.Item))));
		}
		/// <summary>
		/// Places nodes by breadth-first layers, deepest first, so every parent sees its children's
		/// positions; overlaps are solved by recording a shift per node and applying it to
		/// descendants afterwards.
		/// </summary>
		static LayoutInfo<T> LayoutCompactTree<T>(Tree<T> tree, Func<T, Size> getSize, TreeLayoutSettings settings) {
			Func<T, double> getItemBreadthSize = (T node) => settings.BreadthOrientation.GetSize(getSize(node));
			Func<double, double, Point> makeBreadthPoint = (double primary, double secondary) => settings.BreadthOrientation.MakePoint(primary, secondary);
			Func<Point, double> getBreadthPoint = (Point point) => settings.BreadthOrientation.GetPoint(point);
			SortedDictionary<int, IEnumerable<T>> layers = GetLayers(tree);
			double layersSpacing = settings.DepthOrientation.GetSize(settings.Spacing);
			double nodesSpacing = settings.BreadthOrientation.GetSize(settings.Spacing);
			Tuple<double, Dictionary<int, double>> totalAndLayersDepth = GetTotalAndLayersDepth(layers, getItemDepthSize: (x) => settings.DepthOrientation.GetSize(getSize(x)), layersSpacing: layersSpacing);
			double totalDepth = totalAndLayersDepth.Item1;
			Dictionary<int, double> layersDepth = totalAndLayersDepth.Item2;
			var positions = new Dictionary<T, Point>();
			// In one direction the depth starts at totalDepth and steps back by each layer's depth
			// before placing it; in the other it starts at 0 and steps forward after the layer.
			var depthOfLayer = settings.LogicalDirection.ChooseDirectionStartValue(totalDepth, 0);
			var childrenMoveDelta = new Dictionary<T, double>();
			foreach(var layerIndex in layers.Keys.Reverse()) {
				depthOfLayer += settings.LogicalDirection.ChooseDirectionStartValue(-layersDepth[layerIndex], 0);
				// moveOffset is the first free breadth position on this layer; no node is placed
				// before it.
				double moveOffset = 0;
				var lastMovedChildren = Tuple.Create(new List<T>(), 0d);
				double delta = 0;
				foreach(T element in layers[layerIndex]) {
					var childrenList = tree.GetChildren(element).ToList();
					double nodePosition = GetNodePositionOnLayer(getItemBreadthSize(element), moveOffset, childrenList, positions, settings, getSize);
					// Shifts this node by how far its children would overlap the last shifted
					// group of children.
					delta = GetMoveOverlay(lastMovedChildren, childrenList, positions, settings, getSize);
					nodePosition += delta;
					// Stored per node; MoveNodesAndGetTotalBreadth later adds it to all
					// descendants, whose positions were fixed before this node was placed.
					childrenMoveDelta[element] = delta;
					// A node that would start before the free position is pushed to it, and the
					// push is added to delta so its children follow.
					if(nodePosition < moveOffset) {
						positions[element] = makeBreadthPoint(moveOffset, depthOfLayer);
						delta += moveOffset - nodePosition;
						childrenMoveDelta[element] = delta;
					}
					else {
						positions[element] = makeBreadthPoint(nodePosition, depthOfLayer);
					}
					moveOffset = getBreadthPoint(positions[element]) + getItemBreadthSize(element) + nodesSpacing;
					if(delta > 0) {
						// Only positive shifts become the reference group; an unmoved node keeps
						// the previous one.
						lastMovedChildren = Tuple.Create(childrenList, delta);
					}
				}
				depthOfLayer += settings.LogicalDirection.ChooseDirectionStartValue(-layersSpacing, layersDepth[layerIndex] + layersSpacing);
			}
			double totalBreadth = MoveNodesAndGetTotalBreadth(tree, positions, childrenMoveDelta, settings.BreadthOrientation, getSize);
			return new LayoutInfo<T>(
				tree.Root.Yield().Flatten(tree.GetChildren).Select(node => { return new PositionInfo<T>(node, positions[node]); }),
				totalSize: settings.BreadthOrientation.MakeSize(totalBreadth, totalDepth));
		}
		/// <summary>
		/// A leaf takes the free position. With one child or Near alignment the node is centered on
		/// its first child; Far aligns its end with the last child's end; otherwise it is centered
		/// over the span from first to last child.
		/// </summary>
		static double GetNodePositionOnLayer<T>(double currentNodeSize, double offset, IEnumerable<T> children, Dictionary<T, Point> positions, TreeLayoutSettings settings, Func<T, Size> getSize) {
			if(!children.Any()) return offset;
			var firstChild = children.First();
			var firstLayerPosition = settings.BreadthOrientation.GetPoint(positions[firstChild]);
			var firstChildBreadth = settings.BreadthOrientation.GetSize(getSize(firstChild));
			if(children.Count() == 1 || settings.Alignment == Alignment.Near)
				return (firstLayerPosition) + (firstChildBreadth - currentNodeSize) / 2;
			var lastChild = children.Last();
			var lastLayerPosition = settings.BreadthOrientation.GetPoint(positions[lastChild]);
			var lastChildBreadth = settings.BreadthOrientation.GetSize(getSize(lastChild));
			if(settings.Alignment == Alignment.Far) {
				return lastLayerPosition + lastChildBreadth - currentNodeSize;
			}
			// Example: first child at 0, last child at 100 with breadth 40 gives span 140; a node
			// of 60 lands at (140 - 60) / 2 = 40.
			double totalBreadth = lastLayerPosition + lastChildBreadth - firstLayerPosition;
			return firstLayerPosition + (totalBreadth - currentNodeSize) / 2;
		}
		/// <summary>
		/// Layers hold deferred queries rebuilt from the root whenever enumerated, so GetChildren
		/// must yield the same children in the same order on every call.
		/// </summary>
		static SortedDictionary<int, IEnumerable<T>> GetLayers<T>(Tree<T> tree) {
			var layers = new SortedDictionary<int, IEnumerable<T>>();
			int currentLayer = 0;
			var currentParents = tree.Root.Yield();
			Action layerAdded = () => {
				layers.Add(currentLayer++, currentParents);
				currentParents = currentParents.SelectMany(parent => tree.GetChildren(parent));
			};
			// Stops at the first empty layer, so no stored layer is empty and Max in
			// GetTotalAndLayersDepth always has items.
			while(currentParents.Any()) {
				layerAdded();
			}
			return layers;
		}
		static Tuple<double, Dictionary<int, double>> GetTotalAndLayersDepth<T>(IDictionary<int, IEnumerable<T>> layers, Func<T, double> getItemDepthSize, double layersSpacing) {
			double totalDepth = 0;
			var dict = layers.ToDictionary(pair => pair.Key, pair => {
				// A layer is as deep as its deepest node.
				double customLayerDpeth = pair.Value.Max(node => getItemDepthSize(node));
				totalDepth += customLayerDpeth;
				return customLayerDpeth;
			});
			// Spacing sits only between layers: three layers take two spacings.
			totalDepth += layersSpacing * (dict.Keys.Count - 1);
			return new Tuple<double, Dictionary<int, double>>(totalDepth, dict);
		}
		static double GetMoveOverlay<T>(Tuple<List<T>, double> lastMovedChildrenInfo, List<T> currentElementChildren, Dictionary<T, Point> positions, TreeLayoutSettings settings, Func<T, Size> getSize) {
		   // Zero when there is no earlier shifted group or the current node is a leaf; the result
		   // can be negative when the current children already sit far enough right.
		   if(!lastMovedChildrenInfo.Item1.Any() || !currentElementChildren.Any()) return 0;
			var lastMovedChild = lastMovedChildrenInfo.Item1.Last();
			// End of the last shifted child after its pending shift, plus spacing: position 100,
			// breadth 40, spacing 10 and shift 20 give 170; a first child at 150 then yields 20.
			var currentlastMovedChildEnd = settings.BreadthOrientation.GetPoint(positions[lastMovedChild])
				+ settings.BreadthOrientation.GetSize(getSize(lastMovedChild))
				+ settings.BreadthOrientation.GetSize(settings.Spacing)
				+ lastMovedChildrenInfo.Item2;
			var curParentFirstChild = settings.BreadthOrientation.GetPoint(positions[currentElementChildren.First()]);
			return currentlastMovedChildEnd - curParentFirstChild;
		}
		/// <summary>
		/// Walks layers top-down; each child moves by its parent's accumulated shift and adds it to
		/// its own, so shifts reach all descendants.
		/// </summary>
		static double MoveNodesAndGetTotalBreadth<T>(Tree<T> tree, Dictionary<T, Point> positions, Dictionary<T, double> moveDelta, OrientationKind breadthOrientation, Func<T, Size> getSize) {
			var currentChildren = tree.Root.Yield();
			T lastParent = tree.Root;
			double totalBreadth = 0;
			while(currentChildren.Any()) {
				currentChildren.ForEach(parent => {
					var childrenList = tree.GetChildren(parent);
					lastParent = parent;
					childrenList.ForEach(child => {
						positions[child] = breadthOrientation.OffsetPoint(positions[child], moveDelta[parent]);
						moveDelta[child] += moveDelta[parent];
					});
				});
				// Takes the end of the last node in each layer as that layer's extent; the breadth
				// is the largest of these.
				totalBreadth = Math.Max(totalBreadth, breadthOrientation.GetPoint(positions[lastParent]) + breadthOrientation.GetSize(getSize(lastParent)));
				currentChildren = currentChildren.SelectMany(parent => tree.GetChildren(parent));
			}
			return totalBreadth;
		}
		public static LayoutInfo<T> LayoutTipOverTree<T>(Tree<T> tree, Func<T, Size> getSize, TipOverTreeLayoutSettings settings) {
			if(CheckNotATree(tree)) return LayoutInfo<T>.Empty;
			getSize = GraphOperationsCore.CheckNotASize(getSize);
			var positions = new Dictionary<T, Point>();
			// Size is a struct, so the running size travels by value and each recursive call
			// returns the updated copy.
			var totalSize = PlaceNode(tree.Root, tree.GetChildren, positions, new Size(), 0, settings, getSize);
			return new LayoutInfo<T>(
				settings.Direction == TipOverDirection.RightToLeft ? tree.Root.Yield().Flatten(tree.GetChildren).Select(node => new PositionInfo<T>(node, positions[node].OffsetX(totalSize.Width)))
				: tree.Root.Yield().Flatten(tree.GetChildren).Select(node => new PositionInfo<T>(node, positions[node])),
				totalSize);
		}
		/// <summary>
		/// Pre-order walk: every node gets its own row below everything placed before it, and its
		/// children are indented from its breadth.
		/// </summary>
		static Size PlaceNode<T>(T currentNode, Func<T, IEnumerable<T>> getChildren, Dictionary<T, Point> positions, Size totalSize, double currentBreadth, TipOverTreeLayoutSettings settings, Func<T, Size> getSize) {
			Func<double, double> getDirectionValue = (value) => settings.Direction.GetDirectionValue(value);
			Func<double, double, double> chooseDirectionValue = (value1, value2) => TreeLayout.ChooseDirectionValue(settings.Direction, value1, value2);
			// Right-to-left nodes end at the current breadth rather than start there.
			positions[currentNode] = new Point(chooseDirectionValue(currentBreadth, currentBreadth - getSize(currentNode).Width), totalSize.Height);
			totalSize.Height += getSize(currentNode).Height;
			// Width grows to the farthest node edge measured from the start side.
			totalSize.Width = GetTotalBreadth(totalSize.Width, currentBreadth, getSize(currentNode).Width, settings.Direction);
			currentBreadth += getDirectionValue(settings.Offset);
			if(settings.OffsetMode == TipOverOffsetMode.SameDepthNodes) {
				// Example: left-to-right, offset 20 and a node of width 100 at 0 puts its children
				// at 20 + 50 = 70.
				currentBreadth += getDirectionValue(getSize(currentNode).Width / 2);
			}
			getChildren(currentNode)
				.ForEach(child => totalSize = PlaceNode(child, getChildren, positions, totalSize.InflateTotalSizeDepth(settings.VerticalSpacing), currentBreadth, settings, getSize));
			return totalSize;
		}
		static double GetTotalBreadth(double totalOffset, double currentBreadth, double currentNodeBreadth, TipOverDirection direction) {
			double directionValue = GetDirectionValue(direction, currentBreadth);
			// For right-to-left the breadth is negative, so negating it gives the distance of the
			// node's far edge: -20 with width 30 gives 50.
			var currentValue = directionValue + currentNodeBreadth;
			return currentValue > totalOffset ? currentValue : totalOffset; 
		}
		static Size InflateTotalSizeDepth(this Size totalSize, double depthOffset) {
			return new Size(totalSize.Width, totalSize.Height + depthOffset);
		}
		static double ChooseDirectionValue(this TipOverDirection direction, double near, double far) {
			return direction == TipOverDirection.LeftToRight ? near : far;
		}
		static double GetDirectionValue(this TipOverDirection direction, double value) {
			return direction == TipOverDirection.LeftToRight ? value : -value;
		}
	}
}
