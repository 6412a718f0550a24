/*
 * Draws an edge as a gray polyline from its source port, through its bends, to its target port,
 * and then overlays a short thick segment in the service-layer brush at the target end.
 * CreateVisual builds a new container and UpdateVisual reuses the existing one, and both go
 * through Render. Render stores a cache that holds only the edge path, so an update whose path
 * equals the cached one returns the old visual unchanged. GetPath supplies the geometry for
 * rendering, caching and hit tests. The arrow in Arrows is never drawn; Render uses it only to
 * crop a copy of the path, and that crop sets how long the overlay is.
 */
using System;
using System.Collections.Generic;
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
    public class L3GraphBetweenVrfAndServiceEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        /// <summary>
        /// Shared by every Render call on this style instance; Render uses it only to crop the path
        /// by the Arrows arrow.
        /// </summary>
        private readonly DefaultEdgeIntersectionCalculator calculator = new DefaultEdgeIntersectionCalculator();

        /// <summary>
        /// Initializes a new instance of the <see cref="L3GraphBetweenVrfAndServiceEdgeStyle"/> class.
        /// </summary>
        public L3GraphBetweenVrfAndServiceEdgeStyle()
        {
            // Defaults are a 3-unit gray line plus an arrow whose crop sets the length of the
            // overlay segment.
            PathThickness = 3;
            ItsBrush = Brushes.Gray;
            Arrows = new MyEmptyArrow(20);
        }

        /// <summary>
        /// Gets/sets the thickness of the edge.
        /// </summary>
        [DefaultValue(3d)]
        public double PathThickness { get; set; }

        /// <summary>
        /// Stroke for the main polyline only; the overlay segment always uses the service-layer
        /// brush, whatever this holds.
        /// </summary>
        public Brush ItsBrush { get; set; }

        /// <summary>
        /// Render passes this to CropEdgePath, so its crop decides where the thick overlay starts;
        /// it is never drawn itself.
        /// </summary>
        public IArrow Arrows { get; set; }

        //----------------------------------------------------------------------------------------------------    
        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            var container = new CanvasContainer();
            // Render fills the new container and also stores on it the cache that UpdateVisual
            // later compares against.
            var cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);
            return container;
        }

        //----------------------------------------------------------------------------------------------------    
        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // Reads the cache that Render stored on this container when it last drew it.
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newCache = CreateRenderDataCache(renderContext, edge);
            // An equal path means nothing visible changed, so the existing children are kept and
            // nothing is rebuilt.
            if (newCache.Equals(oldCache))
            {
                return oldVisual;
            }

            // Cleared before Render adds both paths again; without this, each redraw would stack
            // another line and overlay on the old ones.
            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, newCache);
            return oldVisual;
        }

        //----------------------------------------------------------------------------------------------------    
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            // Only the path goes into the cache, so changing ItsBrush, PathThickness or Arrows
            // alone does not redraw an edge whose geometry is unchanged.
            var path = GetPath(edge);
            return new RenderDataCache(path);
        }

        //----------------------------------------------------------------------------------------------------    
        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // Stored before anything is drawn, so the next UpdateVisual sees this path even when
            // Render returns early below.
            container.SetRenderDataCache(cache);

            var movePath = new PolyLineSegment();
            var moveFigure = new PathFigure();
            moveFigure.Segments.Add(movePath);
            var movePath1 = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1,
                MinHeight = 1,
                Data = new PathGeometry
                {
                    Figures = { moveFigure }
                }
            };

            var InGeneralPath = cache.GeneralPath;
            if (InGeneralPath != null)
            {
                var pathCursor = InGeneralPath.CreateCursor();
                // The first cursor step is the MoveTo at the source port and each later step is a
                // bend or the target port; for example, one bend gives a start point plus two
                // polyline points.
                if (pathCursor.MoveNext())
                {
                    // start the path
                    moveFigure.StartPoint = pathCursor.CurrentEndPoint;
                }
                // add the successive points to the path-geometry of the canvas object
                while (pathCursor.MoveNext())
                {
                    movePath.Points.Add(pathCursor.CurrentEndPoint);
                }
            }

            movePath1.Stroke = ItsBrush;
            movePath1.StrokeThickness = PathThickness;
            // Round joins smooth the corners of the line at each bend.
            movePath1.StrokeLineJoin = PenLineJoin.Round;
            container.Add(movePath1);
            //------------------------------------------------------

            var arrowPath = new PolyLineSegment();
            // Second figure: a single straight segment for the overlay near the target end.
            var arrowFigure = new PathFigure();
            arrowFigure.Segments.Add(arrowPath);
            var arrowPath1 = new Path
            {
                Stretch = Stretch.None,
                MinWidth = 1,
                MinHeight = 1,
                Data = new PathGeometry
                {
                    Figures = { arrowFigure }
                }
            };

            var m1_generalPath = cache.GeneralPath;

            // The path is cropped through a local variable passed by ref, and the points below are
            // read from that local.
            calculator.CropEdgePath(ref m1_generalPath, false, Arrows);

            // Collects every point of the cropped path, its first one included, though only the
            // last is used.
            var ls_point = new List<PointD> { };
            if (m1_generalPath != null)
            {
                var pathCursor = m1_generalPath.CreateCursor();
                while (pathCursor.MoveNext())
                {
                    ls_point.Add(pathCursor.CurrentEndPoint);
                }
            }

            // If either list is empty, the overlay is skipped; the main line has already been
            // added to the container.
            if (movePath.Points.Count == 0||ls_point.Count==0)
                return;


            // The overlay runs from the last point of the full path, which is the target port
            // location, to the last point of the cropped path, so its length follows the crop of
            // Arrows.
            arrowFigure.StartPoint = movePath.Points.Last();
            arrowPath.Points.Add(ls_point.Last());


            arrowPath1.Stroke = MyBrushes.ServiceLayerBrush();
            // At width 5 with round caps, the overlay is wider than the default 3-unit line and
            // covers its end.
            arrowPath1.StrokeThickness = 5;
            arrowPath1.StrokeStartLineCap = PenLineCap.Round;
            arrowPath1.StrokeEndLineCap = PenLineCap.Round;
            container.Add(arrowPath1);
        }

        //----------------------------------------------------------------------------------------------------    
        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            // Straight segments run source port, bends in order, target port; there is always one
            // MoveTo and at least one LineTo, so the path never has fewer than two points.
            var path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);
            foreach (var point in edge.Bends)
            {
                path.LineTo(point.Location);
            }
            path.LineTo(edge.TargetPort.Location);
            return path;
        }

        //----------------------------------------------------------------------------------------------------    
        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            // The tolerance is the canvas hit radius plus half the stroke; for example, radius 2
            // and thickness 3 give 3.5. Only the main line's width counts, not the 5-unit overlay.
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
        }

        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// A data structure that contains the parameters that influence the rendering.
        /// </summary>
        private struct RenderDataCache
        {
            /// <summary>
            /// The only value that decides whether UpdateVisual redraws the edge.
            /// </summary>
            public GeneralPath GeneralPath { get; private set; }

            public RenderDataCache(GeneralPath generalPath)
                : this()
            {
                GeneralPath = generalPath;
            }

            public bool Equals(RenderDataCache other)
            {
                // Equality rests entirely on GeneralPath.Equals between the two paths.
                return other.GeneralPath.Equals(GeneralPath);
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
