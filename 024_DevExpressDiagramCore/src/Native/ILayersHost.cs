/*
 * Surface hosting layers: exposes its controller, viewport size, area offset and layers, and
 * handles the cursor, focus, platform mouse args and scroll-info refresh.
 */
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Diagram.Core.Native {
    public interface ILayersHost {
        LayersHostController Controller { get; }
        void SetCursor(DiagramCursor cursor);
        bool FocusSurface();
        IMouseArgs CreatePlatformMouseArgs();
        Size ViewportSize { get; }
        void InvalidateScrollInfo();
        Point DiagramAreaOffset { get; }
        IEnumerable<ILayer> Layers { get; }
    }
}
