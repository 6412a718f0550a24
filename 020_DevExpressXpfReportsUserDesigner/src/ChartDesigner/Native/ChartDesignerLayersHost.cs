/*
 * Gives the chart designer a layers host whose controller, plugged in through the XRLayersHost
 * factory hook, returns the origin as its display offset, so layers are not shifted by scroll
 * margin or viewport centering.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using System.Windows;

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native {
    public class ChartDesignerLayersHost : XRLayersHost {
        protected internal override LayersHostController CreateControllerCore() {
            return new ChartDesignerLayersHostController(this);
        }
        protected class ChartDesignerLayersHostController : LayersHostController {
            public ChartDesignerLayersHostController(ILayersHost layerHost)
                : base(layerHost) {
            }
            /// <summary>
            /// A zero offset places layer content at the host's top-left corner whatever the scroll
            /// position.
            /// </summary>
            protected override Point GetDisplayOffset() {
                return new Point();
            }
        }
    }
}
