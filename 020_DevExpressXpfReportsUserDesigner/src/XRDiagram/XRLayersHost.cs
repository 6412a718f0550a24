/*
 * Provides the report designer's layers host and a controller that sizes the scroll extent and
 * places the layers using the diagram's scroll margin. CreateController is sealed and calls the
 * virtual CreateControllerCore, so subclasses can swap the controller only through that hook. The
 * controller adds the margin totals to the viewport for the extent and builds a rounded display
 * offset from Offset, Location, the margin and half the viewport.
 */
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class XRLayersHost : LayersHost {
        static XRLayersHost() {
            DependencyPropertyRegistrator<XRLayersHost>.New()
                .OverrideDefaultStyleKey();
        }
        protected sealed override LayersHostController CreateController() {
            return CreateControllerCore();
        }
        protected internal virtual LayersHostController CreateControllerCore() {
            return CreateXRLayersHostController();
        }
        XRLayersHostController CreateXRLayersHostController() {
            return new XRLayersHostController(this);
        }
        protected class XRLayersHostController : LayersHostController {

            public XRLayersHostController(ILayersHost layerHost)
                : base(layerHost) {
            }
            protected override Point GetExtentCorrection(Size viewport) {
                var scrollMargin = GetScrollMargin();
                // With margins left 10, right 30, top 5 and bottom 15, a viewport of 800×600
                // yields (840, 620).
                return MathHelper.ToPoint(viewport).OffsetPoint(new Point(scrollMargin.Left + scrollMargin.Right, scrollMargin.Top + scrollMargin.Bottom));
            }
            protected override Point GetDisplayOffset() {
                var offset = MathHelper.GetOffset(GetScrollMargin());
                var viewPointReversedCenter = offset.OffsetPoint(MathHelper.ToPoint(Viewport).ScalePoint(0.5));
                Point minusViewPointReversedCenter = viewPointReversedCenter.InvertPoint().CoerceMaxPoint(new Point());
                var locationXrViewPoint = Location.OffsetPoint(minusViewPointReversedCenter);
                var layersOffset = Offset.OffsetPoint(locationXrViewPoint);

                // Rounding keeps the layers on whole device-independent pixels.
                return layersOffset.RoundPoint();
            }
            protected override ThicknessInfo GetScrollMargin() {
                return Diagram.ScrollMargin;
            }
        }
    }
}
