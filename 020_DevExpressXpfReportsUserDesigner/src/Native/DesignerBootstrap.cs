/*
 * Declares small public chart and image types: two enums, a two-way value converter that also
 * receives the owning object and reports both property types, and a drawable region whose renderer
 * paints into System.Drawing.Graphics.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public enum ChartRepository {
        PaletteRepository,
        IndicatorsPaletteRepository
    }

    public enum ChartToolTip {
        /// <summary>
        /// None is 0, so a default ChartToolTip value equals None.
        /// </summary>
        None,
        Annotation,
        Diagram3D
    }

    public interface IXRPropertyConverter {
        object Convert(object value, object owner);
        object ConvertBack(object value, object owner);
        Type VirtualPropertyType { get; }
        Type PropertyType { get; }
    }

    public interface INativeImageRegion {
        INativeImageRegionRenderer Renderer { get; }
        Rect LogicBounds { get; }
        bool Visible { get; }
    }

    public interface INativeImageRegionRenderer {
        void Render(System.Drawing.Graphics graphics, Rect invalidateRect, Rect viewPort, double zoomFactor);
    }
}
