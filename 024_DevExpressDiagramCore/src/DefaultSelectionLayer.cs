/*
 * Supplies one shared default selection layer, serialized under a fixed id, that creates a new
 * DefaultSelectionLayerHandler for each diagram control that asks.
 */
using DevExpress.Diagram.Core.Native.Serialization;

namespace DevExpress.Diagram.Core {
    [CustomSerializableObject("DefaultSelectionLayerId")]
    public sealed class DefaultSelectionLayer : ISelectionLayer {
        public static readonly ISelectionLayer Instance = new DefaultSelectionLayer();
        DefaultSelectionLayer() { }
        ISelectionLayerHandler ISelectionLayer.CreateSelectionHandler(IDiagramControl diagram) {
            return new DefaultSelectionLayerHandler(diagram);
        }
    }
}
