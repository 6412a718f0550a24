/*
 * Draws an edge as a WPF Path polyline inside a CanvasContainer, running from the source port
 * through each bend to the target port, with optional arrows. GetPath builds the geometry and
 * crops it at the arrow ends. CreateRenderDataCache bundles thickness, selection state, path and
 * arrow into a RenderDataCache. Render turns that cache into a Path shape, picks a stroke and adds
 * arrows. UpdateVisual clears the container and renders again from a fresh cache. When
 * DefaultSelectBehaviour is off, selected edges get an animated gradient and unselected edges a
 * faint grey, and Lookup supplies a selection renderer with no pen. All stroke brushes are static,
 * so every instance shares them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using yWorks.Canvas.Drawing;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using yWorks.Support.Annotations;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using Canvas = yWorks.Canvas;

namespace BELROBEX.GuiYRD
{

    // Connection visualization
    public class Layer3EdgeStyle : SimpleAbstractEdgeStyle<Canvas.CanvasContainer>
    {

        // Render settings:
        // https://github.com/yWorks/yfilesdotnetexamples/blob/master/CustomEdge/CSharp/resources/GeneralPathCanvasObject.cs

        // Path property
        private static readonly LinearGradientBrush pathStroke;

        // Path color of unselected edges
        private static readonly SolidColorBrush transparantPathStroke;

        // Path default color
        private static readonly SolidColorBrush defaultPathStroke;

        // Animated path color of selected edges
        private static readonly LinearGradientBrush animatedPathStroke; 

        static Layer3EdgeStyle() {
            pathStroke = new LinearGradientBrush {
                GradientStops = {
                    new GradientStop {Color = Color.FromArgb(150, 150, 255, 255), Offset = 1},
                    new GradientStop {Color = Color.FromArgb(200, 0, 130, 180), Offset = 0.5},
                    new GradientStop {Color = Color.FromArgb(150, 200, 255, 255), Offset = 0}},
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1),
                SpreadMethod = GradientSpreadMethod.Repeat
            };
            pathStroke.Freeze();

            // With MappingMode Absolute and EndPoint (30,30), a point (x,y) lands at gradient
            // position (x+y)/60, repeating every 1. Animating the transform's X from 0 to 60
            // shifts the pattern by exactly one period. Because offsets 0 and 1 have the same
            // color, each 800 ms restart joins seamlessly and the stripes appear to flow along the
            // edge.
            animatedPathStroke = new LinearGradientBrush {
                GradientStops = {
                    new GradientStop {Color = Color.FromArgb(255, 255, 215, 0), Offset = 0},
                    new GradientStop {Color = Color.FromArgb(255, 255, 245, 30), Offset = 0.5},
                    new GradientStop {Color = Color.FromArgb(255, 255, 215, 0), Offset = 1}},
                StartPoint = new Point(0, 0),
                EndPoint = new Point(30, 30),
                SpreadMethod = GradientSpreadMethod.Repeat,
                Transform = new TranslateTransform(),
                MappingMode = BrushMappingMode.Absolute
            };
            DoubleAnimation animation = new DoubleAnimation {
                From = 0, To = 60, Duration = new Duration(TimeSpan.FromMilliseconds(800)),
                AutoReverse = false, RepeatBehavior = RepeatBehavior.Forever
            };
            animation.Freeze();
            // The animation itself is frozen, but the brush and its TranslateTransform stay
            // unfrozen because the transform's X property is being animated.
            animatedPathStroke.Transform.BeginAnimation(TranslateTransform.XProperty, animation);

            // Alpha 75 of 255 makes unselected edges about 29 percent opaque. The default stroke
            // below uses the same grey at full opacity.
            transparantPathStroke = new SolidColorBrush();
            transparantPathStroke.Color = Color.FromArgb(75, 200, 200, 200);

            defaultPathStroke = new SolidColorBrush();
            defaultPathStroke.Color = Color.FromArgb(255, 200, 200, 200);
        }

        private bool defaultSelectBehaviour;

        public bool DefaultSelectBehaviour
        {
            get { return defaultSelectBehaviour; }
            set { defaultSelectBehaviour = value; }
        }

        /// <summary>
        /// When false, Render skips AddArrows entirely. GetPath still crops the path ends for the
        /// Arrows value either way.
        /// </summary>
        private bool arrowsVisible;

        public bool ArrowsVisible
        {
            get { return arrowsVisible; }
            set { arrowsVisible = value; }
        }

        // Render properties
        private struct RenderDataCache
        {
            /// <summary>
            /// The snapshot is stored on the container by Render and read back with
            /// GetRenderDataCache.
            /// </summary>
            public RenderDataCache(double pathThickness, bool selected, GeneralPath generalPath, IArrow arrows) : this()
            {
                this.PathThickness = pathThickness;
                this.Selected = selected;
                this.GeneralPath = generalPath;
                this.Arrows = arrows;
            }

            public double PathThickness { get; private set; }
            public bool Selected { get; private set; }
            public GeneralPath GeneralPath { get; private set; }
            public IArrow Arrows { get; private set; }

            /// <summary>
            /// Arrows are compared with the static Equals, so two null arrows count as equal. The
            /// other three members are compared by value or by their own Equals.
            /// </summary>
            public bool Equals(RenderDataCache other) {
                return other.PathThickness == PathThickness && other.Selected == Selected && Equals(other.Arrows, Arrows) && other.GeneralPath.Equals(GeneralPath);
            }

            public override bool Equals(object obj) {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode() {
                return base.GetHashCode(); // simplified version
            }
        }

        /// <summary>
        /// PathThickness, Arrows and the path are read at call time. A fresh cache therefore
        /// reflects the current ports, bends and property values.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
        {
            var selection = context.Canvas != null ? context.Canvas.Get<IGraphSelection>() : null;
            bool isSelected = selection != null && selection.IsSelected(edge);
            return new RenderDataCache(PathThickness, isSelected, GetPath(edge), Arrows);
        }

        private void Render(IRenderContext context, IEdge edge, Canvas.CanvasContainer container, RenderDataCache cache) {
            ((Visual)container).SetRenderDataCache(cache);
            PolyLineSegment polyLine = new PolyLineSegment();
            PathFigure figure = new PathFigure { Segments = { polyLine } };
            
            var path = new System.Windows.Shapes.Path {
                Stretch = Stretch.None, MinWidth = 1, MinHeight = 1,
                Data = new PathGeometry { Figures = { figure } },
            };
            // The first path point becomes the figure's StartPoint, and each later point is
            // appended to the polyline. For example, source (0,0), bend (50,0) and target (50,40)
            // give StartPoint (0,0) and Points [(50,0),(50,40)]. An empty path leaves the figure
            // without points.
            var generalPath = cache.GeneralPath;
            if (generalPath != null) {
                GeneralPath.PathCursor pathCursor = generalPath.CreateCursor();
                if (pathCursor.MoveNext()) {
                    figure.StartPoint = pathCursor.CurrentEndPoint;
                    while (pathCursor.MoveNext()) polyLine.Points.Add(pathCursor.CurrentEndPoint);
                }
            }

            // Stroke choice: with default behaviour on, always the opaque grey. With it off, the
            // animated gradient for a selected edge and the faint grey otherwise.
            if (!this.defaultSelectBehaviour)
            {
                if (cache.Selected)
                {
                    path.Stroke = animatedPathStroke;
                }
                else
                {
                    path.Stroke = transparantPathStroke;
                }
            } else
            {
                path.Stroke = defaultPathStroke;
            }
            path.StrokeThickness = cache.PathThickness;
            // Round joins keep thick strokes from forming sharp spikes at bends.
            path.StrokeLineJoin = PenLineJoin.Round;
            container.Add(path);

            if (arrowsVisible)
            {
                // The same Arrows value is passed for both the source end and the target end,
                // matching the cropping done in GetPath.
                AddArrows(context, container, edge, generalPath, cache.Arrows, cache.Arrows);
            }
        }

        
        /// <summary>
        /// Defaults: the library's default arrow, thickness 3, standard selection behaviour, and
        /// arrows shown.
        /// </summary>
        public Layer3EdgeStyle() {
            Arrows = DefaultArrow.Default;
            PathThickness = 3;

            defaultSelectBehaviour = true;

            arrowsVisible = true;
        }

        /// <summary>
        /// DefaultValue is only metadata. The value 3 is actually assigned in the constructor.
        /// </summary>
        [System.ComponentModel.DefaultValue(3d)]
        public double PathThickness { get; set; }

        public IArrow Arrows { get; set; }

        protected override Canvas.CanvasContainer CreateVisual(IEdge edge, IRenderContext renderContext) {
            Canvas.CanvasContainer result = new Canvas.CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, edge);
            Render(renderContext, edge, result, cache);
            return result;
        }

        protected override Canvas.CanvasContainer UpdateVisual(IEdge edge, IRenderContext renderContext, Canvas.CanvasContainer oldVisual) {
            RenderDataCache cache1 = ((Visual)oldVisual).GetRenderDataCache<RenderDataCache>();
            RenderDataCache cache2 = CreateRenderDataCache(renderContext, edge);
            // Children are cleared first so the new Path and arrows replace the old ones instead
            // of stacking on them.
            oldVisual.Children.Clear();
            Render(renderContext, edge, oldVisual, cache2);
            return oldVisual;
        }

        [NotNull]
        protected override GeneralPath GetPath(IEdge edge) {
            GeneralPath path = new GeneralPath();
            path.MoveTo(edge.SourcePort.Location);
            foreach (IBend bend in edge.Bends) {
                path.LineTo(bend.Location);
            }
            path.LineTo(edge.TargetPort.Location);

            CropPath(edge, Arrows, Arrows, ref path);
            return path;
        }

        protected override bool IsHit(IEdge edge, PointD p, yWorks.Canvas.ICanvasContext canvasContext) {
            GeneralPath path = GetPath(edge);
            // The hit tolerance adds half the stroke to the canvas radius. For example, a hit
            // radius of 3 and thickness 3 accept points within 4.5 of the centerline.
            return path.PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
        }

        protected override object Lookup(IEdge edge, Type type) {
            // This replaces the selection installer only when DefaultSelectBehaviour is off.
            if (type == typeof(ISelectionInstaller) && !defaultSelectBehaviour) {
                return new MySelectionInstaller();
            }
            return base.Lookup(edge, type);
        }

        /// <summary>
        /// Supplies null as the selection pen, so the visible difference between selected and
        /// unselected edges comes from Render's stroke choice.
        /// </summary>
        private sealed class MySelectionInstaller : EdgeSelectionRenderer {
            protected override Pen GetPen(IInstallerContext context, IEdge edge) {
                return null;
            }
        }
    }
}
