/*
 * Draws each graph edge as WPF shapes inside a yFiles CanvasContainer, choosing colour, stroke
 * width and arrows from the edge's NetworkLinkTag status. CreateVisual and UpdateVisual both build
 * a RenderDataCache from the tag and the cropped path; UpdateVisual keeps the old visual when the
 * cache is unchanged. Render writes the chosen brush, thickness and arrows into this style's own
 * properties, which are shared by every edge drawn with the instance and later read by GetPath and
 * IsHit. Mouse handlers attached in Render widen and restore the first child path of a container.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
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
using Point = System.Windows.Point;
using PointD = yWorks.Canvas.Geometry.Structs.PointD;
using Rectangle = System.Drawing.Rectangle;

namespace BELROBEX.EvveLia
{

  // Summary:
  //
  // A simple edge with path with anchor.
  public class MyLayerEdgeStyle : SimpleAbstractEdgeStyle<CanvasContainer>
  {
    [DefaultValue(3d)]
    public double PathThickness { get; set; }

    /// <summary>
    /// Arrows used for both ends of eLink and eSelectableLink edges, taken from the constructor's
    /// initArrow.
    /// </summary>
    private IArrow linkSourceArrow;
    private IArrow linkTargetArrow;
    private Brush linkBrush;
    /// <summary>
    /// Triangle arrows for the three connection statuses; they differ only in pen and fill colour.
    /// </summary>
    private IArrow connectionArrow;
    private IArrow connectionProtectedArrow;
    private IArrow connectionMixedArrow;
    /// <summary>
    /// One flag for the whole style instance, not per edge, so a second MouseEnter without a
    /// MouseLeave is ignored whichever edge raised it.
    /// </summary>
    private bool mouseEnter;

    /// <summary>
    /// Overwritten by Render for each tagged edge with a known status; GetPath's default branch
    /// crops with whatever values Render last left here.
    /// </summary>
    public IArrow SourceArrow { get; set; }
    public IArrow TargetArrow { get; set; }
    public Brush ItsBrush { get; set; }

    public MyLayerEdgeStyle(Brush itsBrush, IArrow initArrow)
    {
      linkSourceArrow = initArrow;
      linkTargetArrow = initArrow;
      linkBrush = itsBrush;
      connectionArrow = new Arrow
      {
        Scale = 1.0,
        Type = ArrowType.Triangle,
        Pen = new Pen(MyBrushes.ConnectionLayerBrush(), 1.0),
        Brush = Brushes.Black,
        CropLength = 5.0
      };
      connectionProtectedArrow = new Arrow
      {
        Scale = 1.0,
        Type = ArrowType.Triangle,
        Pen = new Pen(MyBrushes.ConnectionTransparentLayerBrush(), 1.0),
        Brush = Brushes.DarkGray,
        CropLength = 5.0
      };
      connectionMixedArrow = new Arrow
      {
        Scale = 1.0,
        Type = ArrowType.Triangle,
        Pen = new Pen(MyBrushes.ConnectionMixedLayerBrush(), 1.0),
        Brush = MyBrushes.ConnectionLayerBrush(),
        CropLength = 5.0
      };
      // Arrows start as none, so an edge cropped before any Render runs is not shortened.
      SourceArrow = DefaultArrow.None;
      TargetArrow = DefaultArrow.None;
    }

    /// <summary>
    /// Builds a white style with no link arrows.
    /// </summary>
    public MyLayerEdgeStyle() : this(Brushes.White, DefaultArrow.None)
    {
    }

    //
    // Creates a visual for the given edge by delegating to the Render method.
    // 
    // <param name="edge">Edge</param>
    // <param name="renderContext">Context</param>
    // <returns>Visual for edge</returns>
    //
    protected override CanvasContainer CreateVisual (IEdge edge, IRenderContext renderContext)
    {
      var container = new CanvasContainer();
      var cache = CreateRenderDataCache(renderContext, edge);
      Render(renderContext, edge, container, cache);
      return container;
    }

    //
    // Re-renders the given edge by delegating to the Render method.
    // 
    // <param name="edge">Edge</param>
    // <param name="renderContext">Context</param>
    // <param name="oldVisual">Old visual</param>
    // <returns>New visual</returns>
    //
    protected override CanvasContainer UpdateVisual (IEdge edge, IRenderContext renderContext, CanvasContainer oldVisual)
    {
      // The cache was stored on the container by the previous Render call.
      var cachedInfo = oldVisual.GetRenderDataCache<RenderDataCache>();
      var newInfo = CreateRenderDataCache(renderContext, edge);
      // The old visual is reused only when status, follow flag, rerender flag and path all compare
      // equal. Render always stores EdgeRerender as false, so a tag with ReRenderElement true
      // yields true here, the comparison fails and the edge is redrawn on every update while that
      // flag stays set.
      if (newInfo.Equals(cachedInfo))
      {
        return oldVisual;
      }

      //// do the rendering
      oldVisual.Children.Clear();
      // Render subscribes the handlers again for selectable edges; removing them first keeps one
      // subscription per container instead of adding another on each redraw.
      oldVisual.MouseEnter -= Container_MouseEnter;
      oldVisual.MouseLeave -= Container_MouseLeave;
      Render(renderContext, edge, oldVisual, newInfo);
      return oldVisual;
    }

    private RenderDataCache CreateRenderDataCache(IRenderContext context, IEdge edge)
    {
      var nlTag = edge.Tag as NetworkLinkTag;
      // An edge without a NetworkLinkTag is cached as eDisabled with both flags false, though
      // Render then draws it with a white brush because it has no tag.
      var edgeStatus = nlTag?.EdgeStatus ?? NetworkLinkTag.EnumEdgeStatus.eDisabled;
      var edgeFollowMe = nlTag != null && nlTag.FollowElement;
      var edgeRerender = nlTag != null && nlTag.ReRenderElement;
      // GetPath runs here, before Render, so the default-branch crop uses the arrows left by the
      // previous Render call.
      return new RenderDataCache(GetPath(edge), edgeStatus, edgeFollowMe,edgeRerender);
    }

    // Renders the visual for an edge.
    private void Render (IRenderContext context, IEdge edge, CanvasContainer container, RenderDataCache cache)
    {
      // The cache is a struct copy; clearing the flag affects only the stored copy, which makes
      // the next UpdateVisual comparison fail while the tag still asks for a rerender.
      cache.EdgeRerender = false;
      container.SetRenderDataCache(cache);

      // Only the brush is reset per edge; for an untagged edge or an unlisted status, thickness
      // and arrows keep the values set for the previously rendered edge.
      ItsBrush = Brushes.White;
      var edgeTag = edge.Tag as NetworkLinkTag;
      var normalThickness = false;
      if(edgeTag!=null)
      {
        switch (edgeTag.EdgeStatus)
        {
          case NetworkLinkTag.EnumEdgeStatus.eDisabled:
            ItsBrush = MyBrushes.DisabledEdgeBrush();
            PathThickness = 1.0;
            SourceArrow = DefaultArrow.None;
            TargetArrow = DefaultArrow.None;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eSelectableLink:
            ItsBrush = Brushes.LightGray;
            PathThickness = 3.0;
            SourceArrow = linkSourceArrow;
            TargetArrow = linkTargetArrow;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eLink:
            ItsBrush = linkBrush;
            PathThickness = 3.0;
            SourceArrow = linkSourceArrow;
            TargetArrow = linkTargetArrow;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eService:
            ItsBrush = MyBrushes.ServiceLayerBrush();
            PathThickness = 1.0;
            SourceArrow = DefaultArrow.Short;
            TargetArrow = DefaultArrow.Short;
            // normalThickness picks GetPathWithLsr below instead of GetPathWithoutLsr; it is set
            // for service and all connection-style statuses.
            normalThickness = true;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eConnectionInfo:
            ItsBrush = MyBrushes.ConnectionLayerBrush();
            PathThickness = 6.0;
            // NoSourceArrow and NoTargetArrow drop a single end's arrow, so a connection can have
            // an arrow on one end only.
            SourceArrow = (edgeTag.NoSourceArrow()) ? DefaultArrow.None : connectionArrow;
            TargetArrow = (edgeTag.NoTargetArrow()) ? DefaultArrow.None : connectionArrow;
            normalThickness = true;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eRedConnectionInfo:
            ItsBrush = MyBrushes.ConnectionTransparentLayerBrush();
            PathThickness = 6.0;
            SourceArrow = (edgeTag.NoSourceArrow()) ? DefaultArrow.None : connectionProtectedArrow;
            TargetArrow = (edgeTag.NoTargetArrow()) ? DefaultArrow.None : connectionProtectedArrow;
            normalThickness = true;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eXConnectionInfo:
            ItsBrush = MyBrushes.ConnectionMixedLayerBrush();
            PathThickness = 6.0;
            SourceArrow = (edgeTag.NoSourceArrow()) ? DefaultArrow.None : connectionMixedArrow;
            TargetArrow = (edgeTag.NoTargetArrow()) ? DefaultArrow.None : connectionMixedArrow;
            normalThickness = true;
            break;
          case NetworkLinkTag.EnumEdgeStatus.esubRingbrush:
            ItsBrush = MyBrushes.SubRingBrush();
            PathThickness = 6.0;
            SourceArrow = (edgeTag.NoSourceArrow()) ? DefaultArrow.None : connectionArrow;
            TargetArrow = (edgeTag.NoTargetArrow()) ? DefaultArrow.None : connectionArrow;
            normalThickness = true;
            break;
          case NetworkLinkTag.EnumEdgeStatus.eOverrideBrush:
            ItsBrush = edgeTag.EdgeOverrideBrush;
            PathThickness = 6.0;
            SourceArrow = (edgeTag.NoSourceArrow()) ? DefaultArrow.None : connectionArrow;
            TargetArrow = (edgeTag.NoTargetArrow()) ? DefaultArrow.None : connectionArrow;
            normalThickness = true;
            break;
          default:
            break;
        }
        // Hover handlers are attached only for selectable edges; the handlers then widen only
        // eSelectableLink, eLink and eDisabled edges.
        if (edgeTag.CanSelectEdge)
        {
          container.MouseEnter += Container_MouseEnter;
          container.MouseLeave += Container_MouseLeave;
        }
      }
      GeneralPath generalPath = cache.GeneralPath;

      PathFigure pathFigure;
      Path quadPath;
      if(normalThickness)
      {
         quadPath = GenericEdgeStyles.GetPathWithLsr(edge, generalPath, out pathFigure);
      }
      else
      {
         quadPath = GenericEdgeStyles.GetPathWithoutLsr(generalPath, out pathFigure);
      }

      quadPath.Stroke = ItsBrush;
      // PathThickness is also read by IsHit, so the hit tolerance follows the thickness of the
      // last rendered edge.
      quadPath.StrokeThickness = PathThickness;

      quadPath.StrokeLineJoin = PenLineJoin.Round;
      quadPath.StrokeEndLineCap = PenLineCap.Round;
      quadPath.StrokeStartLineCap = PenLineCap.Round;
      if (edgeTag != null&&edgeTag.IsRingRedundant)
      {
        // WPF dash lengths are multiples of the stroke thickness: at thickness 6 this gives
        // 18-unit dashes and 6-unit gaps.
        quadPath.StrokeDashArray = new DoubleCollection{3,1 };
      }
      // This must stay the first child: the mouse handlers look up Children[0] as the edge path.
      container.Add(quadPath);
      var arrowPathes = GenericEdgeStyles.GetLsrPath(edgeTag, false);
      foreach (var arrowPath in arrowPathes)
      {
        arrowPath.Stroke = ItsBrush;
        arrowPath.StrokeThickness = PathThickness;
        container.Add (arrowPath);
      }

      // The follow-me overlay and its LSR paths are drawn above the main path, with strokes set by
      // GenericEdgeStyles rather than by this status.
      if (edgeTag != null && edgeTag.FollowElement)
      {
        PathFigure followMepathFigure;
        GenericEdgeStyles.GetPathFollowMeWithLsr(edge, generalPath, out followMepathFigure);
        var followMePath = GenericEdgeStyles.GetEdgeFollowMePath(followMepathFigure);
        container.Add(followMePath);

        var arrowPathes1 = GenericEdgeStyles.GetLsrPath(edgeTag, true);
        foreach (var arrowPath in arrowPathes1)
        {
          container.Add(arrowPath);
        }
      }
    
      // Arrows are added last so they draw on top of all paths.
      AddArrows(context, container, edge, generalPath, SourceArrow, TargetArrow);
    }

    void Container_MouseEnter(object sender, MouseEventArgs e)
    {
      if (mouseEnter)
      {
        return;
      }
      var container = sender as CanvasContainer;
      if (container == null)
      {
        return;
      }
      Path edgePath = null;
      // Children[0] is the main path added first in Render; an empty or foreign container makes
      // the handler do nothing.
      if (container.Children.Count >= 1)
      {
        edgePath = container.Children[0] as Path;
      }
      if (edgePath==null)
      {
        return;
      }
      // Status comes from the stored cache, so it reflects the tag at the last Render, not the
      // tag's current value.
      var eCache = container.GetRenderDataCache<RenderDataCache>();
      var enumEdgeStatus = eCache.EdgeStatus;
      if (enumEdgeStatus == NetworkLinkTag.EnumEdgeStatus.eSelectableLink
        ||enumEdgeStatus == NetworkLinkTag.EnumEdgeStatus.eLink
        ||enumEdgeStatus == NetworkLinkTag.EnumEdgeStatus.eDisabled)
      {
        // Hovered link and disabled edges grow to 8 units; other statuses keep their drawn width
        // but still set the flag.
        edgePath.StrokeThickness = 8;
      }

      mouseEnter = true;
    }

    void Container_MouseLeave(object sender, MouseEventArgs e)
    {
      if (!mouseEnter)
      {
        return;
      }
      var container = sender as CanvasContainer;
      if (container == null)
      {
        return;
      }
      Path edgePath = null;
      if (container.Children.Count >= 1)
      {
        edgePath = container.Children[0] as Path;
      }
      if (edgePath == null)
      {
        return;
      }
      var eCache = container.GetRenderDataCache<RenderDataCache>();
      var enumEdgeStatus = eCache.EdgeStatus;
      if (enumEdgeStatus == NetworkLinkTag.EnumEdgeStatus.eSelectableLink
        || enumEdgeStatus == NetworkLinkTag.EnumEdgeStatus.eLink
        || enumEdgeStatus == NetworkLinkTag.EnumEdgeStatus.eDisabled)
      {
        // Restores a fixed 3 units, the eLink and eSelectableLink thickness, whatever width the
        // edge was drawn with.
        edgePath.StrokeThickness = 3;
      }

      mouseEnter = false;
    }


    // Creates a path for the passed edge which tries to avoid crossing its ports
    [NotNull]
    protected override GeneralPath GetPath(IEdge edge)
    {
      // first, create a path that connects all the points
      var result = new GeneralPath();
      // Straight segments run from source port through each bend in order to the target port; an
      // edge with no bends gives one segment.
      result.MoveTo(edge.SourcePort.Location);

      foreach (var bend in edge.Bends)
      {
        result.LineTo(bend.Location);
      }
      result.LineTo(edge.TargetPort.Location);
      var edgeTag = edge.Tag as NetworkLinkTag;
      if (edgeTag != null)
      {
        switch (edgeTag.EdgeStatus)
        {
          case NetworkLinkTag.EnumEdgeStatus.eConnectionInfo:
          case NetworkLinkTag.EnumEdgeStatus.eRedConnectionInfo:
          case NetworkLinkTag.EnumEdgeStatus.eXConnectionInfo:
          case NetworkLinkTag.EnumEdgeStatus.esubRingbrush:
          case NetworkLinkTag.EnumEdgeStatus.eOverrideBrush:
            // All five connection-style statuses crop with connectionArrow; the red and mixed
            // arrows share its type, scale and CropLength, so using it gives the same shortening.
            CropPath(
              edge,
              (edgeTag.NoSourceArrow()) ? DefaultArrow.None : connectionArrow,
              (edgeTag.NoTargetArrow()) ? DefaultArrow.None : connectionArrow,
              ref result);
            break;
          default:
            // Untagged edges skip cropping entirely and keep the full port-to-port path.
            CropPath(edge, SourceArrow, TargetArrow, ref result);
            break;
        }
      }
      return result;
    }

    // hit test will check whether a specific position is close enough to the edge.
    protected override bool IsHit(IEdge edge, PointD p, ICanvasContext canvasContext)
    {
      // The tolerance adds half the stroke width to the canvas radius: radius 3 with PathThickness
      // 6 accepts points within 6 units of the path.
      return GetPath(edge).PathContains(p, canvasContext.HitTestRadius + PathThickness * 0.5);
    }

    // This method is queried by yFiles for additional capabilities an edge style instance may support,
    // for example, an ISelectionInstaller.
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

      /// <summary>
      /// Returns no pen, so the selection renderer gets no outline pen for the edge.
      /// </summary>
      protected override Pen GetPen(IInstallerContext context, IEdge edge)
      {
        return null;
      }
    }

    // The supporting data object.
    private struct RenderDataCache
    {
      public GeneralPath GeneralPath
      {
        get; private set;
      }


      public NetworkLinkTag.EnumEdgeStatus EdgeStatus
      {
        get; private set;
      }


      public bool EdgeFollow
      {
        get; private set;
      }
      /// <summary>
      /// The only settable member, because Render clears it on the copy it stores.
      /// </summary>
      public bool EdgeRerender { get; set; }

      public RenderDataCache(GeneralPath generalPath,
        NetworkLinkTag.EnumEdgeStatus edgeStatus, bool edgeFollow,bool rerender)
        : this()
      {
        GeneralPath = generalPath;
        EdgeStatus = edgeStatus;
        EdgeFollow = edgeFollow;
        EdgeRerender = rerender;
       
      }

      public bool Equals(RenderDataCache other)
      {
       
        // The path is compared with GeneralPath.Equals, so the result depends on how that type
        // defines equality.
        return other.EdgeStatus.Equals(EdgeStatus) &&
          other.EdgeFollow.Equals(EdgeFollow) &&
          other.EdgeRerender.Equals(EdgeRerender)&&
          other.GeneralPath.Equals(GeneralPath) ;
      
      }

      public override bool Equals(object obj)
      {
        if (ReferenceEquals(null, obj)) return false;
        // Only an exact RenderDataCache is accepted; a null or other-typed object gives false,
        // which is what UpdateVisual relies on when comparing against the stored cache.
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
