/*
 * Builds WPF Path shapes for graph edges, plus short overlay segments that join two edges of the
 * same LSPInfo where they meet at a node. GetPathWithLsr and GetPathFollowMeWithLsr turn an edge's
 * GeneralPath into a polyline. As a side effect, they store the edge's end point at each end node
 * in that node's LsrPointsTest or LsrPointsFollowMeTest dictionary, keyed by an LspNodePair of LSP
 * entry and far-end element. GetLsrPath reads those dictionaries back, so it finds nothing to join
 * at a node whose entries have not yet been recorded. DcnEdgeStyle and MyEdgeStyle are canvas edge
 * styles: each stores a render cache on its container and rebuilds the visual only when a freshly
 * built cache differs, and each widens hit testing by half the stroke thickness.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.Support.Windows;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Annotations;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Some edge styles can be used for all graph versions (DigiTest/AlarmMonitor and ConfigurationDatabase).
    /// </summary>
    public static class GenericEdgeStyles
    {
        #region LSR methods
        /// <summary>
        /// Builds the same polyline as GetPathWithoutLsr and also records where the edge touches
        /// each end node. A point is recorded for every LSP in the edge's LspInfoList whose
        /// SwitchNodes holds that node's element address. If the edge tag or either end tag is not
        /// of the network types, it falls back to GetPathWithoutLsr and records nothing.
        /// </summary>
        public static Path GetPathWithLsr(IEdge edge, GeneralPath gp, out PathFigure figure)
        {
            var itsTag = edge.Tag as NetworkLinkTag;
            if (itsTag == null)
            {
                return GetPathWithoutLsr(gp, out figure);
            }

            // Both ends must be NetworkNodeTag, because the recorded points are stored in their
            // dictionaries.
            var sourceTag = itsTag.SourceTag as NetworkNodeTag;
            var targetTag = itsTag.TargetTag as NetworkNodeTag;

            if (sourceTag == null || targetTag == null)
            {
                return GetPathWithoutLsr(gp, out figure);
            }
            
            var polyLineSegment = new PolyLineSegment();
            figure = new PathFigure
            {
                Segments =
                    {
                        polyLineSegment
                    }
            };
            // The figure is also handed back through the out parameter, so callers get both the
            // Path and the geometry it draws.
            var hitBox = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1.0,
                MinHeight = 1.0,
                Data = new PathGeometry
                {
                    Figures =
                    {
                        figure
                    }
                }

            };

            // Works on a copy of the edge's LSP list; each entry is checked against both end nodes
            // below.
            List<LSPInfo> usedLSRs = new List<LSPInfo>();
            usedLSRs.AddRange(itsTag.LspInfoList);

            if (gp != null)
            {
                GeneralPath.PathCursor pc = gp.CreateCursor();
                if (pc.MoveNext())
                {
                    // The first cursor point is the start of the edge, at the source node, and it
                    // is the point stored for the source side.
                    figure.StartPoint = pc.CurrentEndPoint;
                    foreach (LSPInfo currentNode in usedLSRs)
                    {
                        // Only LSPs whose switch nodes include the source element get a
                        // source-side entry.
                        if (currentNode.SwitchNodes.Contains(sourceTag.ItsElement.ElementAddress))
                        {
                            // The key names the far-end element, so one node keeps a separate
                            // entry per neighbour on the same LSP. For example, an LSP running
                            // through node X over edges X–A and X–B yields keys (LSP, A) and (LSP,
                            // B) in X's dictionary.
                            var key = new LspNodePair {ItsLspInfo = currentNode, OtherNode = targetTag.ItsElement};
                            if (!sourceTag.LsrPointsTest.ContainsKey(key))
                            {
                                sourceTag.LsrPointsTest.Add(key, new EdgeRenderInfo());
                            }
                            // Assigns into the existing entry, so redrawing the same edge replaces
                            // its earlier point instead of adding another entry for that LSP.
                            sourceTag.LsrPointsTest[key].ItsPoint = pc.CurrentEndPoint;
                            sourceTag.LsrPointsTest[key].ItsEdgeTag = itsTag;
                        }
                    }
                }

                // All remaining cursor points become polyline vertices; the last one is the end of
                // the edge at the target node.
                while (pc.MoveNext())
                {
                    polyLineSegment.Points.Add(pc.CurrentEndPoint);
                }
                // The target side mirrors the source side, with the key naming the source element.
                foreach (LSPInfo currentNode in usedLSRs)
                {
                    if (currentNode.SwitchNodes.Contains(targetTag.ItsElement.ElementAddress))
                    {
                        var key = new LspNodePair {ItsLspInfo = currentNode, OtherNode = sourceTag.ItsElement};
                        if (!targetTag.LsrPointsTest.ContainsKey(key))
                        {
                            targetTag.LsrPointsTest.Add(key, new EdgeRenderInfo());
                        }
                        // With a one-point path the polyline is empty, so the entry keeps whatever
                        // a new EdgeRenderInfo holds and has no edge tag.
                        if (polyLineSegment.Points.Count > 0)
                        {
                            targetTag.LsrPointsTest[key].ItsPoint = polyLineSegment.Points[polyLineSegment.Points.Count - 1];
                            targetTag.LsrPointsTest[key].ItsEdgeTag = itsTag;
                        }
                    }
                }
            }
            return hitBox;
        }

        /// <summary>
        /// Works like GetPathWithLsr but considers only the single LspInfoFollowMe entry. It
        /// records into the follow-me dictionaries, so follow-me points and ordinary LSP points
        /// never mix.
        /// </summary>
        public static Path GetPathFollowMeWithLsr(IEdge edge, GeneralPath gp, out PathFigure figure)
        {
            var itsTag = edge.Tag as NetworkLinkTag;
            if (itsTag == null)
            {
                return GetPathWithoutLsr(gp, out figure);
            }

            var sourceTag = itsTag.SourceTag as NetworkNodeTag;
            var targetTag = itsTag.TargetTag as NetworkNodeTag;

            if (sourceTag == null || targetTag == null)
            {
                return GetPathWithoutLsr(gp, out figure);
            }

            var polyLineSegment = new PolyLineSegment();
            figure = new PathFigure
            {
                Segments =
                    {
                        polyLineSegment
                    }
            };
            var hitBox = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1.0,
                MinHeight = 1.0,
                Data = new PathGeometry
                {
                    Figures =
                    {
                        figure
                    }
                }

            };

            List<LSPInfo> usedLSRs = new List<LSPInfo>();
            // Adds LspInfoFollowMe when it is not null; without it the list stays empty and
            // nothing is recorded for either node.
            if (itsTag.LspInfoFollowMe != null && !usedLSRs.Contains(itsTag.LspInfoFollowMe))
            {
                usedLSRs.Add(itsTag.LspInfoFollowMe);
            }

            if (gp != null)
            {
                GeneralPath.PathCursor pc = gp.CreateCursor();
                if (pc.MoveNext())
                {
                    figure.StartPoint = pc.CurrentEndPoint;
                    foreach (LSPInfo currentNode in usedLSRs)
                    {
                        if (currentNode.SwitchNodes.Contains(sourceTag.ItsElement.ElementAddress))
                        {
                            var key = new LspNodePair { ItsLspInfo = currentNode, OtherNode = targetTag.ItsElement };
                            // Same keying as the ordinary case, but stored in
                            // LsrPointsFollowMeTest.
                            if (!sourceTag.LsrPointsFollowMeTest.ContainsKey(key))
                            {
                                sourceTag.LsrPointsFollowMeTest.Add(key, new EdgeRenderInfo());
                            }
                            sourceTag.LsrPointsFollowMeTest[key].ItsPoint = pc.CurrentEndPoint;
                            sourceTag.LsrPointsFollowMeTest[key].ItsEdgeTag = itsTag;
                        }
                    }
                }

                while (pc.MoveNext())
                {
                    polyLineSegment.Points.Add(pc.CurrentEndPoint);
                }
                foreach (LSPInfo currentNode in usedLSRs)
                {
                    if (currentNode.SwitchNodes.Contains(targetTag.ItsElement.ElementAddress))
                    {
                        var key = new LspNodePair { ItsLspInfo = currentNode, OtherNode = sourceTag.ItsElement };
                        if (!targetTag.LsrPointsFollowMeTest.ContainsKey(key))
                        {
                            targetTag.LsrPointsFollowMeTest.Add(key, new EdgeRenderInfo());
                        }
                        if (polyLineSegment.Points.Count > 0)
                        {
                            targetTag.LsrPointsFollowMeTest[key].ItsPoint = polyLineSegment.Points[polyLineSegment.Points.Count - 1];
                            targetTag.LsrPointsFollowMeTest[key].ItsEdgeTag = itsTag;
                        }
                    }
                }
            }
            return hitBox;
        }

        /// <summary>
        /// Collects joining segments at both end nodes of the edge; an end whose tag is not a
        /// NetworkNodeTag is skipped, and the list is empty when nothing pairs up.
        /// </summary>
        public static List<Path> GetLsrPath(NetworkLinkTag edgeTag, bool followMe)
        {
            List<Path> hitBoxList = new List<Path>();
            var sourceTag = edgeTag.SourceTag as NetworkNodeTag;
            var targetTag = edgeTag.TargetTag as NetworkNodeTag;
            if (sourceTag != null)
            {
                GetLsrInNodeOfEdge(edgeTag, sourceTag, followMe, ref hitBoxList);
            }
            if (targetTag != null)
            {
                GetLsrInNodeOfEdge(edgeTag, targetTag, followMe, ref hitBoxList);
            }
            return hitBoxList;    
        }

        /// <summary>
        /// For each LSP of the edge, takes the first two entries of the node's dictionary that
        /// belong to that LSP and joins their recorded points with a straight, round-capped segment
        /// 6 units wide. When two edges of one LSP end at node X, this bridges the gap between
        /// their ends at X. An LSP with fewer than two entries at the node yields no segment.
        /// </summary>
        private static void GetLsrInNodeOfEdge(NetworkLinkTag edgeTag, NetworkNodeTag nodeTag, bool followMe, ref List<Path> lsrList)
        {
            // followMe selects both the LSP set and the dictionary, matching the ones filled by
            // GetPathWithLsr or GetPathFollowMeWithLsr respectively.
            List<LSPInfo> usedLSRs = new List<LSPInfo>();
            if (!followMe)
            {
                usedLSRs.AddRange(edgeTag.LspInfoList);
            }
            else
            {
                if (edgeTag.LspInfoFollowMe != null && !usedLSRs.Contains(edgeTag.LspInfoFollowMe))
                {
                    usedLSRs.Add(edgeTag.LspInfoFollowMe);
                }
            }

            foreach (LSPInfo currentLSR in usedLSRs)
            {
                EdgeRenderInfo startRenderInfo = new EdgeRenderInfo();
                EdgeRenderInfo targetRenderInfo = new EdgeRenderInfo();
                // Both flags must be set before a segment is built; one entry alone cannot form a
                // pair.
                bool first = false;
                bool second = false;

                // When a node holds more than two entries for the same LSP, the dictionary's
                // enumeration order decides which two are paired, and the rest are ignored.
                foreach (KeyValuePair<LspNodePair, EdgeRenderInfo> info in followMe ? nodeTag.LsrPointsFollowMeTest : nodeTag.LsrPointsTest)
                {

                    // LSP entries are compared with Equals, so keys recorded by different edges
                    // that share an LSP match here.
                    if (Equals(info.Key.ItsLspInfo, currentLSR))
                    {
                        if (!first)
                        {
                            first = true;
                            startRenderInfo = info.Value;
                        }
                        else if (!second)
                        {
                            second = true;
                            targetRenderInfo = info.Value;
                            break;
                        }
                    }
                }
                // Each segment gets its own figure and Path, so segments for different LSPs do not
                // share geometry.
                if (first && second)
                {
                    var polyLineSegment = new PolyLineSegment();
                    var figure = new PathFigure
                    {
                        Segments =
                        {
                            polyLineSegment
                        }
                    };
                    var hitBox = new Path
                    {
                        Stretch = Stretch.None,
                        MinWidth = 1.0,
                        MinHeight = 1.0,
                        Data = new PathGeometry
                        {
                            Figures =
                            {
                                figure
                            }
                        },
                        StrokeThickness = 6,
                        StrokeLineJoin = PenLineJoin.Round,
                        StrokeStartLineCap = PenLineCap.Round,
                        StrokeEndLineCap = PenLineCap.Round
                    };
                    // The segment runs from the first entry's point to the second entry's point.
                    figure.StartPoint = startRenderInfo.ItsPoint;
                    polyLineSegment.Points.Add(targetRenderInfo.ItsPoint);
                    // Stroke and follow-me highlight need both edge tags. An entry created on the
                    // target side of a one-point path has no tag, and its segment is still added,
                    // but without a stroke.
                    if (startRenderInfo.ItsEdgeTag != null && targetRenderInfo.ItsEdgeTag != null)
                    {
                        if (!followMe)
                        {
                            // Colours by layer only when both meeting edges have the same status.
                            // For example, two eService edges give the service brush, while
                            // eService next to eProtocol gives no stroke unless one side is
                            // eOverrideBrush.
                            if (Equals(startRenderInfo.ItsEdgeTag.EdgeStatus, targetRenderInfo.ItsEdgeTag.EdgeStatus))
                            {
                                // Statuses not listed here leave Stroke unset.
                                switch (startRenderInfo.ItsEdgeTag.EdgeStatus)
                                {
                                    case NetworkLinkTag.EnumEdgeStatus.eConnection:
                                    case NetworkLinkTag.EnumEdgeStatus.eXConnection:
                                    case NetworkLinkTag.EnumEdgeStatus.eConnectionInfo:
                                    case NetworkLinkTag.EnumEdgeStatus.eXConnectionInfo:
                                        hitBox.Stroke = MyBrushes.ConnectionLayerBrush(); break;
                                    case NetworkLinkTag.EnumEdgeStatus.eRedConnectionInfo:
                                        hitBox.Stroke = MyBrushes.ConnectionTransparentLayerBrush(); break;
                                    case NetworkLinkTag.EnumEdgeStatus.eService:
                                    case NetworkLinkTag.EnumEdgeStatus.eXService:
                                        hitBox.Stroke = MyBrushes.ServiceLayerBrush(); break;
                                    case NetworkLinkTag.EnumEdgeStatus.eProtocol:
                                    case NetworkLinkTag.EnumEdgeStatus.eXProtocol:
                                        hitBox.Stroke = MyBrushes.ProtocolLayerBrush(); break;
                                    case NetworkLinkTag.EnumEdgeStatus.esubRingbrush:
                                        hitBox.Stroke = MyBrushes.SubRingBrush(); break;
                                    case NetworkLinkTag.EnumEdgeStatus.eOverrideBrush:
                                        // The override brush comes from the edge passed to
                                        // GetLsrPath, not from the recorded edge tags.
                                        hitBox.Stroke = edgeTag.EdgeOverrideBrush; break;
                                }
                            }
                            else if (startRenderInfo.ItsEdgeTag.EdgeStatus == NetworkLinkTag.EnumEdgeStatus.eOverrideBrush ||
                                     targetRenderInfo.ItsEdgeTag.EdgeStatus == NetworkLinkTag.EnumEdgeStatus.eOverrideBrush)
                            {
                                // Mixed statuses with an override on either side take the override
                                // brush of the requesting edge.
                                hitBox.Stroke = edgeTag.EdgeOverrideBrush;
                            }
                        }
                        // In follow-me mode the thin segment gets no stroke. The wide follow-me
                        // path is inserted ahead of it, sharing its figure, but only when both
                        // meeting edges have FollowElement set.
                        if (followMe && startRenderInfo.ItsEdgeTag.FollowElement && targetRenderInfo.ItsEdgeTag.FollowElement)
                        {
                            lsrList.Add(GetEdgeFollowMePath(figure));
                        }
                    }
                    // Added for every paired LSP, whether or not a stroke was chosen.
                    lsrList.Add(hitBox);
                }
            }
        }

        /// <summary>
        /// Wraps an existing figure in a 20-unit-wide follow-me stroke; passing a figure that
        /// another Path uses makes both draw the same points.
        /// </summary>
        public static Path GetEdgeFollowMePath(PathFigure figure)
        {
            return new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1.0,
                MinHeight = 1.0,
                Data = new PathGeometry
                {
                    Figures =
                    {
                        figure
                    }
                },
                Stroke = MyBrushes.FollowMeEdgeBrush(),
                StrokeThickness = 20,
                StrokeLineJoin = PenLineJoin.Round,
                StrokeEndLineCap = PenLineCap.Round,
                StrokeStartLineCap = PenLineCap.Round
            };
        }

        /// <summary>
        /// Converts gp into a single-figure polyline without recording any LSP points; a null gp
        /// leaves the figure with no set start and no vertices.
        /// </summary>
        public static Path GetPathWithoutLsr(GeneralPath gp, out PathFigure figure)
        {
            var polyLineSegment = new PolyLineSegment();
            figure = new PathFigure
            {
                Segments =
                    {
                        polyLineSegment
                    }
            };
            var hitBox = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1.0,
                MinHeight = 1.0,
                Data = new PathGeometry
                {
                    Figures =
                    {
                        figure
                    }
                }
            };

            if (gp != null)
            {
                GeneralPath.PathCursor pc = gp.CreateCursor();

                // The first cursor point becomes the figure start and each later point a vertex; a
                // path with one point therefore gives an empty polyline.
                if (pc.MoveNext())
                {
                    figure.StartPoint = pc.CurrentEndPoint;
                }
                while (pc.MoveNext())
                {
                    polyLineSegment.Points.Add(pc.CurrentEndPoint);
                }
            }
            return hitBox;
        }
        #endregion
    }

    /// <summary>
    /// Dictionary key for the recorded points: an LSP entry plus the element at the other end of
    /// the edge.
    /// </summary>
    public class LspNodePair
    {
        public LSPInfo ItsLspInfo { get; set; }

        public IElement OtherNode { get; set; }

        /// <summary>
        /// Two keys are equal when both element addresses have the same string form and the LSP
        /// entries are equal by their own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var key = obj as LspNodePair;

            if (key == null)
            {
                return false;
            }

            // Addresses are compared by ToString, so two separate address objects with the same
            // text count as the same neighbour.
            var itsOtherNodeAddress = OtherNode.ElementAddress;
            var keyOtherNodeAddress = key.OtherNode.ElementAddress;

            return (itsOtherNodeAddress.ToString().Equals(keyOtherNodeAddress.ToString()) && ItsLspInfo.Equals(key.ItsLspInfo));
        }

        /// <summary>
        /// Built from the same two parts Equals uses, the address text and the LSP entry, so equal
        /// keys produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            var itsOtherNodeAddress = OtherNode.ElementAddress;
            return itsOtherNodeAddress.ToString().GetHashCode() + ItsLspInfo.GetHashCode();
        }
    }

    /// <summary>
    /// Point and edge tag stored for one LspNodePair; GetLsrInNodeOfEdge reads them back to place
    /// and colour the joining segment.
    /// </summary>
    public class EdgeRenderInfo
    {
        public PointD ItsPoint { get; set; }

        public NetworkLinkTag ItsEdgeTag { get; set; }
    }

    /// <summary>
    /// Zeichnet DCN-Kanten. Dies sind spezielle Kanten, die ein virutllen Management Kanal darstellen.
    /// </summary>
    public class DcnEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        /// <summary>
        /// Stroke for every DCN edge drawn by Render, created once in the constructor.
        /// </summary>
        readonly SolidColorBrush defaultPathStroke;
        readonly SolidColorBrush promotePathStroke;

        /// <summary>
        /// Gets or Sets the size of the path.
        /// </summary>
        [DefaultValue(3.0)]
        public double PathThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IArrow type to render the arrow in the direction of the first in edge bend to the source Port.
        /// </summary>
        /// <value>The IArrow type to render the arrow in the direction of the first in edge bend to the source Port.</value>
        /// <remarks>
        /// The type of this property is defined by <see cref="IArrow"/> which supports a lot of different arrow styles.
        /// </remarks>
        public IArrow Arrows { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DcnEdgeStyle"/> class.
        /// </summary>
        public DcnEdgeStyle()
        {
            // Within this class, Arrows serves to crop both ends of the path in GetPath.
            Arrows = DefaultArrow.Circle;
            PathThickness = 3;

            defaultPathStroke = new SolidColorBrush();
            // Alpha 100 of 255 makes the white stroke about 39 % opaque.
            defaultPathStroke.Color = Color.FromArgb(100, 255, 255, 255);

            promotePathStroke = new SolidColorBrush();
            promotePathStroke.Color = Colors.Blue;
        }

        /// <summary>
        /// Render stores the cache on the new container, so a later UpdateVisual has something to
        /// compare against.
        /// </summary>
        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            var cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);

            return container;
        }

        /// <summary>
        /// Returns the old visual untouched when the rebuilt cache equals the stored one; otherwise
        /// clears its children and redraws into the same container.
        /// </summary>
        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            var cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newCache = CreateRenderDataCache(renderContext, edge);
            if (newCache.Equals(cache))
            {
                return oldVisual;
            }

            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, newCache);
            return oldVisual;
        }

        /// <summary>
        /// The cache holds just the cropped GeneralPath, so only a change in that path leads to a
        /// redraw.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            return new RenderDataCache(GetPath(edge));
        }

        /// <summary>
        /// Stores the cache first, then turns the path into one polyline figure drawn with the
        /// translucent default stroke.
        /// </summary>
        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);
            PolyLineSegment polyLineSegment = new PolyLineSegment();
            var figure = new PathFigure
            {
                Segments =
                        {
                            polyLineSegment
                        }
            };
            var path = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1.0,
                MinHeight = 1.0,
                Data = new PathGeometry
                {
                    Figures =
                        {
                            figure
                        }
                }
            };
            GeneralPath gp = cache.GeneralPath;

            if (gp != null)
            {
                GeneralPath.PathCursor pc = gp.CreateCursor();
                if (pc.MoveNext())
                {
                    figure.StartPoint = pc.CurrentEndPoint;
                }

                while (pc.MoveNext())
                {
                    polyLineSegment.Points.Add(pc.CurrentEndPoint);
                }
            }
            // Thickness is read at render time, so a changed PathThickness appears only once the
            // path itself changes or a new visual is created.
            path.Stroke = defaultPathStroke;
            path.StrokeThickness = PathThickness;
            path.StrokeLineJoin = PenLineJoin.Round;

            container.Add(path);
        }

        /// <summary>
        /// Creates the path that will be used for both rendering and hit testing.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns/>
        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            // The path runs from the source port through each bend in order to the target port,
            // then is cropped for Arrows at both ends.
            GeneralPath path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);

            foreach (IBend bend in edge.Bends)
            {
                path.LineTo(bend.Location);
            }
            path.LineTo(edge.TargetPort.Location);
            CropPath(edge, Arrows, Arrows, ref path);
            return path;
        }

        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            // Hit tolerance is the canvas radius plus half the stroke. For radius 3 and thickness
            // 3, a point within 4.5 units of the path counts as a hit.
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
        }

        /// <summary>
        /// Create suitable selection or focus indicators for this style.
        /// </summary>
        /// <seealso cref="ISelectionInstaller"/>
        /// <seealso cref="SelectionInstaller"/>
        /// <seealso cref="IFocusInstaller"/>
        /// <seealso cref="FocusInstaller"/>
        /// <seealso cref="IFocusIndicatorInstaller"/>
        /// <seealso cref="FocusIndicatorTemplateInstaller"/>
        /// <seealso cref="ISelectionIndicatorInstaller"/>
        /// <seealso cref="SelectionIndicatorTemplateInstaller"/>
        protected override object Lookup(IEdge edge, Type type)
        {
            // Selection requests get an installer whose GetPen returns null; every other lookup
            // goes to the base style.
            if (type == typeof(ISelectionInstaller))
            {
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }

        private sealed class MySelectionInstaller : EdgeSelectionRenderer
        {
            protected override System.Windows.Media.Pen GetPen(IInstallerContext context, IEdge edge)
            {
                return null;
            }
        }

        /// <summary>
        /// Compared by UpdateVisual; equality rests on what GeneralPath.Equals decides for the old
        /// and new paths.
        /// </summary>
        private struct RenderDataCache
        {
            public GeneralPath GeneralPath { get; private set; }

            public RenderDataCache(GeneralPath generalPath) : this()
            {
                GeneralPath = generalPath;
            }

            public bool Equals(RenderDataCache other)
            {
                return other.GeneralPath.Equals(GeneralPath);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
    /// <summary>
    /// Edge style that draws one polyline in ItsBrush, an optional highlight copy over it, and
    /// arrows at both ends.
    /// </summary>
    public class MyEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        /// <summary>
        /// Gets or Sets the size of the path.
        /// </summary>
        [DefaultValue(3.0)]
        public double PathThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IArrow type to render the arrow in the direction of the first in edge bend to the source Port.
        /// </summary>
        /// <value>The IArrow type to render the arrow in the direction of the first in edge bend to the source Port.</value>
        /// <remarks>
        /// The type of this property is defined by <see cref="IArrow"/> which supports a lot of different arrow styles.
        /// </remarks>
        public IArrow SourceArrow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IArrow type to render the arrow in the direction of the first in edge bend to the target Port.
        /// </summary>
        /// <value>The IArrow type to render the arrow in the direction of the first in edge bend to the target Port.</value>
        /// <remarks>
        /// The type of this property is defined by <see cref="IArrow"/> which supports a lot of different arrow styles.
        /// </remarks>
        public IArrow TargetArrow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Brush which is used to the edge.
        /// </summary>
        /// <value>The Brush which is used to the edge.</value>
        public Brush ItsBrush
        {
            get; set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MyEdgeStyle"/> class with a given brush for the paths stroke
        /// and a given arrow for the source arrow.
        /// </summary>
        public MyEdgeStyle(Brush itsBrush, IArrow initArrow, double thickness)
        {
            // The given arrow goes to the source end only; the target end starts with none.
            SourceArrow = initArrow;
            TargetArrow = DefaultArrow.None;
            PathThickness = thickness;
            ItsBrush = itsBrush;
        }

        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            var container = new CanvasContainer();
            var cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);

            return container;
        }

        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            var cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newCache = CreateRenderDataCache(renderContext, edge);
            if (newCache.Equals(cache))
            {
                return oldVisual;
            }

            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, newCache);
            return oldVisual;
        }

        /// <summary>
        /// Puts the highlight flag beside the path and arrows, so toggling ElementExtraHighlight or
        /// changing an arrow forces a redraw even when the path is unchanged.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            ModelItemTag itsTag = edge.Tag as ModelItemTag;

            bool extraHighlight = (itsTag != null && itsTag.ElementExtraHighlight);

            return new RenderDataCache(GetPath(edge), SourceArrow, TargetArrow, extraHighlight);
        }

        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);
            var itsTag = edge.Tag as ModelItemTag;
            // An edge without a ModelItemTag keeps an empty container; since the cache is already
            // stored, it stays empty until the cache changes.
            if (itsTag == null)
            {
                return;
            }
            PolyLineSegment polyLineSegment = new PolyLineSegment();
            var figure = new PathFigure
            {
                Segments =
                        {
                            polyLineSegment
                        }
            };
            var hitBox = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1.0,
                MinHeight = 1.0,
                Data = new PathGeometry
                {
                    Figures =
                        {
                            figure
                        }
                }
            };
            GeneralPath gp = cache.GeneralPath;

            if (gp != null)
            {
                GeneralPath.PathCursor pc = gp.CreateCursor();
                if (pc.MoveNext())
                {
                    figure.StartPoint = pc.CurrentEndPoint;
                }

                while (pc.MoveNext())
                {
                    polyLineSegment.Points.Add(pc.CurrentEndPoint);
                }
            }
            // The main stroke uses ItsBrush and PathThickness as they are at render time.
            hitBox.Stroke = ItsBrush;
            hitBox.StrokeThickness = PathThickness;
            hitBox.StrokeLineJoin = PenLineJoin.Round;

            container.Add(hitBox);

            // The second path shares the figure and thickness and is added after the main stroke,
            // drawn in ExtraHighlightBrush.
            if (itsTag.ElementExtraHighlight)
            {
                var path = new Path
                {
                    Stretch = Stretch.None,
                    MinWidth = 1.0,
                    MinHeight = 1.0,
                    Data = new PathGeometry
                    {
                        Figures =
                        {
                            figure
                        }
                    }
                };
                path.Stroke = itsTag.ExtraHighlightBrush;
                path.StrokeThickness = PathThickness;
                path.StrokeLineJoin = PenLineJoin.Round;

                container.Add(path);
            }
            // Arrows come from the cached values, the same ones GetPath used to crop the path
            // ends.
            AddArrows(context, container, edge, gp, cache.SourceArrow, cache.TargetArrow);
        }

        /// <summary>
        /// Creates the path that will be used for both rendering and hit testing.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns/>
        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            GeneralPath path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);

            foreach (IBend bend in edge.Bends)
            {
                path.LineTo(bend.Location);
            }
            path.LineTo(edge.TargetPort.Location);
            // Crops the source end for SourceArrow and the target end for TargetArrow.
            CropPath(edge, SourceArrow, TargetArrow, ref path);
            return path;
        }

        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            // Same tolerance rule as DcnEdgeStyle: hit-test radius plus half of PathThickness.
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
        }

        /// <summary>
        /// Create suitable selection or focus indicators for this style.
        /// </summary>
        /// <seealso cref="ISelectionInstaller"/>
        /// <seealso cref="SelectionInstaller"/>
        /// <seealso cref="IFocusInstaller"/>
        /// <seealso cref="FocusInstaller"/>
        /// <seealso cref="IFocusIndicatorInstaller"/>
        /// <seealso cref="FocusIndicatorTemplateInstaller"/>
        /// <seealso cref="ISelectionIndicatorInstaller"/>
        /// <seealso cref="SelectionIndicatorTemplateInstaller"/>
        protected override object Lookup(IEdge edge, Type type)
        {
            // Same selection handling as DcnEdgeStyle: an installer that supplies no pen.
            if (type == typeof(ISelectionInstaller))
            {
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }

        private sealed class MySelectionInstaller : EdgeSelectionRenderer
        {
            protected override System.Windows.Media.Pen GetPen(IInstallerContext context, IEdge edge)
            {
                return null;
            }
        }

        /// <summary>
        /// Snapshot of everything Render depends on besides the brushes; UpdateVisual compares two
        /// of these to decide on a redraw.
        /// </summary>
        private struct RenderDataCache
        {

            public bool ExtraHighlight { get; set; }

            public IArrow SourceArrow { get; private set; }

            public IArrow TargetArrow { get; private set; }

            public GeneralPath GeneralPath { get; private set; }

            public RenderDataCache(GeneralPath generalPath, IArrow sourceArrow, IArrow targetArrow, bool extra) : this()
            {
                GeneralPath = generalPath;
                SourceArrow = sourceArrow;
                TargetArrow = targetArrow;
                ExtraHighlight = extra;
            }

            /// <summary>
            /// All four members must match, so a flag or arrow change alone makes the caches
            /// differ.
            /// </summary>
            public bool Equals(RenderDataCache other)
            {
                return other.ExtraHighlight.Equals(ExtraHighlight) && other.SourceArrow.Equals(SourceArrow) &&
                       other.TargetArrow.Equals(TargetArrow) && other.GeneralPath.Equals(GeneralPath);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
