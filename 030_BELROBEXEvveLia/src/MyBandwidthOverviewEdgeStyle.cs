/*
 * Draws an overview edge whose look depends on its BanwidthOverviewLinkTag. With no tag, or with
 * status eDisabled, only a base line is drawn. Otherwise Render draws a 6-unit highlight in a
 * status-specific brush, optional paths from GenericEdgeStyles, the base line when the label is
 * visible, and arrows at each end. GetPath builds the straight-segment path and crops its ends for
 * arrows unless the tag suppresses them, and that cropped path feeds the cache, drawing and hit
 * tests. CreateVisual and UpdateVisual both go through Render, and a redraw happens only when the
 * cached path, brush, status or re-render flag differs. Render also writes ItsBrush on the style
 * itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;


using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Model;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.Support.Annotations;

namespace BELROBEX.EvveLia
{
    public class MyBandwidthOverviewEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        #region Private Fields

        /// <summary>
        /// Both arrows are crosses with CropLength 5 and the same connection-layer pen; they differ
        /// only in fill, black for enabled and dark gray for disabled.
        /// </summary>
        private IArrow enabledArrow;
        private IArrow disabledArrow;

        #endregion

        #region Constructors

        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// Creates a new instance of the <see cref="MyBandwidthOverviewEdgeStyle"/>.
        /// </summary>
        public MyBandwidthOverviewEdgeStyle()
        {
            // No arrows and a 2-unit white line by default; these arrow properties are not read by
            // the rendering shown, which uses enabledArrow and disabledArrow.
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
            PathThickness = 2;
            ItsBrush = Brushes.White;
            // Drawn at ends whose status is eConnectionInfo, esubRingbrush or eOverrideBrush.
            enabledArrow = new Arrow
            {
                Scale = 1.0,
                Type = ArrowType.Cross,
                Pen = new Pen(MyBrushes.ConnectionLayerBrush(), 1),
                Brush = Brushes.Black,
                CropLength = 5
            };

            // Drawn for every other highlighted status, and always used by GetPath for cropping.
            disabledArrow = new Arrow
            {
                Scale = 1.0,
                Type = ArrowType.Cross,
                Pen = new Pen(MyBrushes.ConnectionLayerBrush(), 1),
                Brush = Brushes.DarkGray,
                CropLength = 5
            };
        }

        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// Creates a new instance of the <see cref="MyBandwidthOverviewEdgeStyle"/> with the specified thickness
        /// and arrows.
        /// </summary>
        /// <param name="pathThickness">The thickness of the edge.</param>
        /// <param name="sourceArrow">The arrow drawn at the source.</param>
        /// <param name="targetArrow">The arrow drawn at the target.</param>
        public MyBandwidthOverviewEdgeStyle(double pathThickness, IArrow sourceArrow, IArrow targetArrow)
            : this()
        {
            // The default constructor creates enabledArrow and disabledArrow; the values below
            // replace its thickness and arrows.
            SourceArrow = sourceArrow;
            TargetArrow = targetArrow;
            PathThickness = pathThickness;
            ItsBrush = Brushes.White;
        }

        #endregion

        #region Public Properties

        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// Gets/sets the thickness of the edge.
        /// </summary>
        [DefaultValue(3d)]
        public double PathThickness { get; set; }

        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// Gets/sets the arrow drawn at the source.
        /// </summary>
        public IArrow SourceArrow { get; set; }

        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// Gets/sets the arrow drawn at the target.
        /// </summary>
        public IArrow TargetArrow { get; set; }

        /// <summary>
        /// Render resets this for every edge: light gray without a tag, otherwise the tag's
        /// EdgeBrush, or white when that is null.
        /// </summary>
        public Brush ItsBrush { get; set; }
        #endregion

        #region CanvasContainer creation

        //----------------------------------------------------------------------------------------------------    
        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {
            var container = new CanvasContainer();
            var cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);
            return container;
        }

        //----------------------------------------------------------------------------------------------------    
        protected override CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // Reads the cache that Render stored on this container at its last draw.
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newCache = CreateRenderDataCache(renderContext, edge);
            // A matching cache keeps the old children; any difference in path, brush, status or
            // re-render flag falls through to a full redraw.
            if (newCache.Equals(oldCache))
            {
                return oldVisual;
            }

            // Cleared first so Render's additions replace the old paths instead of piling on top
            // of them.
            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, newCache);
            return oldVisual;
        }
        #endregion

        #region Rendering

        //----------------------------------------------------------------------------------------------------    
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var linkTag = edge.Tag as BanwidthOverviewLinkTag;
            // A tag with a null EdgeBrush is cached like no tag at all: white, eDisabled and no
            // re-render request, even though Render still reads that tag directly and may
            // highlight it.
            if (linkTag != null && linkTag.EdgeBrush != null)
            {
                // The cache records the tag's brush, status and ReRenderElement flag next to the
                // cropped path.
                return new RenderDataCache(GetPath(edge), linkTag.EdgeBrush, linkTag.EdgeStatus, linkTag.ReRenderElement);
            }
            return new RenderDataCache(GetPath(edge), Brushes.White, NetworkLinkTag.EnumEdgeStatus.eDisabled, false);
        }

        //----------------------------------------------------------------------------------------------------    
        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // remember cache in visual
            cache.EdgeRerender = false;
            // The stored copy always has EdgeRerender false, so while a tag reports
            // ReRenderElement true each new cache differs from it and every UpdateVisual redraws.
            container.SetRenderDataCache(cache);
            // These starting values cover the no-tag case: a light-gray highlight, the disabled
            // arrow and no highlight at all.
            Brush highlightedBrush = Brushes.LightGray;
            var arrow = disabledArrow;
            var highlightNeeded = false;

            var linkTag = edge.Tag as BanwidthOverviewLinkTag;
            ItsBrush = Brushes.LightGray;
            if (linkTag != null)
            {
                // A tag without EdgeBrush falls back to white for the base line.
                ItsBrush = linkTag.EdgeBrush??Brushes.White;
                highlightNeeded = true;
                // Only eConnectionInfo, esubRingbrush and eOverrideBrush switch to enabledArrow.
                // eRedConnectionInfo and eXConnectionInfo change only the brush, and an unlisted
                // status keeps the light-gray highlight and disabledArrow.
                switch (linkTag.EdgeStatus)
                {
                    case NetworkLinkTag.EnumEdgeStatus.eConnectionInfo:
                        highlightedBrush = MyBrushes.ConnectionLayerBrush();
                        arrow = enabledArrow;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eRedConnectionInfo:
                        highlightedBrush = MyBrushes.ConnectionTransparentLayerBrush();
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eXConnectionInfo:
                        highlightedBrush = MyBrushes.ConnectionMixedLayerBrush();
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.esubRingbrush:
                        highlightedBrush = MyBrushes.SubRingBrush();
                        arrow = enabledArrow;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eOverrideBrush:
                        // The tag's EdgeOverrideBrush is used as given; the follow-me overlays
                        // below use the same brush.
                        highlightedBrush = linkTag.EdgeOverrideBrush;
                        arrow = enabledArrow;
                        break;
                    case NetworkLinkTag.EnumEdgeStatus.eDisabled:
                        {
                            // eDisabled turns the highlight off, so only the base line is drawn,
                            // without arrows.
                            highlightNeeded = false;
                            break;
                        }
                }
            }

            var gPath = cache.GeneralPath;
            PathFigure figure2;
            // Builds the base path from the already cropped path and returns its figure in
            // figure2, which the highlight path below reuses.
            Path baseEdgePath = GenericEdgeStyles.GetPathWithLsr(edge, gPath,out figure2);

            // create canvas-object 
            baseEdgePath.Stroke = ItsBrush;
            // The base line width comes from PathThickness, 2 by default, and sits under or over
            // the 6-unit highlight depending on LabelVisible.
            baseEdgePath.StrokeThickness = PathThickness;
            baseEdgePath.StrokeLineJoin = PenLineJoin.Round;
            baseEdgePath.StrokeStartLineCap = PenLineCap.Triangle;
            baseEdgePath.StrokeEndLineCap = PenLineCap.Triangle;

            // Without a highlight, the base line is the only child and no arrows are added.
            if (!highlightNeeded)
            {
                container.Add(baseEdgePath);
                return;
            }

            if (linkTag != null)
            {
                // Built on figure2, the same geometry as baseEdgePath, so the highlight and base
                // line run along the same route.
                var path = new Path
                {
                    Stretch = Stretch.None,
                    MinWidth = 1,
                    MinHeight = 1,
                    Data = new PathGeometry
                    {
                        Figures = { figure2 }
                    }
                };
                path.Stroke = highlightedBrush;
                path.StrokeThickness = 6;
                path.StrokeLineJoin = PenLineJoin.Round;
                path.StrokeStartLineCap = PenLineCap.Round;
                path.StrokeEndLineCap = PenLineCap.Round;

                // Children are drawn in the order they are added: the GetLsrPath paths first, with
                // the highlight over them.
                foreach (var o in GenericEdgeStyles.GetLsrPath(linkTag, false))
                {
                    container.Add(o);
                }
                container.Add(path);
                // Follow-me overlays are added over the highlight: one path from
                // GetPathFollowMeWithLsr, then each GetLsrPath path with true, all restyled to
                // EdgeOverrideBrush at width 6.
                if (linkTag != null && linkTag.FollowElement)
                {
                    PathFigure figure;
                    GenericEdgeStyles.GetPathFollowMeWithLsr(edge, gPath, out figure);
                    var pathWithLsr = GenericEdgeStyles.GetEdgeFollowMePath(figure);
                    pathWithLsr.Stroke = linkTag.EdgeOverrideBrush;
                    pathWithLsr.StrokeThickness = 6;
                    container.Add(pathWithLsr);

                    foreach (var o in GenericEdgeStyles.GetLsrPath(linkTag, true))
                    {
                        o.Stroke = linkTag.EdgeOverrideBrush;
                        o.StrokeThickness = 6;
                        container.Add(o);
                    }
                }

                // The base line is added over the highlight only when LabelVisible is set;
                // otherwise only the highlight shows the edge route.
                if (linkTag.LabelVisible)
                {
                    container.Add(baseEdgePath);
                }
            
                // Arrows are added last, on top; each end gets the status-chosen arrow unless the
                // tag's NoSourceArrow or NoTargetArrow asks for none.
                AddArrows(context, container, edge, gPath, linkTag.NoSourceArrow()?DefaultArrow.None:arrow, linkTag.NoTargetArrow() ? DefaultArrow.None : arrow);
            }

        }
        #endregion

        #region PathRelated Methods

        //----------------------------------------------------------------------------------------------------    
        [NotNull]
        protected override GeneralPath GetPath(IEdge edge)
        {
            var path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);
            foreach (var point in edge.Bends)
            {
                path.LineTo(point.Location);
            }
            path.LineTo(edge.TargetPort.Location);

            var linkTag = edge.Tag as BanwidthOverviewLinkTag;
            if (linkTag != null)
            {
                // Cropping always uses disabledArrow, and because both arrows share CropLength 5
                // the cropped geometry matches whichever arrow AddArrows draws. An end whose arrow
                // the tag suppresses is passed DefaultArrow.None instead.
                CropPath(edge, 
                    linkTag.NoSourceArrow() ? DefaultArrow.None : disabledArrow,
                    linkTag.NoTargetArrow() ? DefaultArrow.None : disabledArrow,
                    ref path);
            }
            return path;
        }

        //----------------------------------------------------------------------------------------------------    
        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            // Hit testing uses the cropped path and PathThickness, not the 6-unit highlight width;
            // for example, radius 2 and thickness 2 give a tolerance of 3.
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
        }

        //----------------------------------------------------------------------------------------------------    
        protected override object Lookup(IEdge edge, Type type)
        {
            // another way to get a selection painter

            if (type == typeof (ISelectionInstaller))
            {
                // Any request for a selection installer gets one whose GetPen returns null; every
                // other lookup goes to the base style.
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }
        #endregion

        //-----------------------------------------------------------------------------------------------------------

        private sealed class MySelectionInstaller : EdgeSelectionRenderer
        {
            /// <summary>
            /// Does not display a selection class
            /// </summary>
            /// <returns>null</returns>
            protected override Pen GetPen(IInstallerContext context, IEdge edge)
            {
                return null;
            }
        }

        #region Implementation of private classes


        //----------------------------------------------------------------------------------------------------    
        /// <summary>
        /// A data structure that contains the parameters that influence the rendering.
        /// </summary>
        private struct RenderDataCache
        {
            /// <summary>
            /// The brush is compared with Equals, which for WPF brushes is reference equality, so a
            /// new brush instance with the same color still forces a redraw.
            /// </summary>
            public Brush ItsBrush { get; private set; }
            public NetworkLinkTag.EnumEdgeStatus HighlightEdgeStatus { get; private set; }
            public GeneralPath GeneralPath { get; private set; }
            /// <summary>
            /// The only settable member, so that Render can clear the flag before storing the
            /// cache.
            /// </summary>
            public bool EdgeRerender { get; set; }

            public RenderDataCache(GeneralPath generalPath, Brush brush, NetworkLinkTag.EnumEdgeStatus edgeStatus, bool rerender)
                : this()
            {
                GeneralPath = generalPath;
                ItsBrush = brush;
                HighlightEdgeStatus = edgeStatus;
                EdgeRerender = rerender;
            }

            public bool Equals(RenderDataCache other)
            {
                // Differing re-render flags make two caches unequal at once; otherwise status,
                // brush and path, via GeneralPath.Equals, must all match.
                if (other.EdgeRerender.Equals(EdgeRerender))
                {
                    return other.HighlightEdgeStatus.Equals(HighlightEdgeStatus) 
                        && other.ItsBrush.Equals(ItsBrush) 
                        && other.GeneralPath.Equals(GeneralPath);
                }
                else
                {
                    return false;
                }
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
        #endregion
    }
}
