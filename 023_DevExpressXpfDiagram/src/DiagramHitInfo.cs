/*
 * Binds the core hit-test result to this library's item, shape and connector types, and can only
 * be constructed internally.
 */
namespace DevExpress.Xpf.Diagram {
    using System;
    using DevExpress.Diagram.Core;
    using DevExpress.Diagram.Core.Native;

    public sealed class DiagramHitInfo : DiagramHitInfoCore<DiagramItem, DiagramShape, DiagramConnector> {
        internal DiagramHitInfo(Action<HitInfoCallbacks> visitor) : base(visitor) { }
    }
}
