/*
 * Draws a network edge in layers taken from its NetworkLinkTag: an optional under-stroke in a
 * status colour, a main stroke in a layer colour on top, paths from GenericEdgeStyles.GetLsrPath,
 * an optional follow-me overlay, and arrows. CreateVisual and UpdateVisual build a RenderDataCache
 * from the tag and the cropped polyline, and Render stores it on the container so an unchanged
 * edge keeps its old visual. Render sets the shared ItsBrush, PathThickness, SourceArrow and
 * TargetArrow properties, which GetPath's default cropping, IsHit and AddArrows then read.
 * Connection, service and protocol edges use LSR-aware geometry and a dashed main stroke.
 */
using System;
using System.Windows.Media;
using BELROBEX.GuiRD;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using yWorks.Support.Windows;
using Path = System.Windows.Shapes.Path;

namespace BELROBEX.EvveLia
{
    public class MyNetworkEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        IArrow linkSourceArrow;
        IArrow linkTargetArrow;
        Brush linkBrush;


        /// <summary>
        /// Cross-shaped arrow for the ends of connection edges; its CropLength of 5 is how far
        /// GetPath shortens the path at each end that uses this arrow.
        /// </summary>
        IArrow connectionArrow;

        [System.ComponentModel.DefaultValue(3.0)]
        public double PathThickness { get; set; }
        public IArrow SourceArrow { get; set; }
        public IArrow TargetArrow { get; set; }
        public Brush ItsBrush { get; set; }

        /// <summary>
        /// Converts an element's EnumLedStatus into the brush for the status-coloured strokes.
        /// </summary>
        SolidColorLedConverter solidLedConverter = new SolidColorLedConverter();

        /// <summary>
        /// itsBrush and initArrow are used only for eLink edges, as the main stroke brush and as
        /// both end arrows.
        /// </summary>
        public MyNetworkEdgeStyle(Brush itsBrush, IArrow initArrow)
        {
            linkSourceArrow = initArrow;
            linkTargetArrow = initArrow;
            linkBrush = itsBrush;
            connectionArrow = new Arrow()
            {
                Scale = 1,
                Type = ArrowType.Cross,
                Pen = new Pen(MyBrushes.ConnectionLayerBrush(), 1),
                Brush = Brushes.Black,
                CropLength = 5
            };
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
        }

