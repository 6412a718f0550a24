/*
 * Draws an edge as one straight-segment polyline whose color and stroke width come from the edge's
 * BanwidthLinkTag type and EdgeHeight. An edge without such a tag uses the current ItsBrush and
 * PathThickness, which start as a faint white 1-unit line. CreateVisual and UpdateVisual both go
 * through Render, and an update whose path and height match the cache keeps the old visual. Render
 * writes the chosen brush and width into the style's own ItsBrush and PathThickness, so these
 * values stay set after the call, and IsHit uses whatever width the last render left there. Lookup
 * installs a selection renderer without a pen, and GetBounds reports a fixed-width box around the
 * source port.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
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

namespace BELROBEX.EvveLia
{
    // ----------------------------------------------------------------------------------------------------
    public class MyBandwidthEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        // ....................................................................................................
        public MyBandwidthEdgeStyle()
        {
            PathThickness = 1;
            // An alpha of 75 out of 255 makes the default stroke a faint white.
            ItsBrush = new SolidColorBrush(Color.FromArgb(75, 255, 255, 255));
        }

        // ....................................................................................................
        /// <summary>
        /// Gets/sets the thickness of the edge.
        /// </summary>
        [DefaultValue(3d)]
        public double PathThickness { get; set; }

        /// <summary>
        /// Render overwrites this for every edge with a known tag type, so a value set here lasts
        /// only until such an edge is drawn.
        /// </summary>
        public Brush ItsBrush { get; set; }

        // ....................................................................................................
        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            var container = new CanvasContainer();
            // The cache holds the path and the tag's height, so a change of either redraws the
            // edge.
            var cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);
            return container;
        }

        // ....................................................................................................
        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newCache = CreateRenderDataCache(renderContext, edge);
            // An unchanged path and height reuse the old visual as is.
            if (newCache.Equals(oldCache))
            {
                return oldVisual;
            }

            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, newCache);
            return oldVisual;
        }

        // ....................................................................................................
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var path = GetPath(edge);
            // EdgeHeight is null when the tag is missing or is not a BanwidthLinkTag, and two
            // nulls still count as equal in the cache.
            return new RenderDataCache(path, (edge.Tag as BanwidthLinkTag)?.EdgeHeight);
        }

        // ....................................................................................................
        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // Stored first so the next UpdateVisual can compare against this path and height.
            container.SetRenderDataCache(cache);
            // The tag is read directly here, and its EdgeType chooses the brush and width below.
            var tag = edge.Tag as BanwidthLinkTag;
            if(tag != null)
            {
                // Any EdgeType not listed below leaves the previous ItsBrush and PathThickness in
                // place.
                switch (tag.EdgeType)
                {
                    case BanwidthLinkTag.EnumEdgeType.eDisabled:
                        {
                            // Disabled edges draw as a plain 1-unit white line, whatever their
                            // height.
                            ItsBrush = Brushes.White;
                            PathThickness = 1;
                        }
                        break;

                    case BanwidthLinkTag.EnumEdgeType.eLink:
                        {
                            ItsBrush = MyBrushes.LinkLayerBrush();
                            // Links are at least 100 wide; for example, EdgeHeight 40 gives 100
                            // and EdgeHeight 250 gives 250.
                            PathThickness = Math.Max(100,tag.EdgeHeight);

                        }
                        break;

                    case BanwidthLinkTag.EnumEdgeType.eConnection:
                        {
                            ItsBrush = MyBrushes.ConnectionLayerBrush();
                            // Connections use EdgeHeight as it stands with no lower bound, so a
                            // height of 0 gives a zero-width stroke.
                            PathThickness = tag.EdgeHeight;
                        }
                        break;

                    case BanwidthLinkTag.EnumEdgeType.eService:
                        {
                            ItsBrush = MyBrushes.ServiceLayerBrush();
                            PathThickness = tag.EdgeHeight;
                            // Service width is EdgeHeight raised to at least 10; for example, 4
                            // gives 10.
                            PathThickness = Math.Max(10, tag.EdgeHeight);
                        }
                        break;

                    case BanwidthLinkTag.EnumEdgeType.eDcn:
                        {
                            ItsBrush = MyBrushes.DisabledNodeBrush();
                            // Dcn edges take the disabled-node brush and, like services, a width
                            // of at least 10.
                            PathThickness = Math.Max(10, tag.EdgeHeight);
                        }
                        break;
                }
            }

            
            var segment = new PolyLineSegment();
            var figure = new PathFigure
            {
                Segments = { segment }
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

            var generalPath = cache.GeneralPath;
            if (generalPath != null)
            {
                var pathCursor = generalPath.CreateCursor();
                // The first cursor step is the source port location, and each later step adds one
                // bend or the target port.
                if (pathCursor.MoveNext())
                {
                    // start the path
                    figure.StartPoint = pathCursor.CurrentEndPoint;
                }
                // add the successive points to the path-geometry of the canvas object
                while (pathCursor.MoveNext())
                {
                    segment.Points.Add(pathCursor.CurrentEndPoint);
                }
            }

            path.Stroke = ItsBrush;
            path.StrokeThickness =PathThickness;
            // Flat caps end the wide band exactly at the ports instead of extending past them.
            path.StrokeEndLineCap = PenLineCap.Flat;
            path.StrokeStartLineCap = PenLineCap.Flat;
            container.Add(path);
        }

        // ....................................................................................................
        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            // Straight segments run source port, bends in order, target port; this path is used
            // for drawing, caching and hit tests alike.
            var path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);
            foreach (var bend in edge.Bends)
            {
                path.LineTo(bend.Location);
            }
            path.LineTo(edge.TargetPort.Location);
            return path;
        }

        // ....................................................................................................
        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            // PathThickness here is the value left by the most recent Render, not necessarily the
            // width this edge was drawn with.
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
        }

        // ....................................................................................................
        protected override RectD GetBounds(IEdge edge, ICanvasContext canvasContext)
        {
            var edgeTag = edge.Tag as BanwidthLinkTag;
            // The half-height is EdgeHeight / 2 raised to at least 100, or 100 without a tag; for
            // example, EdgeHeight 300 gives 150 and a box 300 high.
            var thickness = edgeTag != null
                ? Math.Max(100, edgeTag.EdgeHeight / 2.0)
                : 100;
            var startY = edge.SourcePort.Location.Y - thickness;
            // The box starts at the source port, extends 1400 units to the right and is centered
            // vertically on the source port; the target port location is not used.
            var rect = new Rect(new Point(edge.SourcePort.Location.X,startY), new SizeD(10*140, thickness * 2)); 
            return RectD.FromRect(rect);
        }

        // ....................................................................................................

        protected override object Lookup(IEdge edge, Type type)
        {
            // Edges of this style get a selection renderer that supplies no pen; every other
            // lookup goes to the base style.
            if (type == typeof(ISelectionInstaller))
            {
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }

        //-----------------------------------------------------------------------------------------------------------

        private sealed class MySelectionInstaller : EdgeSelectionRenderer
        {
            protected override Pen GetPen(IInstallerContext context, IEdge edge)
            {
                // Returning null replaces the pen the base renderer would use for the selection
                // outline.
                return null;
            }
        }

        // ....................................................................................................
        private struct RenderDataCache
        {
            /// <summary>
            /// The cache holds the path and height but not EdgeType, so changing only the type,
            /// with the same path and height, keeps the old visual.
            /// </summary>
            public GeneralPath GeneralPath { get; private set; }
            public double? EdgeHeight { get; private set; }

            public RenderDataCache(GeneralPath generalPath, double? edgeHeight)
                : this()
            {
                GeneralPath = generalPath;
                EdgeHeight = edgeHeight;
            }

            public bool Equals(RenderDataCache other)
            {
                // The path must match through GeneralPath.Equals and the nullable height must
                // match, with two null heights counting as equal.
                return other.GeneralPath.Equals(GeneralPath) && other.EdgeHeight == EdgeHeight;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }
                // Only a boxed RenderDataCache can compare equal; any other type returns false.
                if (obj.GetType() != typeof (RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache) obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
