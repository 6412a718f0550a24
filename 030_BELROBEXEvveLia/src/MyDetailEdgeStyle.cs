using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Shapes;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Annotations;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using Color = System.Windows.Media.Color;


namespace BELROBEX.EvveLia
{
    /// <summary>
    /// An edge style implementation based on a polyline.
    /// <para>
    /// This style will be displayed as a polyline that connects all bends of the edge with
    /// each other and with its source and target port.
    /// </para>
    /// </summary>
    public class MyDetailEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        /// <summary>
        /// Brush passed to the constructor; Render never reads it, since the edge brush is chosen
        /// from the tag on every render.
        /// </summary>
        private Brush linkBrush;
        /// <summary>
        /// Shared by every footprint line of every layer, so footprints look alike whatever their
        /// layer.
        /// </summary>
        private Brush footprintBrush;

        /// <summary>
        /// Gets or sets the current path thickness.
        /// </summary>
        [DefaultValue(3.0)]
        public double PathThickness { get; set; }


        /// <summary>
        /// Gets or sets the current arrow at the source of an edge.
        /// </summary>
        /// <value>Defaults to <c>Arrow.NONE</c>.</value>
        public IArrow SourceArrow { get; set; }

        /// <summary>
        /// Gets or sets the current arrow at the target of an edge.
        /// </summary>
        /// <value>Defaults to <c>Arrow.NONE</c>.</value>
        public IArrow TargetArrow { get; set; }


