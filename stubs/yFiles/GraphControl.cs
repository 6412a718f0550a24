// Stand-in for yWorks yFiles for WPF graph control (yWorks.yFiles.UI GraphControl, its selection and
// paint managers, LayoutExecutor): holds the graph, the selection and the highlights; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using yWorks.Canvas;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.UI.Model;

namespace yWorks.yFiles.UI
{
    /// <summary>The canvas groups in which the graph's items are put.</summary>
    public class GraphModelManager
    {
        public GraphModelManager(CanvasControl canvas)
        {
            NodeGroup = canvas.AddGroup(canvas.ContentGroup);
            EdgeGroup = canvas.AddGroup(canvas.ContentGroup);
            PortGroup = canvas.AddGroup(canvas.ContentGroup);
            NodeLabelGroup = canvas.AddGroup(canvas.ContentGroup);
            EdgeLabelGroup = canvas.AddGroup(canvas.ContentGroup);
            DrawEdgesBehindGroupedNodes = true;
        }

        public ICanvasObjectGroup NodeGroup { get; private set; }
        public ICanvasObjectGroup EdgeGroup { get; private set; }
        public ICanvasObjectGroup PortGroup { get; private set; }
        public ICanvasObjectGroup NodeLabelGroup { get; private set; }
        public ICanvasObjectGroup EdgeLabelGroup { get; private set; }
        public bool DrawEdgesBehindGroupedNodes { get; set; }
    }

    /// <summary>The graph control: holds a graph, a selection, highlights and input modes.</summary>
    public class GraphControl : CanvasControl
    {
        private IGraph graph;

        public GraphControl()
        {
            graph = new DefaultGraph();
            Selection = new GraphSelection();
            HighlightPaintManager = new HighlightPaintManager<IModelItem>();
            SelectionPaintManager = new SelectionPaintManager<IModelItem> { SelectionModel = Selection };
            FocusPaintManager = new FocusPaintManager<IModelItem>();
            GraphModelManager = new GraphModelManager(this);
            MouseWheelZoomFactor = 1.2;
        }

        public IGraph Graph
        {
            get { return graph; }
            set { graph = value; Selection.Clear(); }
        }

        public IGraphSelection Selection { get; private set; }
        public HighlightPaintManager<IModelItem> HighlightPaintManager { get; private set; }
        public SelectionPaintManager<IModelItem> SelectionPaintManager { get; private set; }
        public FocusPaintManager<IModelItem> FocusPaintManager { get; private set; }
        public GraphModelManager GraphModelManager { get; private set; }
        public double MouseWheelZoomFactor { get; set; }
        public PointD Center { get; set; }

        public event EventHandler<Mouse2DEventArgs> Mouse2DClicked;

        public override object Lookup(Type type)
        {
            if (type == typeof(IGraphSelection) || type == typeof(ISelectionModel<IModelItem>)) return Selection;
            if (type == typeof(HighlightPaintManager<IModelItem>)) return HighlightPaintManager;
            if (type == typeof(SelectionPaintManager<IModelItem>)) return SelectionPaintManager;
            if (graph != null && type.IsInstanceOfType(graph)) return graph;
            return graph != null ? graph.Lookup(type) ?? base.Lookup(type) : base.Lookup(type);
        }

        /// <summary>The bounds of the graph's nodes.</summary>
        public RectD GraphBounds
        {
            get
            {
                var bounds = RectD.Empty;
                if (graph != null) foreach (var node in graph.Nodes) bounds = RectD.Add(bounds, new RectD(node.Layout));
                return bounds;
            }
        }

        public void FitGraphBounds()
        {
            FitGraphBounds(new InsetsD(0));
        }

        public void FitGraphBounds(InsetsD insets)
        {
            var bounds = GraphBounds;
            if (!bounds.IsEmpty) Center = bounds.GetEnlarged(insets).Center;
        }

        public override void FitContent()
        {
            FitGraphBounds();
        }

        public void ZoomTo(PointD center, double zoom)
        {
            Center = center;
            Zoom = zoom;
        }

        public void ZoomTo(RectD bounds)
        {
            if (!bounds.IsEmpty) Center = bounds.Center;
        }

        public void Undo() { }
        public void Redo() { }

        /// <summary>Moves the view so that the rectangle shows (the view is its center here).</summary>
        public void EnsureVisible(RectD bounds)
        {
            if (!bounds.IsEmpty) Center = bounds.Center;
        }

        /// <summary>The last mouse event on the control (none here: the origin).</summary>
        public Mouse2DEventArgs LastMouse2DEvent { get { return lastMouse2DEvent ?? new Mouse2DEventArgs(PointD.Origin); } }

        private Mouse2DEventArgs lastMouse2DEvent;

        /// <summary>Runs the layouter on the graph at once (no morphing) and calls the finish handler.</summary>
        public void MorphLayout(ILayouter layouter, TimeSpan morphDuration, EventHandler doneHandler)
        {
            new LayoutExecutor(this, layouter) { Duration = morphDuration, FinishHandler = doneHandler }.Start();
        }

        /// <summary>Raises <see cref="Mouse2DClicked"/> (there is no mouse here; callers' code may raise it).</summary>
        protected virtual void OnMouse2DClicked(Mouse2DEventArgs args)
        {
            lastMouse2DEvent = args;
            var handler = Mouse2DClicked;
            if (handler != null) handler(this, args);
        }
    }

    /// <summary>Runs a layouter on the graph of a control and calls the finish handler; no animation.</summary>
    public class LayoutExecutor
    {
        public LayoutExecutor(GraphControl control, ILayouter layouter) : this(control, control.Graph, layouter)
        {
        }

        public LayoutExecutor(GraphControl control, IGraph graph, ILayouter layouter)
        {
            Control = control;
            Graph = graph;
            Layouter = layouter;
        }

        public GraphControl Control { get; private set; }
        public IGraph Graph { get; private set; }
        public ILayouter Layouter { get; private set; }
        public TimeSpan Duration { get; set; }
        public EventHandler FinishHandler { get; set; }
        public bool AnimateViewport { get; set; }
        public bool EasedAnimation { get; set; }
        public bool RunInThread { get; set; }
        public InsetsD TargetBoundsInsets { get; set; }
        public bool UpdateContentRect { get; set; }
        public bool Running { get; private set; }

        /// <summary>Copies the graph, runs the layouter, writes the layout back and calls the finish handler.</summary>
        public void Start()
        {
            Running = true;
            try
            {
                var layoutGraph = new CopiedLayoutGraph(Graph);
                if (Layouter.CanLayout(layoutGraph))
                {
                    Layouter.DoLayout(layoutGraph);
                    layoutGraph.CommitLayoutToOriginalGraph();
                }
            }
            finally
            {
                Running = false;
            }
            if (AnimateViewport && Control != null) Control.FitGraphBounds();
            var handler = FinishHandler;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public void Stop() { }
    }
}
