// Stand-in for yWorks yFiles for WPF folding (yWorks.yFiles.UI.Model FoldingManager, IFoldedGraph):
// collapsing groups is not reproduced; the managed view is the master graph itself.
using yWorks.Canvas.Geometry.Structs;

namespace yWorks.yFiles.UI.Model
{
    /// <summary>A view of a master graph in which groups can be collapsed.</summary>
    public interface IFoldedGraph
    {
        IGraph Graph { get; }
        IGroupedGraph GroupedGraph { get; }
        FoldingManager Manager { get; }
    }

    /// <summary>Converts collapsed group nodes (settings only).</summary>
    public interface IDummyNodeConverter { }

    /// <summary>Converts edges at collapsed groups (settings only).</summary>
    public interface IDummyEdgeConverter { }

    public class DefaultDummyNodeConverter : IDummyNodeConverter
    {
        public SizeD? InitialSize { get; set; }
    }

    public class MergingDummyEdgeConverter : IDummyEdgeConverter { }

    /// <summary>Manages the folded views of a master graph.</summary>
    public class FoldingManager
    {
        public FoldingManager(IGraph masterGraph)
        {
            MasterGraph = masterGraph;
        }

        public IGraph MasterGraph { get; private set; }
        public IDummyNodeConverter DummyNodeConverter { get; set; }
        public IDummyEdgeConverter DummyEdgeConverter { get; set; }

        /// <summary>A view over the master graph; here the master graph itself.</summary>
        public IFoldedGraph CreateManagedView()
        {
            var view = new FoldedGraph(this);
            var master = MasterGraph as DefaultGraph;
            if (master != null) master.FoldedView = view;
            return view;
        }

        private class FoldedGraph : IFoldedGraph
        {
            public FoldedGraph(FoldingManager manager)
            {
                Manager = manager;
            }

            public FoldingManager Manager { get; private set; }
            public IGraph Graph { get { return Manager.MasterGraph; } }
            public IGroupedGraph GroupedGraph { get { return GroupedGraphExtensions.GetGroupedGraph(Graph); } }
        }
    }
}