        /// <summary>
        /// Gets or sets the current brush of an edge.
        /// </summary>
        public Brush ItsBrush { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MyDetailEdgeStyle"/> class.
        /// </summary>
        public MyDetailEdgeStyle(Brush itsBrush)
        {
            // Stored only; the drawn colour comes from ItsBrush, which Render resets on each call.
            linkBrush = itsBrush;
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
            PathThickness = 1;
            // Alpha 0x4B is 75 of 255, so the footprint is white at about 29% opacity.
            footprintBrush = new SolidColorBrush(Color.FromArgb(0x4B, 0xFF, 0xFF, 0xFF)); //75% transparency
        }


        /// <summary>
        /// We override this method to create a visual that gets rendered.
        /// </summary>
        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            //get the geometry for the path from the style (or user) and create a path.
            var container = new CanvasContainer();
            // The cache built here is stored on the container so UpdateVisual can compare against
            // it later.
            var rc = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, rc);
            return container;
        }


        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // Reads back the cache that Render stored on this container when the visual was last
            // built.
            var oldRenderDataCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newRenderDataCache = CreateRenderDataCache(renderContext, edge);
            //test whether anything changed that we rendered last time
            if (newRenderDataCache.Equals(oldRenderDataCache))
            {
                // Same status, flags and path means the existing children are reused untouched.
                return oldVisual;
            }
            //if we look like something different we clear the children.
            oldVisual.Children.Clear();
            // The children are cleared first so that the old line, frame and arrows are not left
            // beside the new ones.
            Render(renderContext, edge, oldVisual, newRenderDataCache);
            //and return our CanvasUIElement
            return oldVisual;
        }


        /// <summary>
        /// The edge status, path, AsFootprint, LabelAllowed and ElementExtraHighlight are captured,
        /// so a change to any of them triggers a redraw.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var tag = ((ITagOwner) edge).Tag as DetailLinkTag;
            // An edge without a DetailLinkTag is cached as eDisabled, the same as a disabled edge.
            var edgestatus=tag is DetailLinkTag ? tag.EdgeStatus: DetailLinkTag.EnumEdgeStatus.eDisabled;
            //get the geometry as a parameter to path transformation
            var vis = GetPath(edge);

            // The path is built with the arrows current at this moment, before Render resets them.
            return new RenderDataCache(vis, edgestatus, tag != null && tag.AsFootprint,
                tag != null && tag.LabelAllowed, tag != null && tag.ElementExtraHighlight);
        }

        /// <summary>
        /// Render writes ItsBrush, PathThickness and both arrows on the shared style, so the last
        /// edge drawn decides what GetPath later uses.
        /// </summary>
        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // The cache is stored before any drawing, so it is in place even when no geometry gets
            // added.
            container.SetRenderDataCache(cache);

            // White is the fallback for an edge with no DetailLinkTag and for an unknown status.
            ItsBrush = Brushes.White;
            var tag = ((ITagOwner) edge).Tag as DetailLinkTag;
            if (tag is DetailLinkTag)
            {
                SourceArrow = DefaultArrow.None;
                TargetArrow = DefaultArrow.None;

                // With LabelAllowed the line is widened so a label fits inside it: 90 for a node,
                // 100 for a link, 70 for a connection, 40 for a service; otherwise all of them are
                // 10 wide.
                switch (tag.EdgeStatus)
                {
                    case DetailLinkTag.EnumEdgeStatus.eDisabled:
                        ItsBrush = Brushes.White;
                        PathThickness = 1;
                        break;
                    case DetailLinkTag.EnumEdgeStatus.eNode:
                        ItsBrush = Brushes.White;
                        if (tag.AsFootprint)
                            ItsBrush = footprintBrush;
                        PathThickness = tag.LabelAllowed ? 90 : 10;
                        break;
                    case DetailLinkTag.EnumEdgeStatus.eLink:
                        ItsBrush = MyBrushes.LinkLayerBrush();
                        if (tag.AsFootprint)
                            ItsBrush = footprintBrush;
                        PathThickness = tag.LabelAllowed ? 100 : 10;
                        break;
                    case DetailLinkTag.EnumEdgeStatus.eConnection:
                        ItsBrush = tag.AsFootprint ? footprintBrush : MyBrushes.ConnectionLayerBrush();
                        PathThickness = tag.LabelAllowed ? 70 : 10;
                        break;
                    case DetailLinkTag.EnumEdgeStatus.eService:
                        ItsBrush = tag.AsFootprint ? footprintBrush : MyBrushes.ServiceLayerBrush();
                        PathThickness = tag.LabelAllowed ? 40 : 10;
                        break;
                    default:
                        break;
                }
            }
            //create a polyline from the path
            var part = new PolyLineSegment();
            var figure = new PathFigure
            {
                Segments = { part }
            };
            var path = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1,
                MinHeight = 1,
                Data = new PathGeometry
                {
                    Figures = { figure }
                }
            };
            //add all points of the path as points to the polyline
            var generalPath = cache.GeneralPath;
            {
                // A path with a single point gives a start point and no segment points, so nothing
                // visible is drawn.
                if (null != generalPath)
                {
                    GeneralPath.PathCursor cursor = generalPath.CreateCursor();
                    if (cursor.MoveNext())
                    {
                        figure.StartPoint = cursor.CurrentEndPoint;
                    }
                    while (cursor.MoveNext())
                    {
                        part.Points.Add(cursor.CurrentEndPoint);
                    }
                }
                path.Stroke = ItsBrush;
                path.StrokeThickness = PathThickness;
                path.StrokeLineJoin = PenLineJoin.Round;
                // Node lines use flat caps so the wide stroke ends exactly at the ports instead of
                // bulging past them.
                path.StrokeEndLineCap = tag != null && tag.EdgeStatus == DetailLinkTag.EnumEdgeStatus.eNode ? PenLineCap.Flat : PenLineCap.Round;
                path.StrokeStartLineCap = tag != null && tag.EdgeStatus == DetailLinkTag.EnumEdgeStatus.eNode ? PenLineCap.Flat : PenLineCap.Round;

                //add the visual to the container
                container.Add(path);
            }

            //add extra in case of element highlighted
            if (tag is DetailLinkTag)
            {
                // The highlight frame is a rectangle reaching 20 beyond each port horizontally and
                // 80 above and below it, drawn from the port locations only and ignoring bends.
                if(tag.ElementExtraHighlight)
                {
                    //add the visual to the container
                    var enhanceGeneralPath = new GeneralPath();
                    enhanceGeneralPath.MoveTo(new PointD(edge.SourcePort.Location.X - 20, edge.SourcePort.Location.Y - 80));
                    enhanceGeneralPath.LineTo(new PointD(edge.TargetPort.Location.X + 20, edge.TargetPort.Location.Y - 80));
                    enhanceGeneralPath.LineTo(new PointD(edge.TargetPort.Location.X + 20, edge.TargetPort.Location.Y + 80));
                    enhanceGeneralPath.LineTo(new PointD(edge.SourcePort.Location.X - 20, edge.SourcePort.Location.Y + 80));
                    // This point repeats the first one, closing the frame since the figure itself
                    // is not marked closed.
                    enhanceGeneralPath.LineTo(new PointD(edge.SourcePort.Location.X - 20, edge.SourcePort.Location.Y - 80));

                    var enhancePart = new PolyLineSegment();
                    var enhanceFigure = new PathFigure
                    {
                        Segments = { enhancePart }
                    };
                    var enhancePath = new Path
                    {
                        Stretch = Stretch.None,
                        MinWidth = 1,
                        MinHeight = 1,
                        Data = new PathGeometry
                        {
                            Figures = { enhanceFigure }
                        }
                    };
                    GeneralPath.PathCursor cursor = enhanceGeneralPath.CreateCursor();
                    if (cursor.MoveNext())
                    {
                        enhanceFigure.StartPoint = cursor.CurrentEndPoint;
                    }
                    while (cursor.MoveNext())
                    {
                        enhancePart.Points.Add(cursor.CurrentEndPoint);
                    }


                    // The frame is added after the line, so it is drawn on top of it.
                    enhancePath.Stroke = MyBrushes.FollowMeBrush();
                    enhancePath.StrokeThickness = 10;
                    // Miter joins and square caps keep the frame corners sharp.
                    enhancePath.StrokeLineJoin = PenLineJoin.Miter;
                    enhancePath.StrokeEndLineCap = PenLineCap.Square;
                    enhancePath.StrokeStartLineCap = PenLineCap.Square;
                    container.Add(enhancePath);
                }
            }

            // do we have to paint any arrows?
            AddArrows(context, container, edge, generalPath,
                SourceArrow, TargetArrow);
        }

        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            // Source port, then every bend in order, then target port.
            var path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);
            foreach (IBend bend in edge.Bends)
            {
                path.LineTo(bend.Location);
            }
            path.LineTo(edge.TargetPort.Location);

            // if there are arrows the path may be too long, so it is cropped.
            CropPath(edge, SourceArrow, TargetArrow, ref path);

            return path;
        }


        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            // The hit tolerance grows with half the stroke width of this edge, so a 90 wide node
            // line hits out to HitTestRadius plus 45.
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + GetEdgeThickness(edge)*0.5);
        }

        private double GetEdgeThickness(IEdge edge)
        {
            var tag = ((ITagOwner) edge).Tag as DetailLinkTag;
            if (tag == null) return PathThickness;
            switch (tag.EdgeStatus)
            {
                case DetailLinkTag.EnumEdgeStatus.eDisabled: return 1;
                case DetailLinkTag.EnumEdgeStatus.eNode: return tag.LabelAllowed ? 90 : 10;
                case DetailLinkTag.EnumEdgeStatus.eLink: return tag.LabelAllowed ? 100 : 10;
                case DetailLinkTag.EnumEdgeStatus.eConnection: return tag.LabelAllowed ? 70 : 10;
                case DetailLinkTag.EnumEdgeStatus.eService: return tag.LabelAllowed ? 40 : 10;
                default: return PathThickness;
            }
        }


        /// <summary>
        /// This method looks up context information.
        /// The return value, if non <see langword="null"/> should be an instance of the type specified by the parameter.
        /// </summary>
        /// <param name="edge">The edge to query.</param>
        /// <param name="type">The type of the object to return.</param>
        /// <returns>If <paramref name="type"/> equals the <see cref="Type"/> of the <see cref="ISelectionInstaller"/> interface
        /// then an instance of the <see cref="ISelectionInstaller"/> interface will be returned .</returns>
        protected override object Lookup(IEdge edge, Type type)
        {
            if (type == typeof(ISelectionInstaller))
            {
                // A new installer is returned on every lookup; its null pen leaves selected edges
                // without an outline.
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }


        private sealed class MySelectionInstaller : EdgeSelectionRenderer
        {
            protected override Pen GetPen(IInstallerContext context, IEdge edge)
            {
                // we don't want a highlight around the edge
                return null;
            }
        }

        /// <summary>
        /// This struct holds all parameters that we need in order to decide whether we have to re-create the
        /// visual or not. It is stored with the visual to defer re-creation.
        /// </summary>
        private struct RenderDataCache
        {
            /// <summary>
            /// Gets the general path of the line.
            /// </summary>
            public GeneralPath GeneralPath { get; private set; }

            /// <summary>
            /// Gets the detail link status of the line. It is stored with the visual to defer re-creation.
            /// </summary>
            public DetailLinkTag.EnumEdgeStatus EdgeStatus { get; private set; }

            public bool AsFootprint { get; private set; }
            public bool LabelAllowed { get; private set; }
            public bool ExtraHighlight { get; private set; }
            
            public RenderDataCache(GeneralPath generalPath, DetailLinkTag.EnumEdgeStatus edgeStatus,
                bool asFootprint, bool labelAllowed, bool extraHighlight)
                : this()
            {
                GeneralPath = generalPath;
                EdgeStatus = edgeStatus;
                AsFootprint = asFootprint;
                LabelAllowed = labelAllowed;
                ExtraHighlight = extraHighlight;
            }

            public bool Equals(RenderDataCache other)
            {
                // GeneralPath.Equals decides whether a moved bend or port counts as a change; the
                // first render has a default cache with a null path, which is never reached
                // because the status is compared first.
                return other.EdgeStatus.Equals(EdgeStatus)
                    && other.AsFootprint == AsFootprint
                    && other.LabelAllowed == LabelAllowed
                    && other.ExtraHighlight == ExtraHighlight
                    && other.GeneralPath.Equals(GeneralPath);
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            /// <summary>
            /// Not used for comparison; the cache is never put in a hashed collection here.
            /// </summary>
            public override int GetHashCode()
            {
                // this is not really needed
                return base.GetHashCode();
            }
        }
    }
}
