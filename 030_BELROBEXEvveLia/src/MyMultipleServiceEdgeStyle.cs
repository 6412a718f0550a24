using System;
using System.Windows.Media;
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
using Point = System.Windows.Point;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// An edge style implementation based on a polyline.
    /// <para>
    /// This style will be displayed as a polyline that connects all bends of the edge with
    /// each other and with its source and target port.
    /// </para>
    /// </summary>
    public class MyMultipleServiceEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        /// <summary>
        /// The same arrow is used at both ends, for drawing and for cropping, so the path is
        /// shortened by its CropLength of 5 at each end.
        /// </summary>
        private IArrow connectionArrow;


        /// <summary>
        /// Gets or sets the current path thickness.
        /// </summary>
        [System.ComponentModel.DefaultValue(3.0)]
        public double PathThickness { get; set; }

        /// <summary>
        /// Gets or sets the current brush of an edge.
        /// </summary>
        public Brush ItsBrush { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MyMultipleServiceEdgeStyle"/> class.
        /// </summary>
        public MyMultipleServiceEdgeStyle()
        {
           // The arrow is outlined in the connection layer brush and filled black.
           connectionArrow = new Arrow { Scale = 1, Type = ArrowType.Standard, Pen = new Pen(MyBrushes.ConnectionLayerBrush(), 1), Brush = Brushes.Black, CropLength = 5 };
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
            ProtocolEdgeTag tag = ((ITagOwner)edge).Tag as ProtocolEdgeTag;
            // Without a ProtocolEdgeTag both flags count as false.
            var edgefollow = tag != null ? tag.FollowElement : false;
            var edgererender = tag != null ? tag.ReRenderElement : false;
            //get the geometry as a parameter to path transformation
            var vis = GetPath(edge);

            return new RenderDataCache(vis, edgefollow, edgererender);
        }

        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // The flag is stored as false, so setting ReRenderElement on the tag makes the next
            // compare differ once and forces exactly one redraw.
            cache.EdgeRerender = false;
            container.SetRenderDataCache(cache);

            ItsBrush = Brushes.White;
            ProtocolEdgeTag tag = ((ITagOwner)edge).Tag as ProtocolEdgeTag;

            ItsBrush = MyBrushes.ConnectionLayerBrush();
            // Fixed at 6 on every render, so hit testing and drawing use the same width once an
            // edge has been drawn.
            PathThickness = 6;

            //create a polyline from the path
            GeneralPath generalPath = cache.GeneralPath;
            PathFigure figure;
            var path = GenericEdgeStyles.GetPathWithoutLsr(generalPath, out figure);
            path.Stroke = ItsBrush;
            path.StrokeThickness = PathThickness;
            path.StrokeLineJoin = PenLineJoin.Round;
            path.StrokeEndLineCap = PenLineCap.Round; //DSNP links connect on 180 deg, requires round cap
            path.StrokeStartLineCap = PenLineCap.Round;

            //add the visual to the container
            container.Add(path);

            // The follow-me outline is added after the line so it is drawn over it.
            if ((tag != null) && tag.FollowElement)
            {
                PathFigure figureleft;
                GenericEdgeStyles.GetPathFollowMeWithLsr(edge, generalPath, out figureleft);
                var limitpath = GenericEdgeStyles.GetEdgeFollowMePath(figureleft);

                container.Add(limitpath);
            }

            // do we have to paint any arrows?
            AddArrows(context, container, edge, generalPath,
                connectionArrow, connectionArrow);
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
            CropPath(edge, connectionArrow, connectionArrow, ref path);

            return path;
        }


        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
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
            public bool EdgeFollow { get; private set; }
            /// <summary>
            /// Has a setter so Render can clear it before storing the cache.
            /// </summary>
            public bool EdgeRerender { get; set; }
            
            public RenderDataCache(GeneralPath generalPath, bool edgeFollow, bool rerender)
                : this()
            {
                GeneralPath = generalPath;
                EdgeFollow = edgeFollow;
                EdgeRerender = rerender;
            }

            public bool Equals(RenderDataCache other)
            {
                // Follow flag, then rerender flag, then path; any difference forces a redraw.
                if (other.EdgeFollow.Equals(EdgeFollow))
                {
                    if (other.EdgeRerender.Equals(EdgeRerender))
                        return other.GeneralPath.Equals(GeneralPath);
                }
                return false;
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
