/*
 * Forwards to UndoManagerCore to expose the diagram's undo manager as an extension method, which
 * is marked obsolete and hidden from editor browsing.
 */
using System;
using DevExpress.Diagram.Core.Native;
namespace DevExpress.Diagram.Core {
    public static class DiagramExtensions {
        [Obsolete("Use the UndoManager property instead"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static DevExpress.Utils.UndoManager UndoManager(this IDiagramControl diagram) {
            return diagram.UndoManagerCore();
        }
    }
}
