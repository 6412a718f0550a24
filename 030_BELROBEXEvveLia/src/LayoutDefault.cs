/*
 * Performs partial layouts. It marks chosen nodes and edges by registering fresh DictionaryMappers
 * under the PartialLayouter keys in the graph's MapperRegistry, then configures a PartialLayouter
 * and plays it through DoCustomLayoutNetwork, so the base queue applies. DoItsLayoutNetwork takes
 * every configured node and link from the global model. InitNodeLinkPartial gives
 * PartialNodeLayouter an organic-then-orthogonal core. InitEdgePartial prepares
 * PartialEdgeLayouter with an empty node set, so only edges are rerouted. Each init call replaces
 * the registered mappers, so only the marks of the latest call remain.
 */
using System.Collections.Generic;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Orthogonal;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.Layout.Router;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
  public class LayoutDefault : LayoutBase, ILayoutDefault
  {
    /// <summary>
    /// Serves as ItsLayouter; InitNodeLinkPartial rebuilds its core layouter and routing settings
    /// on every call.
    /// </summary>
    protected PartialLayouter PartialNodeLayouter { get; } = new PartialLayouter();

    protected PartialLayouter PartialEdgeLayouter { get; } = new PartialLayouter();

    protected MyParallelEdgeLayouter PartialDirectEdgeLayouter { get; } = new MyParallelEdgeLayouter();

    public LayoutDefault(IMyGraphBase graphBase) : base(graphBase)
    {
      // Marks this instance, and subclasses, as the default layout.
      this.IsLayoutDefault = true;
      this.ItsLayouter = PartialNodeLayouter;
    }

    public override void DoItsLayoutNetwork(int animationTime = 300, bool saveAfterLayout = false)
    {
      var errorDescription = MethodResult.OK;
      var nodes = Statics.ItsIModel.GetConfiguredNodes();
      var links = Statics.ItsIModel.GetConfiguredLinks(ref errorDescription);
      // Passes the full configured lists, so every configured element that is found in the graph
      // takes part in the partial layout.
      DoItsLayoutPartialForNewNodesLinks(nodes, links, animationTime, saveAfterLayout);
    }

    public void DoItsLayoutPartialForNewNodesLinks(List<IElement> partialNodeList, List<IElement> partialLinkList, int animationTime = 300, bool saveAfterLayout = false)
    {
      InitNodeLinkPartial(partialNodeList, partialLinkList);
      this.DoCustomLayoutNetwork(PartialNodeLayouter, animationTime, saveAfterLayout);
    }

    protected void InitNodeLinkPartial(List<IElement> partialNodeList, List<IElement> partialLinkList, bool ortho = true)
    {
      #region Node Layout Stage

      // Removing first and then adding a new mapper discards the marks of an earlier call instead
      // of adding to them.
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialNodesDpKey);
      var nodeMapper = new DictionaryMapper<INode, bool>();
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialNodesDpKey, nodeMapper);

      foreach (var node in partialNodeList)
      {
        IModelItem graphNode = null;

        // Elements that GetElementFromGraph cannot resolve are skipped; with three nodes of which
        // one is missing, two are marked.
        if (this.ItsGraphBase.GetElementFromGraph(node, ref graphNode))
          nodeMapper[graphNode as INode] = true;
      }

      #endregion

      #region Edge Layout Stage
      // edges for partial layout
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialEdgesDpKey);
      var edgeMapper = new DictionaryMapper<IEdge, bool>();
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialEdgesDpKey, edgeMapper);

      foreach (var link in partialLinkList)
      {
        IModelItem graphEdge = null;
        // Only items that resolve to an IEdge are marked; anything else returned is ignored.
        if (this.ItsGraphBase.GetElementFromGraph(link, ref graphEdge))
        {
          var iedge = graphEdge as IEdge;
          if (iedge != null)
            edgeMapper[iedge] = true;
        }
      }

      #endregion

      #region Default Layouter      
      // node layouter with ortho layout     
      var multiLayouter = new yWorks.yFiles.Layout.Organic.SmartOrganicLayouter
      {
        ConsiderNodeLabels = true,
        SubgraphLayouterEnabled = false,
        OrientationLayouterEnabled = false,
        MinimalNodeDistance = 200,
        NodeOverlapsAllowed = false,
        NodeEdgeOverlapAvoided = false,
        NodeSizeAware = true,        
        Scope = yWorks.yFiles.Layout.Organic.Scope.All
      };

      // default edge layouter
      var defaultOrtho = new OrthogonalLayouter { UseSketchDrawing = true, Grid = 50 };
      // The organic pass places nodes 200 apart without overlaps and with their sizes respected;
      // the orthogonal pass then uses sketch drawing on a 50 grid to keep that arrangement.
      var layouter = new SequentialLayouter();
      layouter.AppendLayouter(multiLayouter);
      layouter.AppendLayouter(defaultOrtho);
      PartialNodeLayouter.CoreLayouter = layouter;
      // Edges of the partial part are routed orthogonally with at least 100 between nodes.
      PartialNodeLayouter.EdgeRoutingStrategy = EdgeRoutingStrategy.Orthogonal;
      PartialNodeLayouter.MinimalNodeDistance = 100;
      // The type check guards the cast; grid routing with 10 spacing is set only on the stock
      // orthogonal router.
      if (PartialNodeLayouter.EdgeRouter is OrthogonalEdgeRouter)
      {
        var orouter = (OrthogonalEdgeRouter)PartialNodeLayouter.EdgeRouter;
        orouter.GridRouting = true;
        orouter.GridSpacing = 10;
      }
      SetPortCandidateSet();
      #endregion

    }

    /// <summary>
    /// Prepares an edge-only relayout. When ortho is false it also scopes a ParallelEdgeLayouter
    /// mapper to the given links and switches routing to organic.
    /// </summary>
    protected void InitEdgePartial(List<IElement> partialLinkList, bool ortho = true)
    {
      DictionaryMapper<INode, bool> nodeMapper;

      if (!ortho)
      {
        // ParallelEdgeLayouter
        this.ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(ParallelEdgeLayouter.ScopeDpKey);
        var pelMapper = new DictionaryMapper<IEdge, bool>();
        this.ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(ParallelEdgeLayouter.ScopeDpKey, pelMapper);
        foreach (var link in partialLinkList)
        {
          IModelItem graphEdge = null;
          if (this.ItsGraphBase.GetElementFromGraph(link, ref graphEdge))
          {
            var iedge = graphEdge as IEdge;
            if (iedge != null)
              pelMapper[iedge] = true;
          }
        }
      }
      #region Node Layout Stage

      this.ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialNodesDpKey);
      // The node mapper stays empty, so no node is marked partial and node positions are left to
      // the core layouter's fixed part.
      nodeMapper = new DictionaryMapper<INode, bool>();
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialNodesDpKey, nodeMapper);

      #endregion

      #region Edge Layout Stage
      // edges for partial layout
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialEdgesDpKey);
      var edgeMapper = new DictionaryMapper<IEdge, bool>();
      this.ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialEdgesDpKey, edgeMapper);

      foreach (var link in partialLinkList)
      {
        IModelItem graphEdge = null;
        if (this.ItsGraphBase.GetElementFromGraph(link, ref graphEdge))
        {
          var iedge = graphEdge as IEdge;
          if (iedge != null)
            edgeMapper[iedge] = true;
        }
      }

      #endregion

      #region Default Layouter

      // edgeMapper muss auch die vorhandene Edge enthalten, damit man sicher gehen kann, dass alle Ports zwischen zwei Nodes sortiert werden können     
      foreach (var iedge in this.ItsGraphBase.ItsGraphVM.Edges)
      {
        edgeMapper[iedge] = true;
      }
      // default edge layouter
      var defaultOrtho = new OrthogonalLayouter { UseSketchDrawing = true, Grid = 50 };

      PartialEdgeLayouter.CoreLayouter = defaultOrtho;
      // The ortho flag selects the routing strategy: true gives Orthogonal and false gives
      // Organic.
      PartialEdgeLayouter.EdgeRoutingStrategy = ortho ? EdgeRoutingStrategy.Orthogonal : EdgeRoutingStrategy.Organic;
      PartialEdgeLayouter.MinimalNodeDistance = 100;
      if (PartialEdgeLayouter.EdgeRouter is OrthogonalEdgeRouter)
      {
        var orouter = (OrthogonalEdgeRouter)PartialEdgeLayouter.EdgeRouter;
        orouter.GridRouting = true;
        orouter.GridSpacing = 10;
      }
      SetPortCandidateSet();
      #endregion
    }

    /// <summary>
    /// The body is empty, so the calls at the end of both init methods have no effect.
    /// </summary>
    private void SetPortCandidateSet()
    {
    }
  }
}
