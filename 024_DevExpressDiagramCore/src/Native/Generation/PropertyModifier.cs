/*
 * Access flags on distinct bits (1, 2, 4, 8), so values can combine; no member is zero.
 */
using System;

namespace DevExpress.Diagram.Core.Native.Generation {
    [Flags]
    public enum PropertyModifier {
        Public = 1,
        Private = 2,
        Internal = 4,
        Protected = 8,
    }
}
