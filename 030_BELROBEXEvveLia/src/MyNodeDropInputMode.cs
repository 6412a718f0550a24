/*
 * Two drag-and-drop input modes for a yFiles graph canvas. MyNodeDropInputMode, while an equipment
 * node is dragged, finds the group node under the mouse and accepts it only if slot constraints,
 * double-slot space and other card dependencies allow it. It highlights that node, plus a second
 * slot for a double-slot card, and marks every compatible empty slot through the selection paint
 * manager. All of these marks are cleared on drop, drag leave and cancel. MyEdgeDropInputMode
 * highlights the node and port under the cursor while an edge is dragged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia {
	/// <summary>
	/// Serves as its own valid-drop hit-testable. The highlight fields and the slot list hold the
	/// visual state of the current drag until it ends.
	/// </summary>
	sealed class MyNodeDropInputMode : NodeDropInputMode, yWorks.Canvas.Drawing.IHitTestable {
		INode highlightedNode;
		INode secondhighlightedNode;
		List<INode> availableSlots; 
		string usedNodeType = string.Empty;

		/// <summary>
		/// Setting ValidDropHitTestable to this makes the base mode ask IsHit, and so
		/// FindValidDropTarget, whether a point is a valid drop location.
		/// </summary>
		public MyNodeDropInputMode(Type expectedType) : base (expectedType) {
			ValidDropHitTestable = this;
		}

		/// <summary>
		/// Keeps at most one node in the highlight paint manager: the old node's highlight is
		/// removed before the new one is added. If no manager is available, only the field changes.
		/// </summary>
		INode MyHighlightedNode {
			get { return this.highlightedNode; }
			set {
				if (this.highlightedNode != value) {
					HighlightPaintManager<IModelItem> highlightManager = null;
					if (InputModeContext != null) {
						highlightManager = InputModeContext.Get<HighlightPaintManager<IModelItem>>();
					}
					if (highlightedNode != null && value != null) {
						if (highlightManager != null) {
							highlightManager.RemoveHighlight(highlightedNode);
							highlightedNode = value;
							highlightManager.AddHighlight(highlightedNode);
						}
						else {
							highlightedNode = value;
						}
					}
					else {
						if (highlightedNode != null && highlightManager != null) {
							highlightManager.RemoveHighlight(highlightedNode);
						}
						highlightedNode = value;
						if (highlightedNode != null && highlightManager != null) {
							highlightManager.AddHighlight(highlightedNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same swap logic as MyHighlightedNode, for the second slot that a double-slot card also
		/// needs.
		/// </summary>
		INode MySecondHighlightedNode {
			get { return this.secondhighlightedNode; }
			set {
				if (this.secondhighlightedNode != value) {
					HighlightPaintManager<IModelItem> highlightManager = null;
					if (InputModeContext != null) {
						highlightManager = InputModeContext.Get<HighlightPaintManager<IModelItem>>();
					}
					if (secondhighlightedNode != null && value != null) {
						if (highlightManager != null) {
							highlightManager.RemoveHighlight(secondhighlightedNode);
							secondhighlightedNode = value;
							highlightManager.AddHighlight(secondhighlightedNode);
						}
						else {
							secondhighlightedNode = value;
						}
					}
					else {
						if (secondhighlightedNode != null && highlightManager != null) {
							highlightManager.RemoveHighlight(secondhighlightedNode);
						}
						secondhighlightedNode = value;
						if (secondhighlightedNode != null && highlightManager != null) {
							highlightManager.AddHighlight(secondhighlightedNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows candidate slots as selections rather than highlights. If no SelectionPaintManager
		/// is available the assignment is ignored, so the list stays null and GetDropTarget
		/// computes it again on its next call.
		/// </summary>
		List<INode> AvailableSlots {
			get { return this.availableSlots; }
			set {
				// use SelectionPaintManger for displaying, otherwise, the replaced slots would be highlighted by Ellipse router

				SelectionPaintManager<IModelItem> selectionManager = null;
				if (InputModeContext != null) {
					selectionManager = InputModeContext.Get<SelectionPaintManager<IModelItem>>();
				}
				if (selectionManager == null) {
					return;
				}
				// The whole selection model is cleared, not only the previous slot list, before
				// the old marks are removed and the new ones added.
				selectionManager.SelectionModel.Clear();
				if (availableSlots != null) {
					foreach (INode n in availableSlots) {
						selectionManager.RemoveSelection(n);
					}
				}
				availableSlots = value;
				if (availableSlots != null) {
					foreach (INode n in availableSlots) {
						selectionManager.AddSelection(n);
					}
				}
			}
		}

		/// <summary>
		/// Cancel, drop and drag leave all reset both highlights and the slot marks, so no drag
		/// state outlives the gesture.
		/// </summary>
		public override void Cancel() {
			base.Cancel();
			MyHighlightedNode = null;
			MySecondHighlightedNode = null;
			AvailableSlots = null;
		}

		protected override void OnDragDropped(System.Windows.DragEventArgs e) {
			MyHighlightedNode = null;
			MySecondHighlightedNode = null;
			AvailableSlots = null;
			base.OnDragDropped(e);
		}

		protected override void OnDragLeft(System.Windows.DragEventArgs e) {
			base.OnDragLeft(e);
			MyHighlightedNode = null;
			MySecondHighlightedNode = null;
			AvailableSlots = null;
		}

		/// <summary>
		/// Clears the second highlight first, because CheckDoubleSlot, reached through
		/// FindValidDropTarget and FindValidDropTargets, sets it again when a double-slot card
		/// fits. The target is searched at MousePosition rather than at the coordinates argument.
		/// </summary>
		protected override yWorks.Canvas.Model.IModelItem GetDropTarget(PointD coordinates) {
			MySecondHighlightedNode = null;
			MyHighlightedNode = FindValidDropTarget(GroupedGraphExtensions.GetGroupedGraph(InputModeContext), MousePosition.ToPoint());
			// The slot list is computed only while it is null, that is, once per drag when a
			// selection manager exists.
			if (AvailableSlots == null) {
				AvailableSlots = FindValidDropTargets(GroupedGraphExtensions.GetGroupedGraph(InputModeContext));
			}
			return MyHighlightedNode;
		}

		/// <summary>
		/// Returns the topmost node that the editor input mode finds at the location, or null when
		/// there is no editor mode or no node.
		/// </summary>
		public INode GetDropTargetNode(yWorks.Canvas.Geometry.Structs.PointD location) {
			var geim = this.InputModeContext.Get<yWorks.yFiles.UI.Input.GraphEditorInputMode>();
			if (geim == null) {
				return null;
			}

			return geim.FindItem(location, GraphItemTypes.Node) as INode;
		}

		/// <summary>
		/// Only the first hit that the hierarchy holds as a non-leaf is considered. Its Accept
		/// result decides the answer, and later hits are never examined.
		/// </summary>
		private INode FindValidDropTarget(IGroupedGraph groupedGraph, PointD position) {
			if (InputModeContext != null) {
				var enumerator = InputModeContext.Get<yWorks.Canvas.Drawing.IHitTestEnumerator<INode>>();
				if (enumerator != null) {
					var nodes = enumerator.EnumerateHits(position);

					foreach (var element in nodes) {
						if (groupedGraph.Hierarchy.Contains(element) 
								&& !groupedGraph.Hierarchy.IsLeaf(element)) {
							// is equip
							if (Accept(groupedGraph, element)) {
								return element;
							} else {
								return null; 
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Collects every node that could take the dragged card. Such a node has an
		/// EquipmentItemTag without an element, shares at least one constraint with the card and
		/// has no children. The list is empty when the dragged node has no EquipmentItemTag.
		/// </summary>
		private List<INode> FindValidDropTargets(IGroupedGraph groupedGraph) {

			var availableSlots = new List<INode>();
			EquipmentItemTag dragElement = GetDraggedNode()?.Tag as EquipmentItemTag;
			if (dragElement == null) {
				return availableSlots;
			}

			int numberOfSlots = GetNumberOfSlots(groupedGraph);

			foreach (var potentialSlotNode in groupedGraph.Graph.Nodes) {
				if ((potentialSlotNode.Tag as EquipmentItemTag) is EquipmentItemTag potentialSlotNodeTag
					&& potentialSlotNodeTag.ItsElement == null
					&& potentialSlotNodeTag.ItsConstraints.Intersect(dragElement.ItsConstraints).Any()
					&& groupedGraph.Hierarchy.GetChildCount(potentialSlotNode) == 0) {

					if (dragElement.ItsSlotConstraints == null) {
						// every node possible
						if (CheckDoubleSlot(dragElement, potentialSlotNodeTag, groupedGraph, numberOfSlots)
								&& CheckOtherCardDependancies(dragElement, groupedGraph, numberOfSlots)) {
							availableSlots.Add(potentialSlotNode);
						}
					} else {
						// a node specifies in which slots it is possible
						int newSlot = System.Convert.ToInt32(potentialSlotNodeTag.DisplayName.Substring(4));
						if (dragElement.ItsSlotConstraints.Contains(newSlot) 
								&& CheckDoubleSlot(dragElement, potentialSlotNodeTag, groupedGraph, numberOfSlots)
								&& CheckOtherCardDependancies(dragElement, groupedGraph, numberOfSlots)) {
							availableSlots.Add(potentialSlotNode);
						}
					}
				}
			}

			return availableSlots;
		}

		/// <summary>
		/// Each entry (K, V) of the required-card map means that every node named V must have at
		/// least one child, and all of its children must be named K. Otherwise the card is refused.
		/// A null container map, or an empty lookup result, passes.
		/// </summary>
		bool CheckOtherCardDependancies(EquipmentItemTag draggedTag, 
				IGroupedGraph groupedGraph, int numberOfSlots) {

			// For e.g. SM16 card can't be inserted into slot21,22 if slot19,20 are already empty
			var missingCardsPerSlot = new Dictionary<string, string>();

			if (draggedTag.ItsSlotContainers == null) {
				return true;
			}

			if (draggedTag.ItsSlotContainers.ContainsKey(usedNodeType)) {
				missingCardsPerSlot = draggedTag.ItsSlotContainers[usedNodeType].GetRequiredCardInOtherSlots(draggedTag.DisplayName);
			}

			if (missingCardsPerSlot.Count == 0) {
				return true;
			}

			foreach (var kvp in missingCardsPerSlot) {
				string leftSlot = kvp.Key;
				foreach (var node in groupedGraph.Graph.Nodes.ToList()) {
					if ((node.Tag as EquipmentItemTag).DisplayName == kvp.Value) {
						var children = groupedGraph.Hierarchy.GetChildren(node);
						if (children.Count() == 0) {
							return false;
						}
						foreach (var child in children) {
							if (!((child.Tag as EquipmentItemTag) is EquipmentItemTag childTag)
									|| childTag.DisplayName != leftSlot) {
								return false;
							}
						}
					}
				}
			}

			return true;
				
		}

		/// <summary>
		/// Locates the slot by display name in the graph's node list; when names repeat, the last
		/// match wins. That list position is treated as the slot order, so a double-slot card also
		/// needs the node at the next position to be empty.
		/// </summary>
		bool CheckDoubleSlot(EquipmentItemTag draggedTag, EquipmentItemTag slotNodeTag,
					IGroupedGraph groupedGraph, int numberOfSlots) {
			// check if first slot is possible, and get index of first slot
			// than check if second slot is possible if card uses DoubleSlot
			var s = groupedGraph.Graph.Nodes.ToList();
			int index = -1;
			// Each graph node is expected to carry an EquipmentItemTag here, since the tag is
			// dereferenced without a check.
			foreach (var node in s) {
				if ((node.Tag as EquipmentItemTag).DisplayName == slotNodeTag.DisplayName) {
					index = s.IndexOf(node);
				}
			}

			if (!draggedTag.UsesDoubleSlot) {
				return CheckSlotNotUsedByLayer3(index, groupedGraph);
			}

			MySecondHighlightedNode = null;
			
			// With numberOfSlots 20, index 19 passes because 20 <= 20, and s[20] is taken as the
			// second slot. When no slot container is found, numberOfSlots is 0 and a double-slot
			// card is refused.
			if (index != -1 && index + 1 <= numberOfSlots) {
				INode nextSlotNode = s[index + 1];
				if (groupedGraph.Hierarchy.GetChildCount(nextSlotNode) == 0) {
					// The second slot is highlighted only while a primary target is highlighted,
					// so building the candidate list without a target leaves it unmarked.
					if (MyHighlightedNode != null) {
						MySecondHighlightedNode = nextSlotNode; 
					} else {
						MySecondHighlightedNode = null;
					}
					return CheckSlotNotUsedByLayer3(index, groupedGraph);
				}
			}
			return false;

		}
		
		/// <summary>
		/// Takes the slot count from the first node whose element is a ConfiguredNode with a slot
		/// container. Returns 0 when there is no such node.
		/// </summary>
		int GetNumberOfSlots(IGroupedGraph groupedGraph) {
			foreach (var node in groupedGraph.Graph.Nodes) {
				if ((node.Tag as EquipmentItemTag) is EquipmentItemTag tagFromEquipment) {
					if (tagFromEquipment.ItsElement != null
						 && tagFromEquipment.ItsElement is ConfiguredNode cNode
						 && cNode.SlotContainer != null) {
						return cNode.SlotContainer.GetAllSlots().Count;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// A slot is blocked when the node one list position before it holds a double-slot card. By
		/// CheckDoubleSlot's rule, that card also occupies this position. For index 5, s[4] is
		/// inspected. Indices up to 3, and -1, always pass.
		/// </summary>
		bool CheckSlotNotUsedByLayer3(int slotIndex, IGroupedGraph groupedGraph ) {
			var s = groupedGraph.Graph.Nodes.ToList();
			if (slotIndex != -1 && slotIndex > 3 && slotIndex - 1 < s.Count) {
				// because of 0-indexing
				var involvedSlot = s[slotIndex - 1];
				if (groupedGraph.Hierarchy.GetChildCount(involvedSlot) == 0) {
					return true;
				}
				foreach (var replacedNode in groupedGraph.Hierarchy.GetChildren(involvedSlot)) {
					if (replacedNode.Tag as EquipmentItemTag is EquipmentItemTag replacedTag) {
						if (replacedTag.UsesDoubleSlot) {
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Accepts the drop only when DropData is a node with an EquipmentItemTag and the target
		/// has one too. Acceptance is decided per shared constraint, and the first constraint for
		/// which the empty-slot, slot-number, double-slot and dependency checks all pass returns
		/// true.
		/// </summary>
		private bool Accept(IGroupedGraph groupedGraph, INode potentialParent) {

			// how valid is the an insertion done
			int numberOfSlots = GetNumberOfSlots(groupedGraph);
			if (this.DropData is INode v
				&& v.Tag as EquipmentItemTag is EquipmentItemTag draggedTag
				&& potentialParent.Tag as EquipmentItemTag is EquipmentItemTag potentialSlotNodeTag) {
				foreach (var constraint in potentialSlotNodeTag.ItsConstraints) {
					if (draggedTag.ItsConstraints.Contains(constraint)
						&& CheckDoubleSlot(draggedTag, potentialSlotNodeTag, groupedGraph, numberOfSlots)
						&& groupedGraph.Hierarchy.GetChildCount(potentialParent) == 0) {

						if (draggedTag.ItsSlotConstraints == null) {
							// not specified
							if (CheckDoubleSlot(draggedTag, potentialSlotNodeTag, groupedGraph, numberOfSlots)
								&& CheckOtherCardDependancies(draggedTag, groupedGraph, numberOfSlots)) {
								return true;
							}
						} else {
							// specified limits, has to be checked
							int newSlot = System.Convert.ToInt32(potentialSlotNodeTag.DisplayName.Substring(4));
							if (draggedTag.ItsSlotConstraints.Contains(newSlot)
								&& CheckDoubleSlot(draggedTag, potentialSlotNodeTag, groupedGraph, numberOfSlots)
								&& CheckOtherCardDependancies(draggedTag, groupedGraph, numberOfSlots)) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The valid drop area is exactly where FindValidDropTarget finds an acceptable group node;
		/// the canvas context is not used.
		/// </summary>
		public bool IsHit(PointD p, yWorks.Canvas.ICanvasContext ctx) {
			var node = FindValidDropTarget(GroupedGraphExtensions.GetGroupedGraph(InputModeContext), p);
			return node != null;
		}
	}


	/// <summary>
	/// Tracks the node and port under the cursor during an edge drag, each kept highlighted through
	/// the same swap logic as in the node drop mode.
	/// </summary>
	sealed class MyEdgeDropInputMode : yWorks.Canvas.Input.DropInputMode {
		yWorks.yFiles.UI.Model.INode highlightedNode;
		yWorks.yFiles.UI.Model.IPort highlightedPort;

		public MyEdgeDropInputMode(Type expectedType) : base(expectedType) {
		}

		yWorks.yFiles.UI.Model.INode HighlightedNode {
			get { return this.highlightedNode; }
			set {
				if (this.highlightedNode != value) {
					HighlightPaintManager<yWorks.Canvas.Model.IModelItem> highlightManager = null;
					if (InputModeContext != null) {
						highlightManager = InputModeContext.Get<HighlightPaintManager<IModelItem>>();
					}
					if (highlightedNode != null && value != null) {
						if (highlightManager != null) {
							highlightManager.RemoveHighlight(highlightedNode);
							highlightedNode = value;
							highlightManager.AddHighlight(highlightedNode);
						} else {
							highlightedNode = value;
						}
					} else {
						if (highlightedNode != null && highlightManager != null) {
							highlightManager.RemoveHighlight(highlightedNode);
						}
						highlightedNode = value;
						if (highlightedNode != null && highlightManager != null) {
							highlightManager.AddHighlight(highlightedNode);
						}
					}
				}
			}
		}

		yWorks.yFiles.UI.Model.IPort HighlightedPort {
			get { return this.highlightedPort; }
			set {
				if (this.highlightedPort != value) {
					HighlightPaintManager<IModelItem> highlightManager = null;
					if (InputModeContext != null) {
						highlightManager = InputModeContext.Get<HighlightPaintManager<IModelItem>>();
					}
					if (highlightedPort != null && value != null) {
						if (highlightManager != null) {
							highlightManager.RemoveHighlight(highlightedPort);
							highlightedPort = value;
							highlightManager.AddHighlight(highlightedPort);
						} else {
							highlightedPort = value;
						}
					} else {
						if (highlightedPort != null && highlightManager != null) {
							highlightManager.RemoveHighlight(highlightedPort);
						}
						highlightedPort = value;
						if (highlightedPort != null && highlightManager != null) {
							highlightManager.AddHighlight(highlightedPort);
						}
					}
				}
			}
		}

		/// <summary>
		/// Cancel and drop clear only the node highlight. The port highlight is cleared on drag
		/// leave, or replaced when another port is hit.
		/// </summary>
		public override void Cancel() {
			base.Cancel();
			HighlightedNode = null;
		}

		protected override void OnDragDropped(System.Windows.DragEventArgs e) {
			HighlightedNode = null;
			base.OnDragDropped(e);
		}

		protected override void OnDragLeft(System.Windows.DragEventArgs e) {
			base.OnDragLeft(e);
			HighlightedNode = null;
			HighlightedPort = null;
		}

		/// <summary>
		/// The port highlight changes only when a port is found, so moving off a port keeps the
		/// last one highlighted.
		/// </summary>
		protected override void SetDragLocation(yWorks.Canvas.Geometry.Structs.PointD coordinates) {
			base.SetDragLocation(coordinates);
			HighlightedNode = GetDropTargetNode(coordinates);

			var port = GetDropTargetPort(coordinates);

			if (port != null) {
				HighlightedPort = port;
			}
		}

		/// <summary>
		/// The node is searched only if the edge creation mode's begin hit-testable is missing, the
		/// canvas is missing, or the hit-testable reports a hit. Without a GraphEditorInputMode the
		/// result is null.
		/// </summary>
		public yWorks.yFiles.UI.Model.INode GetDropTargetNode(yWorks.Canvas.Geometry.Structs.PointD location) {
			var geim = this.InputModeContext.Get<yWorks.yFiles.UI.Input.GraphEditorInputMode>();
			if (geim == null) {
				return null;
			}
			var cim = geim.CreateEdgeInputMode;
			var hittestable = cim.BeginHitTestable;
			if (hittestable == null || Canvas == null || hittestable.IsHit(location, Canvas.Context)) {
				var node = geim.FindItem(location, yWorks.yFiles.UI.Model.GraphItemTypes.Node) as yWorks.yFiles.UI.Model.INode;
				// When edges may connect only to candidates, the node must pass
				// GetSourcePortCandidateAvailable. That method returns true for any node, so every
				// found node is returned.
				if (cim.ConnectToCandidatesOnly) {
					if (node != null) {
						// Check if node can be source.
						var pc = GetSourcePortCandidate(node);
						if (!GetSourcePortCandidateAvailable(node)) {
							return null; // This is not a valid drop target.
						}
						return node;
					} else
						return null;
				}
				return node;
			}
			return null;
		}

		/// <summary>
		/// Uses the same hit-testable gate as GetDropTargetNode but looks for a port instead of a
		/// node.
		/// </summary>
		public yWorks.yFiles.UI.Model.IPort GetDropTargetPort(yWorks.Canvas.Geometry.Structs.PointD location) {
			var geim = this.InputModeContext.Get<yWorks.yFiles.UI.Input.GraphEditorInputMode>();
			if (geim == null) {
				return null;
			}
			var cim = geim.CreateEdgeInputMode;
			var hittestable = cim.BeginHitTestable;
			if (hittestable == null || Canvas == null || hittestable.IsHit(location, Canvas.Context)) {
				var port = geim.FindItem(location, yWorks.yFiles.UI.Model.GraphItemTypes.Port) as yWorks.yFiles.UI.Model.IPort;
				if (port != null)
					return port;
			}
			return null;
		}

		private bool GetSourcePortCandidateAvailable(yWorks.yFiles.UI.Model.INode node) {
			return true;
		}

		/// <summary>
		/// Wraps the highlighted port in a DefaultPortCandidate, or returns null when no port is
		/// highlighted. The node argument is not used.
		/// </summary>
		public IPortCandidate GetSourcePortCandidate(yWorks.yFiles.UI.Model.INode node) {
			if (HighlightedPort != null) {
				return new DefaultPortCandidate(HighlightedPort);
			}
			return null;
		}
	}

}
