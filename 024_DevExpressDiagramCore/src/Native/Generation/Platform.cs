/*
 * Platform flags; None is 0, and All combines Win and WPF into 3.
 */
using System;

namespace DevExpress.Diagram.Core.Native.Generation {
    [Flags]
    public enum Platform {
        None = 0,
        Win = 1,
        WPF = 2,
        All = Win | WPF
    }
}
