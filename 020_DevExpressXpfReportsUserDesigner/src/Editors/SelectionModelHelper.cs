/*
 * Maps a multi-object selection model back to the object it wraps. The model's properties provider
 * is cast to the generic provider type, and its context resolves the main component. The extension
 * methods choose that provider type from the model's runtime type and then expose the diagram
 * item's XRObject.
 */
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.XtraCharts;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    public static class SelectionModelHelper<TRoot, T> where T : class {
        public static T GetUnderlyingItem(IMultiModel item) {
            var provider = (PropertiesProvider<TRoot, T>)item.PropertiesProvider;
            return provider.Context.GetComponent(provider.MainComponent);
        }
    }
    static class MultiModelExtensions {
        public static IXRDiagramItem GetUnderlyingItem(this IMultiModel model) {
            // A SelectionModel<Diagram.DiagramItem> is resolved through a provider typed on
            // DiagramItem, and any other model through one typed on IDiagramItem. Both results are
            // cast to IXRDiagramItem.
            return model is SelectionModel<Diagram.DiagramItem> ? (IXRDiagramItem)SelectionModelHelper<IDiagramItem, Diagram.DiagramItem>.GetUnderlyingItem(model) : (IXRDiagramItem)SelectionModelHelper<IDiagramItem, IDiagramItem>.GetUnderlyingItem(model);
        }
        public static T GetUnderlyingXRObject<T>(this IMultiModel model) where T : class {
            IXRDiagramItem diagramItem = GetUnderlyingItem(model);
            // The result is null when the XRObject is not a T.
            return diagramItem.XRObject as T;
        }
    }
}
