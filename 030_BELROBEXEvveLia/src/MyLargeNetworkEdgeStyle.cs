/*
 * Draws a network edge as one rounded WPF stroke whose colour, width and dash come from the edge's
 * LargeNetworkLinkTag, with an optional follow-me overlay drawn on top. CreateVisual and
 * UpdateVisual both build a RenderDataCache from the tag and the edge's polyline. Render stores
 * that cache on the container so that a later update can keep the old visual when nothing has
 * changed. Render writes the shared ItsBrush, PathThickness and arrow properties before drawing,
 * and GetPath and IsHit read those same properties, so cropping and hit testing use whatever the
 * latest Render call left there.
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
    public class MyLargeNetworkEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
    {
        private IArrow linkSourceArrow;
        private IArrow linkTargetArrow;
        private Brush linkBrush;


        /// <summary>
        /// The attribute only declares a default for designers and serialization; Render sets the
        /// real value on every draw, 3.0 for fallback edges and 1.5 for status edges.
        /// </summary>
        [System.ComponentModel.DefaultValue(3.0)]
        public double PathThickness { get; set; }
        public IArrow SourceArrow { get; set; }
        public IArrow TargetArrow { get; set; }
        public Brush ItsBrush { get; set; }


        /// <summary>
        /// Maps an element's EnumLedStatus to a brush; Render calls it through
        /// ConverterExtensions.Convert with no parameter and no culture.
        /// </summary>
        private readonly SolidColorLedConverter solidLedConverter = new SolidColorLedConverter();

        /// <summary>
        /// The brush and arrow passed here go only into the private link fields; the public arrows
        /// start as none, and Render overwrites every public styling property anyway.
        /// </summary>
        public MyLargeNetworkEdgeStyle(Brush itsBrush, IArrow initArrow)
        {
            linkSourceArrow = initArrow;
            linkTargetArrow = initArrow;
            linkBrush = itsBrush;
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
        }

        public MyLargeNetworkEdgeStyle()
        {
            linkSourceArrow = DefaultArrow.None;
            linkTargetArrow = DefaultArrow.None;
            linkBrush = Brushes.White;
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
        }

        protected override CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext)
        {

            var container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, container, cache);
            return container;
        }

        /// <summary>
        /// Returns the old container unchanged when the new cache equals the one Render stored;
        /// otherwise it clears the children and redraws into the same container, so the same object
        /// is always returned.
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
        /// An edge without a LargeNetworkLinkTag counts as eDisabled with every flag false. The
        /// path comes from GetPath, so it is already cropped by the current arrow properties.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var edgeTag = ((ITagOwner)edge).Tag as LargeNetworkLinkTag;
            var edgeStatus = edgeTag?.EdgeStatus ?? LargeNetworkLinkTag.EnumEdgeStatus.eDisabled;

            bool edgeFollow = edgeTag != null && edgeTag.FollowElement;
            bool rerender = edgeTag != null && edgeTag.ReRenderElement;
            bool isSelected = edgeTag != null && edgeTag.IsSelected;
            return new RenderDataCache(GetPath(edge), edgeStatus, edgeFollow, rerender, isSelected);
        }

        private void Render(IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
        {
            // The cache is a struct passed by value, so clearing EdgeRerender affects only the
            // copy stored on the container. While the tag's ReRenderElement stays true, each
            // UpdateVisual builds a cache holding true, which never equals the stored false, so
            // the edge is redrawn on every update.
            cache.EdgeRerender = false;
            container.SetRenderDataCache(cache);
            var dashed = false;

            // Other statuses are drawn in white with the default thickness and no arrows.
            ItsBrush = Brushes.White;
            PathThickness = 3.0;
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
            var edgeTag = ((ITagOwner)edge).Tag as LargeNetworkLinkTag;
            // Styling by status needs a tag with an element; otherwise the white fallback stays,
            // and IsSelected is not applied here even though it still takes part in the cache
            // comparison.
            if (edgeTag?.ItsElement != null)
            {
                switch (edgeTag.EdgeStatus)
                {
                    case LargeNetworkLinkTag.EnumEdgeStatus.eDisabled:
                        ItsBrush = MyBrushes.DisabledEdgeBrush();
                        PathThickness = 1.5;
                        SourceArrow = DefaultArrow.None;
                        TargetArrow = DefaultArrow.None;
                        break;
                    case LargeNetworkLinkTag.EnumEdgeStatus.eLinkStatus:
                        // A "ULM Link" element that is Unreachable or MinorAlarm is drawn black,
                        // and MinorAlarm is also dashed; any other type or status takes the
                        // converter's LED colour.
                        if (edgeTag.ItsElement.ElementType.Equals("ULM Link", StringComparison.OrdinalIgnoreCase))
                        {
                            if (edgeTag.ItsElement.ElementStatus == EnumLedStatus.Unreachable)
                            {
                                ItsBrush = new SolidColorBrush(Colors.Black);
                            }
                            else if (edgeTag.ItsElement.ElementStatus == EnumLedStatus.MinorAlarm)
                            {
                                ItsBrush = new SolidColorBrush(Colors.Black);
                                dashed = true;
                            }
                            else
                                ItsBrush = ConverterExtensions.Convert<Brush>(solidLedConverter, edgeTag.ItsElement.ElementStatus, null, null);
                        }
                        else
                            ItsBrush = ConverterExtensions.Convert<Brush>(solidLedConverter, edgeTag.ItsElement.ElementStatus, null, null);
                            
                        PathThickness = 1.5;
                        SourceArrow = DefaultArrow.None;
                        TargetArrow = DefaultArrow.None;
                        break;

                }

                // Selection multiplies the width chosen above by four, so 1.5 becomes 6.
                if (edgeTag.IsSelected)
                {
                    PathThickness = PathThickness * 4;
                }
            }
            var path = cache.GeneralPath;
            PathFigure pf;
            var pPath = GenericEdgeStyles.GetPathWithoutLsr(path, out pf);
            pPath.Stroke = ItsBrush;
            pPath.StrokeThickness = PathThickness;
            // WPF dash lengths are multiples of the stroke width, so at width 1.5 the pattern
            // draws 4.5 units on and 1.5 off.
            if (dashed)
                pPath.StrokeDashArray = new DoubleCollection { 3, 1 };
            pPath.StrokeLineJoin = PenLineJoin.Round;
            pPath.StrokeStartLineCap = PenLineCap.Round;
            pPath.StrokeEndLineCap = PenLineCap.Round;

            container.Add(pPath);

            // The follow-me overlay is a separate path 8 units wide, added after the main stroke
            // so it is painted on top; only the out figure from GetPathFollowMeWithLsr is used.
            if (edgeTag != null && edgeTag.FollowElement)
            {
                PathFigure followMepf;
                GenericEdgeStyles.GetPathFollowMeWithLsr(edge, path, out followMepf);
                Path followMePath = GenericEdgeStyles.GetEdgeFollowMePath(followMepf);
                followMePath.StrokeThickness = 8;
                container.Add(followMePath);
            }

            // The arrows come from the properties set above, and every branch sets them to none.
            AddArrows(context, container, edge, path, SourceArrow, TargetArrow);
        }

        /// <summary>
        /// Builds a straight polyline from the source port through each bend to the target port,
        /// then crops it with the current SourceArrow and TargetArrow, which both constructors and
        /// Render set to none.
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
            CropPath(edge, SourceArrow, TargetArrow, ref result);
            return result;
        }


        /// <summary>
        /// The tolerance is the canvas hit radius plus half the stroke width: a radius of 3 with a
        /// width of 6 accepts points within 6 units of the path. PathThickness is the value from
        /// the last Render call on this style instance, which need not be this edge's.
        /// </summary>
        protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
        {
            return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness*0.5);
        }

        /// <summary>
        /// Answers lookups for a selection installer with MySelectionInstaller, whose GetPen
        /// returns null instead of a pen; in this style a selected edge is marked by the wider
        /// stroke Render draws.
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
        /// Holds everything Render depends on; UpdateVisual redraws only when a new snapshot
        /// differs from the stored one in any field.
        /// </summary>
        private struct RenderDataCache
        {
            public GeneralPath GeneralPath { get; private set; }
            public LargeNetworkLinkTag.EnumEdgeStatus EdgeStatus { get; private set; }
            public bool EdgeFollow { get; private set; }
            public bool EdgeRerender { get; set; }
            public bool IsSelected { get; set; }

            public RenderDataCache(GeneralPath generalPath, LargeNetworkLinkTag.EnumEdgeStatus edgeStatus, bool edgeFollow, bool rerender, bool isSelected)
                : this()
            {
                GeneralPath = generalPath;
                EdgeStatus = edgeStatus;
                EdgeFollow = edgeFollow;
                EdgeRerender = rerender;
                IsSelected = isSelected;
            }

            /// <summary>
            /// Compares status, the three flags, and the path through GeneralPath.Equals; because
            /// IsSelected is included, toggling selection causes a redraw.
            /// </summary>
            public bool Equals(RenderDataCache other)
            {
                return other.EdgeStatus.Equals(EdgeStatus)
                    && other.EdgeFollow.Equals(EdgeFollow)
                    && other.EdgeRerender.Equals(EdgeRerender)
                    && other.IsSelected.Equals(IsSelected)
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
