/*
 * Glyph size flags; None is 0, and All is Small | Large, value 3.
 */
using System;

namespace DevExpress.Diagram.Core.Native.Ribbon {
    [Flags]
    public enum GlyphType {
        None = 0,
        Small = 1,
        Large = 1 << 1,
        All = Small | Large
    }
}
