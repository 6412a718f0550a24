using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Linq;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class MyGroupGraphBaseVM : MyGraphBaseVM, IMyGroupGraphBase
    {
        #region fields

        /// <summary>
        /// One static instance is shared by all views; it is only asked for its config data for the
        /// current InfoFor.
        /// </summary>
        private static readonly GroupInfo GroupInfo = new GroupInfo();
        private GroupNode group;

        #endregion

        #region public properties
        /// <summary>
        /// Setting the group also updates LayoutName: the group's element name, or an empty string
        /// when the group is null.
        /// </summary>
        public GroupNode Group
        {
            get => group;
            private set
            {
                group = value;
                LayoutName = (Group != null) ? Group.GetElementName() : String.Empty;
            }
        }

        #endregion

        #region private properties

        private INodeStyle HierarchyNodeStyle { get; set; }
        protected Dictionary<IElement, INode> HierarchyLinkNodes { get; } = new Dictionary<IElement, INode>();

        #endregion
        /// <summary>
        /// Defaults to the config-layout info with folding and undo turned off; Group is assigned
        /// only after the base constructor has run.
        /// </summary>
        public MyGroupGraphBaseVM(GroupNode group, DllInfo.EnumInfoFor infoFor = DllInfo.EnumInfoFor.eConfigLayout, bool foldingEnabled = false, bool undoEnabled = false) : base(infoFor, foldingEnabled, undoEnabled)
        {
            Group = group;
        }

        protected override void InitDefaultStyles()
        {
            base.InitDefaultStyles();

            HierarchyNodeStyle = new HierarchyNodeStyle();
        }

        #region Add-, Remove-, Delete-Methodes

        #region Add/Remove/Delete IElement from graph

        /// <summary>
        /// An element already in the graph is refused with false and nothing changes. A GroupNode
        /// becomes a group node; any other element is handled by the base class.
        /// </summary>
        public override bool GraphAddElement(IElement element)
        {
            if (ElementInGraph(element))
            {
                return false;
            }

            if (element is GroupNode groupNode)
            {
                return CreateGroupNodeInGraph(groupNode);
            }

            return base.GraphAddElement(element);
        }

        /// <summary>
        /// Fails when the group already has a graph item or when no node tag can be made for it.
        /// Otherwise it creates a top-level group node at the origin, sized and styled from the
        /// tag's default node style, gives it a centred label with the group's short name and
        /// records the mapping.
        /// </summary>
        private bool CreateGroupNodeInGraph(GroupNode groupNode)
        {
            if (ElementsInGraph.ContainsKey(groupNode))
            {
                return false;
            }
            DefaultElementTag groupTag = null;
            if (!GetGroupTag(groupNode, ref groupTag))
            {
                return false;
            }

            var size = groupTag.DefaultNodeStyle.NodeSize;
            // The position (0,0) is only a start value; RedrawGroups later sets the real bounds
            // from the layout data.
            var node = ItsGroupedGraph.CreateGroupNode(parent: null, layout: new RectD(new PointD(0, 0), size), style: groupTag.DefaultNodeStyle.ItsStyle, tag: groupTag);
            ItsGraphVM.AddLabel(item: node, newLabelModel: InteriorLabelModel.Center, labelContents: groupNode.GetShortName());

            UpdateElementsInGraph(groupNode, node);
            return true;
        }

        /// <summary>
        /// Succeeds only for an element with a group address whose GroupInfo config data for
        /// InfoFor is an IDefaultData. The tag is a copy of that data's node tag made for this
        /// group, and a null copy also counts as failure.
        /// </summary>
        private bool GetGroupTag(IElement group, ref DefaultElementTag groupTag)
        {
            if (group.ElementAddress.AddressType != AddressType.GroupAddress)
            {
                return false;
            }

            if (!(GroupInfo.GetConfigInfo(InfoFor) is IDefaultData groupInfo))
            {
                return false;
            }

            groupTag = groupInfo.NodeTag.GetCopy(group);
            return groupTag != null;
        }

        /// <summary>
        /// Chooses how to draw a link from where its two ends lie. No ends in the group: the link
        /// is not drawn. One end in the group: a hierarchy link. Both ends directly in the group: a
        /// normal edge. One end in a subgroup: an edge to that subgroup's node. Both ends in the
        /// same subgroup: nothing. Ends in different subgroups: an edge between the two group
        /// nodes. Example: node A sits directly in Group and B sits in subgroup S; a link A to B
        /// gives a null source group and target group S, so the edge runs from A to S.
        /// </summary>
        protected override bool CreateLinkInGraph(ConfiguredLink link)
        {
            var sourceNode = link.SourceNode;
            var targetNode = link.TargetNode;
            if (sourceNode == null || targetNode == null)
            {
                return false;
            }

            // A null result is treated below as "this end sits directly in Group, not inside a
            // subgroup".
            var sourceNodeGroup = Statics.ItsIModel.GetChildGroupContainingDescendantNode(sourceNode, Group);
            var targetNodeGroup = Statics.ItsIModel.GetChildGroupContainingDescendantNode(targetNode, Group);

            // This membership test uses all nodes of the group, while GetNodes elsewhere tests
            // only its direct nodes.
            var groupNodes = Group.GetAllNodes();
            var sourceNodeInGroup = groupNodes.Contains(sourceNode);
            var targetNodeInGroup = groupNodes.Contains(targetNode);

            if (!sourceNodeInGroup && !targetNodeInGroup)
            {
                return false;
            }

            // Add hierarchy link since one node shouldn't be displayed on the graph
            if (!sourceNodeInGroup)
            {
                return AddHierarchyLink(node: targetNode, otherLevelNode: sourceNode, link: link);
            }
            if (!targetNodeInGroup)
            {
                return AddHierarchyLink(node: sourceNode, otherLevelNode: targetNode, link: link);
            }

            if (sourceNodeGroup == null && targetNodeGroup == null)
            {
                return AddLinkBetweenNormalNodes(link);
            }

            if (sourceNodeGroup == null)
            {
                return AddLinkBetweenGroupAndNode(node: sourceNode, group: targetNodeGroup, link: link);
            }
            if (targetNodeGroup == null)
            {
                return AddLinkBetweenGroupAndNode(node: targetNode, group: sourceNodeGroup, link: link);
            }
            // Both ends inside one subgroup fall within a single collapsed group node, so no edge
            // is drawn.
            if (sourceNodeGroup.Equals(targetNodeGroup))
            {
                return false;
            }

            return AddLinkBetweenGroups(sourceGroup: sourceNodeGroup, targetGroup: targetNodeGroup, link: link);
        }

        private bool AddHierarchyLink(IElement node, IElement otherLevelNode, IElement link)
        {
            IModelItem item = null;
            if (Group.GetNodes().Contains(node))
            {
                if (!GetElementFromGraph(node, ref item))
                {
                    return false;
                }
            }
            else
            {
                var sourceGroup = Statics.ItsIModel.GetChildGroupContainingDescendantNode(node, Group);
                if (sourceGroup == null)
                {
                    return false;
                }

                if (!GetElementFromGraph(sourceGroup, ref item))
                {
                    return false;
                }
            }

            if (!(item is INode sourceNode))
            {
                return false;
            }

            DefaultLinkTag linkTag = null;
            if (!GetLinkTag(link, ref linkTag))
            {
                return false;
            }


            var hierarchyTag = new HierarchyNodeTag();
            hierarchyTag.ToNode = otherLevelNode;
            hierarchyTag.ItsLink = link;
            var labelNode =
                ItsGraphVM.CreateNode(layout: new RectD(0, 0, 10, 10), style: HierarchyNodeStyle, tag: hierarchyTag);
            ItsGraphVM.AddLabel(item: labelNode, newLabelModel: ExteriorLabelModel.North, labelContents: otherLevelNode.GetShortName());
            ItsGraphVM.SetCenter(labelNode, new PointD(sourceNode.Layout.X - 50, sourceNode.Layout.Y + sourceNode.Layout.Height * 0.5));

            var edge = ItsGraphVM.CreateEdge(source: sourceNode, target: labelNode, style: linkTag.DefaultLinkStyle, tag: linkTag);

            UpdateElementsInGraph(link, edge);

            // Dictionary.Add throws on a key that is already present, so an old entry must be
            // removed with DeleteHierarchyLink before the link is added again.
            HierarchyLinkNodes.Add(link, labelNode);
            return true;
        }

        private bool AddLinkBetweenNormalNodes(ConfiguredLink link)
        {
            return base.CreateLinkInGraph(link);
        }

        /// <summary>
        /// The edge always runs from the plain node to the group node, whichever of the two was the
        /// link's source.
        /// </summary>
        private bool AddLinkBetweenGroupAndNode(IElement node, GroupNode group, IElement link)
        {
            DefaultLinkTag linkTag = null;
            if (!GetLinkTag(link, ref linkTag))
            {
                return false;
            }

            IModelItem modelNode = null;
            IModelItem modelGroup = null;
            // Both ends must already have graph items; if either is missing, no edge is made.
            if (!(GetElementFromGraph(node, ref modelNode) && GetElementFromGraph(group, ref modelGroup)))
            {
                return false;
            }

            var sourceNode = modelNode as INode;
            var targetNode = modelGroup as INode;
            if (sourceNode == null || targetNode == null)
            {
                return false;
            }

            var edge = ItsGraphVM.CreateEdge(source: sourceNode, target: targetNode, style: linkTag.DefaultLinkStyle, tag: linkTag);

            UpdateElementsInGraph(link, edge);
            return true;
        }

        private bool AddLinkBetweenGroups(GroupNode sourceGroup, GroupNode targetGroup, IElement link)
        {
            DefaultLinkTag linkTag = null;
            if (!GetLinkTag(link, ref linkTag))
            {
                return false;
            }

            IModelItem modelSourceGroup = null;
            IModelItem modelTargetGroup = null;
            if (!(GetElementFromGraph(sourceGroup, ref modelSourceGroup) && GetElementFromGraph(targetGroup, ref modelTargetGroup)))
            {
                return false;
            }

            var sourceNode = modelSourceGroup as INode;
            var targetNode = modelTargetGroup as INode;
            if (sourceNode == null || targetNode == null)
            {
                return false;
            }

            var edge = ItsGraphVM.CreateEdge(source: sourceNode, target: targetNode, style: linkTag.DefaultLinkStyle, tag: linkTag);

            UpdateElementsInGraph(link, edge);
            return true;
        }

        /// <summary>
        /// The tag template comes from the DLL info for the element type of the port at the link
        /// address's first end point, read for the current InfoFor. It fails for a non-link
        /// address, a missing DLL info, config data that is not IDefaultData, or a null tag copy.
        /// </summary>
        private bool GetLinkTag(IElement link, ref DefaultLinkTag linkTag)
        {
            var fixLinkAddress = link.ElementAddress as LinkAddress;
            if (fixLinkAddress == null)
            {
                return false;
            }

            var sourceNodePort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(fixLinkAddress.FirstEndPoint);
            DllInfo sourceNodeDll = null;
            if (!Statics.ItsIModel.GetDllInfoForType(sourceNodePort.ElementType, ref sourceNodeDll))
            {
                return false;
            }

            if (!(sourceNodeDll.GetConfigInfo(InfoFor) is IDefaultData infoObj))
            {
                return false;
            }

            linkTag = infoObj.LinkTag.GetCopy(link);
            return linkTag != null;
        }

        #endregion

        #region Remove/Delete IElement from graph

        /// <summary>
        /// Returns false for elements not in the graph. Group nodes go to DeleteNodeInGraph. Links
        /// tracked in HierarchyLinkNodes go to DeleteHierarchyLink. Everything else, including
        /// normal links, goes to the base class.
        /// </summary>
        public override bool GraphRemoveElement(IElement element)
        {
            if (!ElementInGraph(element))
            {
                return false;
            }

            if (element is GroupNode groupNode)
            {
                return DeleteNodeInGraph(groupNode);
            }

            if (element is ConfiguredLink linkElement)
            {
                if (HierarchyLinkNodes.ContainsKey(linkElement))
                {
                    return DeleteHierarchyLink(linkElement);
                }
            }

            return base.GraphRemoveElement(element);
        }

        private bool DeleteHierarchyLink(IElement link)
        {
            if (!HierarchyLinkNodes.ContainsKey(link))
            {
                return false;
            }

            var hierarchyLabel = HierarchyLinkNodes[link];
            UpdateElementsInGraph(link, null);
            HierarchyLinkNodes.Remove(link);
            ItsGraphVM.Remove(hierarchyLabel);
            return true;
        }

        #endregion
        #endregion

        #region public Add/Delete methodes

        /// <summary>
        /// The group itself is added only when it is a direct subgroup of Group. Its nodes at every
        /// depth are then passed on so their links can be drawn. The result is true if any step
        /// changed the graph.
        /// </summary>
        public bool AddGroupAndItsLinksToGraph(GroupNode group)
        {
            var found = false;

            if (Group.GetGroups().Contains(group))
            {
                // The non-short-circuit '|=' lets every step run even after one has already
                // returned true.
                found |= GraphAddElement(group);
            }

            foreach (var node in group.GetAllNodes())
            {
                found |= AddNodeAndItsLinksToGraph(node);
            }

            return found;
        }

        /// <summary>
        /// Links and nodes are removed before the group itself, the reverse of the order used for
        /// adding.
        /// </summary>
        public bool DeleteGroupAndItsLinksFromGraph(GroupNode group)
        {
            var found = false;

            foreach (var node in group.GetAllNodes())
            {
                found |= DeleteNodeAndItsLinksFromGraph(node);
            }

            found |= GraphRemoveElement(group);

            return found;
        }

        /// <summary>
        /// The node is drawn only when it is a direct member of Group. Each of its links is removed
        /// and then added again, so CreateLinkInGraph chooses its form anew. For example, a link
        /// first drawn as a hierarchy link becomes a normal edge once both of its ends are in the
        /// graph.
        /// </summary>
        public bool AddNodeAndItsLinksToGraph(IElement node)
        {
            var found = false;
            if (Group.GetNodes().Contains(node))
            {
                found |= GraphAddElement(node);
            }

            foreach (var link in Statics.ItsIModel.GetConfiguredLinks(node))
            {
                found |= GraphRemoveElement(link);
                found |= GraphAddElement(link);
            }

            return found;
        }

        /// <summary>
        /// Each link is removed before the node so that no edge still refers to the removed node's
        /// item.
        /// </summary>
        public bool DeleteNodeAndItsLinksFromGraph(IElement node)
        {
            var found = false;
            foreach (var link in Statics.ItsIModel.GetConfiguredLinks(node))
            {
                found |= GraphRemoveElement(link);
            }

            found |= GraphRemoveElement(node);

            return found;
        }
        #endregion

        protected override void RedrawElements(GraphLayoutInfo graphLayoutInfo)
        {
            // Groups get their bounds and opacity before the base class redraws the remaining
            // elements.
            RedrawGroups(graphLayoutInfo.GroupData);
            base.RedrawElements(graphLayoutInfo);
        }

        /// <summary>
        /// Keys are group ids. Ids with no group, and groups with no node in this graph, are
        /// skipped. The bounds come from the saved position and size, and the opacity is applied
        /// when the node's tag is a GroupNodeTag.
        /// </summary>
        private void RedrawGroups(Dictionary<int, GraphLayoutInfo.GroupLayoutData> groupData)
        {
            foreach (var element in groupData)
            {
                var group = Statics.ItsIModel.GetGroupById(element.Key);
                if (group != null)
                {
                    IModelItem item = null;
                    if (GetElementFromGraph(group, ref item))
                    {
                        if (item is INode node)
                        {
                            ItsGraphVM.SetBounds(item: node, layout: new RectD(new PointD(element.Value.Position.X, element.Value.Position.Y), new SizeD(element.Value.Size.Width, element.Value.Size.Height)));

                            if (node.Tag is GroupNodeTag tag)
                            {
                                tag.Opacity = element.Value.Opacity;
                            }
                        }
                    }
                }
            }
        }

        protected override void RedrawLink(IEdge edge, KeyValuePair<long, List<System.Windows.Point>> bendPositions)
        {
            var sourceIsHierarchyNode = edge.SourcePort.Owner.Tag is HierarchyNodeTag;
            if (sourceIsHierarchyNode)
            {
                var label = edge.SourcePort.Owner as INode;
                if (label != null)
                {
                    ItsGraphVM.SetCenter(label, new PointD(bendPositions.Value.First().X, bendPositions.Value.First().Y));
                }
            }

            var targetIsHierarchyNode = edge.TargetPort.Owner.Tag is HierarchyNodeTag;
            if (targetIsHierarchyNode)
            {
                var label = edge.TargetPort.Owner as INode;
                if (label != null)
                {
                    ItsGraphVM.SetCenter(label, new PointD(bendPositions.Value.Last().X, bendPositions.Value.Last().Y));
                }
            }

            base.RedrawLink(edge, bendPositions);
        }

        public override void UpdateElementLabels(IElement element, string labelText)
        {
            base.UpdateElementLabels(element, labelText);

            foreach (var labelNode in HierarchyLinkNodes.Values)
            {
                var tag = labelNode.Tag as HierarchyNodeTag;
                if (tag != null && tag.ToNode.Equals(element))
                {
                    foreach (var label in labelNode.Labels)
                    {
                        ItsGraphVM.SetLabelText(label, labelText);
                    }
                }
            }
        }
    }
}