        /// <summary>
        /// Defaults to a white link brush and no link arrows.
        /// </summary>
        public MyNetworkEdgeStyle() : this(Brushes.White, DefaultArrow.None)
        {
        }

        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {

            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);
            return container;
        }

        /// <summary>
        /// Keeps the old container when the new cache equals the stored one; otherwise it clears
        /// the container and redraws into the same object.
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
        /// A missing tag counts as eDisabled with both flags false; the path comes from GetPath and
        /// is therefore already cropped.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var edgeTag = ((ITagOwner) edge).Tag as NetworkLinkTag;
            var edgeStatus = edgeTag?.EdgeStatus ?? NetworkLinkTag.EnumEdgeStatus.eDisabled;

            var edgeFollow = edgeTag != null && edgeTag.FollowElement;
            var rerender = edgeTag != null && edgeTag.ReRenderElement;
            return new RenderDataCache(GetPath(edge), edgeStatus, edgeFollow, rerender);
        }

        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // The copy stored on the container always has EdgeRerender false, so while the tag's
            // ReRenderElement stays true, every UpdateVisual sees a mismatch and redraws.
            cache.EdgeRerender = false;
            container.SetRenderDataCache(cache);
            var rerender = false;
            var dashed = false;
            var smallDashed = false;
            var drawSmallPath = false;

            // The under-stroke starts out transparent and 4 wide, but it is added only when a
            // branch sets drawSmallPath, and each of those branches sets both its brush and its
            // width.
            Brush rightBrush = Brushes.Transparent;
            double smallPathThickness = 4;

            // Only ItsBrush is reset here. PathThickness and the arrows are not, so an edge
            // without an element, or with a status no case matches, keeps the values left by the
            // previous Render call.
            ItsBrush = Brushes.White;
            var edgeTag = ((ITagOwner)edge).Tag as NetworkLinkTag;
            if (edgeTag?.ItsElement != null)
            {
                switch (edgeTag.EdgeStatus)
                {
                    case NetworkLinkTag.EnumEdgeStatus.eDisabled:
                        // In the disabled case GetStatusBrush colours the main stroke and may
                        // switch on its dash.
                        ItsBrush = GetStatusBrush(edgeTag, ref dashed);
                        PathThickness = 1.5;
                        SourceArrow = DefaultArrow.None;
                        TargetArrow = DefaultArrow.None;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eLink:
                        // The status colour goes on a 12-wide under-stroke beneath the 5-wide link
                        // stroke, so it shows as a border of (12 − 5) / 2 = 3.5 units on each
                        // side.
                        ItsBrush = linkBrush;
                        PathThickness = 5;
                        SourceArrow = linkSourceArrow;
                        TargetArrow = linkTargetArrow;

                        drawSmallPath = true;
                        rightBrush = GetStatusBrush(edgeTag, ref smallDashed);
                        smallPathThickness = 12;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eLinkStatus:
                        // With a main width of zero, only the 6-wide status stroke is visible;
                        // ItsBrush stays white.
                        PathThickness = 0;
                        SourceArrow = DefaultArrow.None;
                        TargetArrow = DefaultArrow.None;

                        drawSmallPath = true;
                        rightBrush = GetStatusBrush(edgeTag, ref smallDashed);
                        smallPathThickness = 6;
                        break;
                    // Layer edges draw a dashed main stroke over a status stroke of the same
                    // width, 6, so the status colour shows through the gaps in the dash.
                    case NetworkLinkTag.EnumEdgeStatus.eConnection:
                    case NetworkLinkTag.EnumEdgeStatus.eXConnection:
                        ItsBrush = MyBrushes.ConnectionLayerBrush();
                        PathThickness = 6;
                        SourceArrow = edgeTag.NoSourceArrow() ? DefaultArrow.None : connectionArrow;
                        TargetArrow = edgeTag.NoTargetArrow() ? DefaultArrow.None : connectionArrow;
                        rerender = true;
                        dashed = true;
                        drawSmallPath = true;
                        rightBrush = ConverterExtensions.Convert<Brush>(solidLedConverter, edgeTag.ItsElement.ElementStatus, null, null);
                        smallPathThickness = 6;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eService:
                    case NetworkLinkTag.EnumEdgeStatus.eXService:
                        ItsBrush = MyBrushes.ServiceLayerBrush();
                        // With no arrow at either end the line is 6 wide; if either end has a
                        // short arrow, it narrows to 1.
                        PathThickness = edgeTag.NoSourceArrow() && edgeTag.NoTargetArrow() ? 6 : 1;
                        SourceArrow = edgeTag.NoSourceArrow() ? DefaultArrow.None : DefaultArrow.Short;
                        TargetArrow = edgeTag.NoTargetArrow() ? DefaultArrow.None : DefaultArrow.Short;
                        rerender = true;
                        dashed = true;
                        drawSmallPath = true;
                        rightBrush = ConverterExtensions.Convert<Brush>(solidLedConverter, edgeTag.ItsElement.ElementStatus, null, null);
                        smallPathThickness = 6;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eProtocol:
                    case NetworkLinkTag.EnumEdgeStatus.eXProtocol:
                        ItsBrush = MyBrushes.ProtocolLayerBrush();
                        PathThickness = edgeTag.NoSourceArrow() && edgeTag.NoTargetArrow() ? 6 : 1;
                        SourceArrow = edgeTag.NoSourceArrow() ? DefaultArrow.None : DefaultArrow.Short;
                        TargetArrow = edgeTag.NoTargetArrow() ? DefaultArrow.None : DefaultArrow.Short;
                        rerender = true;
                        dashed = true;
                        drawSmallPath = true;
                        rightBrush = ConverterExtensions.Convert<Brush>(solidLedConverter, edgeTag.ItsElement.ElementStatus, null, null);
                        smallPathThickness = 6;
                        break;
                }
            }
            var path = cache.GeneralPath;
            PathFigure pf;

            // LSR-aware geometry is used for connection, service and protocol edges. In both cases
            // the under-stroke reuses the figure returned in pf, so the two strokes follow the
            // same shape.
            Path pPath = rerender
                             ? GenericEdgeStyles.GetPathWithLsr(edge, path, out pf)
                             : GenericEdgeStyles.GetPathWithoutLsr(path, out pf);
            // The under-stroke is added first so the main stroke is painted over it.
            if (drawSmallPath)
            {
                var pathSmall = new Path
                {
                    Stretch = Stretch.None,
                    MinWidth = 1,
                    MinHeight = 1,
                    Data = new PathGeometry { Figures = { pf } }
                };

                pathSmall.Stroke = rightBrush;
                pathSmall.StrokeThickness = smallPathThickness;
                pathSmall.StrokeLineJoin = PenLineJoin.Round;
                pathSmall.StrokeEndLineCap = PenLineCap.Triangle;
                pathSmall.StrokeStartLineCap = PenLineCap.Triangle;

                // GetStatusBrush sets smallDashed only for a MinorAlarm "ULM Link" element. WPF
                // dash lengths scale with the stroke width, so at width 6 the pattern is 18 on and
                // 6 off.
                if (smallDashed)
                    pathSmall.StrokeDashArray = new DoubleCollection { 3, 1 };

                container.Add(pathSmall);
            }

            pPath.Stroke = ItsBrush;
            pPath.StrokeThickness = PathThickness;
            if (dashed)
                pPath.StrokeDashArray = new DoubleCollection { 3, 1 };
            pPath.StrokeLineJoin = PenLineJoin.Round;
            pPath.StrokeEndLineCap = PenLineCap.Round;
            pPath.StrokeStartLineCap = PenLineCap.Round;

            container.Add(pPath);

            // Paths from GetLsrPath with false are added above the main stroke; the follow-me
            // branch adds a second set requested with true.
            foreach (var lsrPath in GenericEdgeStyles.GetLsrPath(edgeTag, false))
            {
                container.Add(lsrPath);
            }

            if (edgeTag != null && edgeTag.FollowElement)
            {
                PathFigure followMepf;
                // Only the out figure is used; the value the call returns is discarded.
                GenericEdgeStyles.GetPathFollowMeWithLsr(edge, path, out followMepf);
                Path followMePath = GenericEdgeStyles.GetEdgeFollowMePath(followMepf);
                container.Add(followMePath);
                foreach (var lsrPath in GenericEdgeStyles.GetLsrPath(edgeTag, true))
                {
                    container.Add(lsrPath);
                }
            }

            // The arrows come from the properties set above; of the handled statuses, only eLink,
            // connection, service and protocol edges can get any.
            AddArrows(context, container, edge, path, SourceArrow, TargetArrow);
        }

        /// <summary>
        /// Returns black for a "ULM Link" element that is Unreachable or MinorAlarm, and sets the
        /// caller's dashed flag only for MinorAlarm; every other type or status takes the
        /// converter's LED colour. The flag is only ever set, never cleared. It needs
        /// edgeTag.ItsElement to be non-null, which Render checks before calling.
        /// </summary>
        Brush GetStatusBrush(NetworkLinkTag edgeTag, ref bool dashed)
        {
            if (edgeTag.ItsElement.ElementType.Equals("ULM Link", StringComparison.OrdinalIgnoreCase))
            {
                if (edgeTag.ItsElement.ElementStatus == EnumLedStatus.Unreachable)
                {
                    return new SolidColorBrush(Colors.Black);
                }
                if (edgeTag.ItsElement.ElementStatus == EnumLedStatus.MinorAlarm)
                {
                    dashed = true;
                    return new SolidColorBrush(Colors.Black);
                }
            }
            return ConverterExtensions.Convert<Brush>(solidLedConverter, edgeTag.ItsElement.ElementStatus, null, null);
        }

        /// <summary>
        /// Builds a polyline from the source port through each bend to the target port, then crops
        /// it according to the edge's status.
        /// </summary>
        [yWorks.Support.Annotations.NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            GeneralPath result = new GeneralPath();
            result.MoveTo(edge.SourcePort.Location);
            foreach (IBend bend in edge.Bends)
            {
                result.LineTo(bend.Location);
            }
            result.LineTo(edge.TargetPort.Location);
            var edgeTag = ((ITagOwner)edge).Tag as NetworkLinkTag;
            // An edge without a NetworkLinkTag is returned uncropped.
            if (edgeTag != null )
            {
                switch (edgeTag.EdgeStatus)
                {
                    case NetworkLinkTag.EnumEdgeStatus.eConnection:
                    case NetworkLinkTag.EnumEdgeStatus.eXConnection:
                        // connectionArrow is used for cropping only at the ends where Render also
                        // draws it, so the path stops 5 units short wherever a cross is drawn.
                        CropPath(edge, edgeTag.NoSourceArrow() ? DefaultArrow.None : connectionArrow, edgeTag.NoTargetArrow() ? DefaultArrow.None : connectionArrow, ref result);
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eService:
                    case NetworkLinkTag.EnumEdgeStatus.eXService:
                    case NetworkLinkTag.EnumEdgeStatus.eProtocol:
                    case NetworkLinkTag.EnumEdgeStatus.eXProtocol:
                        // These statuses are cropped as if they had no arrows, whatever
                        // NoSourceArrow and NoTargetArrow return.
                        CropPath(edge, DefaultArrow.None, DefaultArrow.None, ref result);
                        break;

                    default:
                        // Other statuses crop with the current arrow properties. For eLink these
                        // are the link arrows, but they come from the last Render call on this
                        // style instance, not necessarily from this edge.
                        CropPath(edge, SourceArrow, TargetArrow, ref result);
                        break;
                }

            }
            return result;
        }


        /// <summary>
        /// The tolerance is the hit radius plus half the stroke width. PathThickness is whatever
        /// the last Render call set, so after an eLinkStatus edge it is 0 and only the hit radius
        /// counts.
        /// </summary>
        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness*0.5);
        }

        /// <summary>
        /// Lookups for a selection installer get MySelectionInstaller, whose GetPen returns null
        /// instead of a pen.
        /// </summary>
        protected override object Lookup(IEdge edge, Type type)
        {
            if (type == typeof(ISelectionInstaller))
            {
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }

        sealed class MySelectionInstaller : EdgeSelectionRenderer
        {
            protected override Pen GetPen(IInstallerContext context, IEdge edge)
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the inputs Render depends on. Unlike the large-network style it has no selection
        /// flag, so a change in selection alone does not make UpdateVisual redraw.
        /// </summary>
        private struct RenderDataCache
        {
            public GeneralPath GeneralPath { get; private set; }
            public NetworkLinkTag.EnumEdgeStatus EdgeStatus { get; private set; }
            public bool EdgeFollow { get; private set; }
            public bool EdgeRerender { get; set; }

            public RenderDataCache(GeneralPath generalPath, NetworkLinkTag.EnumEdgeStatus edgeStatus, bool edgeFollow, bool rerender)
                : this()
            {
                GeneralPath = generalPath;
                EdgeStatus = edgeStatus;
                EdgeFollow = edgeFollow;
                EdgeRerender = rerender;
            }

            /// <summary>
            /// Two caches are equal only when status, both flags and the path (compared with
            /// GeneralPath.Equals) all match.
            /// </summary>
            public bool Equals(RenderDataCache other)
            {
                return other.EdgeStatus.Equals(EdgeStatus)
                       && other.EdgeFollow.Equals(EdgeFollow)
                       && other.EdgeRerender.Equals(EdgeRerender)
                       && other.GeneralPath.Equals(GeneralPath);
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
