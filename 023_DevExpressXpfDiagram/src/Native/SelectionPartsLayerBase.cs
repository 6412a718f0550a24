/*
 * Supplies a selection layer whose handler creates an adorner element for each selected item on
 * that item's root diagram, leaving the element type and how it is built to subclasses.
 */
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram;

namespace DevExpress.Xpf.Diagram.Native {
	public abstract class SelectionPartsLayerBase<TAdornerElement> : ISelectionLayer where TAdornerElement : FrameworkElement, ISelectionPartAdorner {
		ISelectionLayerHandler ISelectionLayer.CreateSelectionHandler(IDiagramControl diagram) {
			// The adorner is hosted by the item's root diagram, while the element is built from
			// the diagram this layer was given, and the update callback does nothing.
			return new SelectionPartsLayerHandler((DiagramControl)diagram, 1, (item, isPrimarySelection, factory) =>
				((DiagramControl)item.GetRootDiagram()).CreateAdornerEx<TAdornerElement, ISelectionPartAdorner>(CreateAdornerElement((DiagramControl)diagram, item, isPrimarySelection)).AsUpdatableAdorner(x => { })
			);
		}
		protected abstract TAdornerElement CreateAdornerElement(DiagramControl diagram, IDiagramItem item, bool isPrimarySelection);
	}
	/// <summary>
	/// Covers the common case by building the element with its parameterless constructor.
	/// </summary>
	public abstract class SelectionPartsLayer<TAdornerElement> : SelectionPartsLayerBase<TAdornerElement> where TAdornerElement : FrameworkElement, ISelectionPartAdorner, new() {
		protected override TAdornerElement CreateAdornerElement(DiagramControl diagram, IDiagramItem item, bool isPrimarySelection) {
			return new TAdornerElement();
		}
	}
}
