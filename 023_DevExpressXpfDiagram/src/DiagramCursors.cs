/*
 * Maps the core library's DiagramCursor values to WPF Cursor objects loaded once from named .cur
 * streams. Each static field is filled when the class is first initialized, by wrapping the stream
 * that DiagramCursorExtensions.GetCursorStream returns for a file name. ToCursor then hands out
 * those shared instances, so repeated calls for the same value return the same object. Several
 * hover and drag states share one cursor image.
 */
namespace DevExpress.Xpf.Diagram {
    using System.Windows.Input;
    using DevExpress.Diagram.Core.Native;

    public static class DiagramCursors {
        /// <summary>
        /// Default stays null rather than a loaded cursor, so ToCursor gives null for
        /// DiagramCursor.Default.
        /// </summary>
        static readonly Cursor DefaultCursor = null;
        static readonly Cursor ArrowCursor = GetCursor("Arrow.cur");
        static readonly Cursor CrossCursor = GetCursor("Cross.cur");
        static readonly Cursor HoverRotationCursor = GetCursor("HoverRotation.cur");
        static readonly Cursor MoveCursor = GetCursor("Move.cur");
        static readonly Cursor SizeNESWCursor = GetCursor("SizeNESW.cur");
        static readonly Cursor SizeNSCursor = GetCursor("SizeNS.cur");
        static readonly Cursor SizeNWSECursor = GetCursor("SizeNWSE.cur");
        static readonly Cursor RotationCursor = GetCursor("Rotation.cur");
        static readonly Cursor SizeWECursor = GetCursor("SizeWE.cur");
        static readonly Cursor DrawFreeConnectorCursor = GetCursor("DrawFreeConnector.cur");
        static readonly Cursor NoCursor = GetCursor("No.cur");
        static readonly Cursor SizeAllCursor = GetCursor("SizeAll.cur");
        static readonly Cursor DrawConnectedConnectorCursor = GetCursor("DrawConnectedConnector.cur");
        static readonly Cursor HandPreviewCursor = GetCursor("HandPreview.cur");
        static readonly Cursor HandDragPreviewCursor = GetCursor("HandDragPreview.cur");
        static readonly Cursor DragRemoveCursor = GetCursor("DragRemove.cur");
        static readonly Cursor CopyCursor = GetCursor("Copy.cur");

        /// <summary>
        /// Wraps the stream for the named cursor resource in a WPF Cursor. It is called only from
        /// the field initializers above, so each file is loaded once during type initialization.
        /// </summary>
        static Cursor GetCursor(string name) {
            return new Cursor(DiagramCursorExtensions.GetCursorStream(name));
        }

        /// <summary>
        /// Extension method that resolves a DiagramCursor to one of the preloaded cursors. Distinct
        /// states can share an image: HoverSegmentPointWE and SizeWE both yield SizeWECursor, and
        /// DrawSelection, DrawItem, ChangeParameter and MoveConnectorPoint all yield CrossCursor.
        /// </summary>
        public static Cursor ToCursor(this DiagramCursor cursor) {
            switch (cursor) {
                case DiagramCursor.Default:
                    return DefaultCursor;

                case DiagramCursor.No:
                    return NoCursor;

                case DiagramCursor.Add:
                case DiagramCursor.Copy:
                    return CopyCursor;

                case DiagramCursor.Move:
                    return MoveCursor;

                case DiagramCursor.DrawSelection:
                case DiagramCursor.DrawItem:
                    return CrossCursor;

                case DiagramCursor.HoverSegmentPointWE:
                case DiagramCursor.SizeWE:
                    return SizeWECursor;

                case DiagramCursor.HoverSegmentPointNS:
                case DiagramCursor.SizeNS:
                    return SizeNSCursor;

                case DiagramCursor.HoverSegmentPointNESW:
                case DiagramCursor.SizeNESW:
                    return SizeNESWCursor;

                case DiagramCursor.HoverSegmentPointNWSE:
                case DiagramCursor.SizeNWSE:
                    return SizeNWSECursor;

                case DiagramCursor.HoverParameter:
                    return SizeAllCursor;

                case DiagramCursor.ChangeParameter:
                    return CrossCursor;

                case DiagramCursor.HoverRotation:
                    return HoverRotationCursor;

                case DiagramCursor.Rotation:
                    return RotationCursor;

                case DiagramCursor.HoverConnectorPoint:
                    return SizeAllCursor;

                case DiagramCursor.MoveConnectorPoint:
                    return CrossCursor;

                case DiagramCursor.HoverFreeConnectorSource:
                    return DrawFreeConnectorCursor;

                case DiagramCursor.HoverConnectedConnectorSource:
                    return DrawConnectedConnectorCursor;

                // This is the only case backed by the system Hand cursor rather than a loaded
                // file.
                case DiagramCursor.ClickBindingEditor:
                    return Cursors.Hand;

                case DiagramCursor.HandPreview:
                    return HandPreviewCursor;

                case DiagramCursor.HandDragPreview:
                    return HandDragPreviewCursor;

                case DiagramCursor.DragRemove:
                    return DragRemoveCursor;
            }
            // Any DiagramCursor value without a case above reaches this line and throws instead of
            // returning a cursor.
            throw new System.InvalidOperationException();
        }
    }
}
