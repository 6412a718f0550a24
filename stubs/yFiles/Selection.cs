// Stand-in for yWorks yFiles for WPF selection and paint managers (yWorks.yFiles.UI.Model IGraphSelection,
// yWorks.Canvas.Model HighlightPaintManager/SelectionPaintManager): the items selected or highlighted.
using System.Collections.Generic;
using System.Linq;
using yWorks.Canvas.Model;

namespace yWorks.yFiles.UI.Model
{
    /// <summary>Selected items of a graph control.</summary>
    public interface IGraphSelection : ISelectionModel<IModelItem>
    {
        IReadOnlyCollection<INode> SelectedNodes { get; }
        IReadOnlyCollection<IEdge> SelectedEdges { get; }
        IEnumerable<IBend> SelectedBends { get; }
        IEnumerable<ILabel> SelectedLabels { get; }
        IEnumerable<IPort> SelectedPorts { get; }
    }

    /// <summary>Plain graph selection.</summary>
    public class GraphSelection : DefaultSelectionModel<IModelItem>, IGraphSelection
    {
        public IReadOnlyCollection<INode> SelectedNodes { get { return this.OfType<INode>().ToList(); } }
        public IReadOnlyCollection<IEdge> SelectedEdges { get { return this.OfType<IEdge>().ToList(); } }
        public IEnumerable<IBend> SelectedBends { get { return this.OfType<IBend>().ToList(); } }
        public IEnumerable<ILabel> SelectedLabels { get { return this.OfType<ILabel>().ToList(); } }
        public IEnumerable<IPort> SelectedPorts { get { return this.OfType<IPort>().ToList(); } }
    }

}

namespace yWorks.Canvas.Model
{
    /// <summary>Keeps the items that carry a decoration (highlight, selection, focus) in its selection model.</summary>
    public class PaintManager<T>
    {
        public PaintManager()
        {
            Enabled = true;
            SelectionModel = new DefaultSelectionModel<T>();
        }

        public bool Enabled { get; set; }
        public ISelectionModel<T> SelectionModel { get; set; }
    }

    /// <summary>Highlighted items.</summary>
    public class HighlightPaintManager<T> : PaintManager<T>
    {
        public void AddHighlight(T item) { SelectionModel.SetSelected(item, true); }
        public void RemoveHighlight(T item) { SelectionModel.SetSelected(item, false); }
        public void ClearHighlights() { SelectionModel.Clear(); }
    }

    /// <summary>Selected items (decorations).</summary>
    public class SelectionPaintManager<T> : PaintManager<T>
    {
        public void AddSelection(T item) { SelectionModel.SetSelected(item, true); }
        public void RemoveSelection(T item) { SelectionModel.SetSelected(item, false); }
        public void ClearSelection() { SelectionModel.Clear(); }
    }

    /// <summary>The focused item.</summary>
    public class FocusPaintManager<T> : PaintManager<T>
    {
    }

}
