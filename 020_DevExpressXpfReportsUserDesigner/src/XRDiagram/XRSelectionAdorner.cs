using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraReports.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    /// <summary>
    /// Selection adorner used by the report designer's diagram, adding only its own default style
    /// key to the base adorner.
    /// </summary>
    public class XRSelectionAdorner : SelectionAdorner {
        static XRSelectionAdorner() {
            // Overriding the default style key lets a style keyed to XRSelectionAdorner apply,
            // rather than the base SelectionAdorner style.
            DependencyPropertyRegistrator<XRSelectionAdorner>.New().OverrideDefaultStyleKey();
        }
        /// <summary>
        /// Passes the selection handler and the optional multiple-selection margin straight to the
        /// base adorner.
        /// </summary>
        public XRSelectionAdorner(DefaultSelectionLayerHandler selectionHandler, double? multipleSelectionMargin) : base(selectionHandler, multipleSelectionMargin) { }
    }
}
