using System;
using System.ComponentModel;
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
    public class MyProtocolEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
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
        /// Initializes a new instance of the <see cref="MyProtocolEdgeStyle"/> class.
        /// </summary>
        public MyProtocolEdgeStyle()
        {
            // Arrows are set only here and are stored in the cache, so changing them later
            // triggers a redraw.
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
            // The main line is always drawn in the service layer brush unless ItsBrush is set from
            // outside.
            ItsBrush = MyBrushes.ServiceLayerBrush();
            PathThickness = 1;
        }


        /// <summary>
        /// We override this method to create a visual that gets rendered.
        /// </summary>
        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            //get the geometry for the path from the style (or user) and create a path.
            var container = new CanvasContainer();
            var rc = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, rc);
            return container;
        }


        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            var oldRenderDataCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newRenderDataCache = CreateRenderDataCache(renderContext, edge);
            //test whether anything changed that we rendered last time
            if (newRenderDataCache.Equals(oldRenderDataCache))
            {
                return oldVisual;
            }
            //if we look like something different we clear the children.
            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, newRenderDataCache);
            //and return our CanvasUIElement
            return oldVisual;
        }


        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var tag = ((ITagOwner)edge).Tag;
            //get the geometry as a parameter to path transformation
            var vis = GetPath(edge);

            // The cache holds no tag state, so a change to BusEnd alone does not redraw the edge.
            return new RenderDataCache(vis, SourceArrow, TargetArrow);
        }


        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);

            // An edge without a ProtocolEdgeTag gets an empty container apart from the cache
            // stored above.
            ProtocolEdgeTag tag = ((ITagOwner)edge).Tag as ProtocolEdgeTag;
            if (tag == null)
                return;

            //create a polyline from the path
            var part = new PolyLineSegment();
            var figure = new PathFigure
            {
                Segments = { part }
            };

            var partIns = new PolyLineSegment();
            var figureIns = new PathFigure
            {
                Segments = { partIns }
            };

            var partEnd = new PolyLineSegment();
            var figureEnd = new PathFigure
            {
                Segments = { partEnd }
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

            //check if target is left of source
            //add all points of the path as points to the polyline
            var leftsource = false;
            var generalPath = cache.GeneralPath;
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
                    // leftsource becomes true when any later point lies left of the start, for
                    // example start at X 100 and a bend at X 80.
                    if (cursor.CurrentEndPoint.X < figure.StartPoint.X)
                        leftsource = true;
                }
            }

            //next down the associated instance segment
            generalPath = cache.GeneralPath;
            if (null != generalPath)
            {
                // The instance segment is placed relative to the second and third path points, so
                // it faces the side toward the target.
                if (leftsource)
                {
                    GeneralPath.PathCursor cursor = generalPath.CreateCursor();
                    if (cursor.MoveNext())
                        if (cursor.MoveNext())
                        {
                            // When the target lies to the left, the instance bar runs from 30
                            // right of the second point to 10 left of the third; for a second
                            // point at X 200 it starts at X 230.
                            figureIns.StartPoint = new Point(cursor.CurrentEndPoint.X + 30, cursor.CurrentEndPoint.Y);
                            // The 28.9 to 29 span makes a 0.1 long stroke, so with round caps the
                            // bus end shows as a dot 36 wide.
                            figureEnd.StartPoint = new Point(cursor.CurrentEndPoint.X + 28.9, cursor.CurrentEndPoint.Y);
                            partEnd.Points.Add(new Point(cursor.CurrentEndPoint.X + 29, cursor.CurrentEndPoint.Y));
                        }
                    // With only two path points this call fails, leaving the instance figure with
                    // a start point and no segment.
                    if(cursor.MoveNext())
                        partIns.Points.Add(new Point(cursor.CurrentEndPoint.X - 10, cursor.CurrentEndPoint.Y));
                }
                else
                {
                    GeneralPath.PathCursor cursor = generalPath.CreateCursor();
                    if (cursor.MoveNext())
                        if (cursor.MoveNext())
                        {
                            // When the target lies to the right, the bar runs from 10 left of the
                            // second point to 30 right of the third.
                            figureIns.StartPoint = new Point(cursor.CurrentEndPoint.X - 10, cursor.CurrentEndPoint.Y);
                        }
                    if (cursor.MoveNext())
                    {
                        partIns.Points.Add(new Point(cursor.CurrentEndPoint.X + 30, cursor.CurrentEndPoint.Y));
                        // The bus end dot goes 29 right of the third point, at the far end of the
                        // instance bar.
                        figureEnd.StartPoint = new Point(cursor.CurrentEndPoint.X + 28.9, cursor.CurrentEndPoint.Y);
                        partEnd.Points.Add(new Point(cursor.CurrentEndPoint.X + 29, cursor.CurrentEndPoint.Y));
                    }
                }
            }

            // The main line is always 3 wide whatever PathThickness holds, but IsHit still uses
            // PathThickness, which stays 1 here.
            path.Stroke = ItsBrush;
            path.StrokeThickness = 3;
            path.StrokeLineJoin = PenLineJoin.Round;

            //add the visual to the container
            container.Add(path);

            {
                var pathIns = new Path
                {
                    Stretch = Stretch.None,
                    MinWidth = 1,
                    MinHeight = 1,
                    Data = new PathGeometry
                    {
                        Figures = { figureIns }
                    }
                };
                // The instance bar is drawn after the line, so at 40 wide it covers the line where
                // they overlap.
                pathIns.Stroke = MyBrushes.ServiceLayerBrush();
                pathIns.StrokeThickness = 40;
                pathIns.StrokeStartLineCap = PenLineCap.Round;
                pathIns.StrokeEndLineCap = PenLineCap.Round;
                //add the visual to the container
                container.Add(pathIns);
            }

            // The bus end is added last, so the 36 wide grey dot sits inside the 40 wide service
            // bar and leaves a 2 wide service rim.
            if (tag.BusEnd)
            {
                Path pathEnd = new Path
                {
                    Stretch = Stretch.None,
                    MinWidth = 1,
                    MinHeight = 1,
                    Data = new PathGeometry
                    {
                        Figures = { figureEnd }
                    }
                };
                pathEnd.Stroke = Brushes.DarkGray;
                pathEnd.StrokeThickness = 36;
                pathEnd.StrokeStartLineCap = PenLineCap.Round;
                pathEnd.StrokeEndLineCap = PenLineCap.Round;
                //add the visual to the container
                container.Add(pathEnd);
            }

            // do we have to paint any arrows?
            AddArrows(context, container, edge, generalPath,
                cache.SourceArrow, cache.TargetArrow);
        }

        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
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
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness*0.5);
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
            /// Gets the current arrow at the source of an edge. It is stored with the visual to
            /// defer re-creation.
            /// </summary>
            public IArrow SourceArrow { get; private set; }

            /// <summary>
            /// Gets the current arrow at the target of an edge. It is stored with the visual to
            /// defer re-creation.
            /// </summary>
            public IArrow TargetArrow { get; private set; }

            /// <summary>
            /// Gets the general path of the line.
            /// </summary>
            public GeneralPath GeneralPath { get; private set; }
            
            public RenderDataCache(GeneralPath generalPath, IArrow sourceArrow, IArrow targetArrow)
                : this()
            {
                GeneralPath = generalPath;
                SourceArrow = sourceArrow;
                TargetArrow = targetArrow;
            }

            public bool Equals(RenderDataCache other)
            {
                // A null arrow in either cache makes this comparison throw; the constructor sets
                // both arrows to DefaultArrow.None.
                return other.SourceArrow.Equals(SourceArrow)
                    && other.TargetArrow.Equals(TargetArrow)
                    && other.GeneralPath.Equals(GeneralPath);
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                // this is not really needed
                return base.GetHashCode();
            }
        }
    }
}
