namespace DevExpress.Xpf.Diagram {
    using System.Windows.Input;
    using DevExpress.Diagram.Core.Native;

    /// <summary>
    /// Maps editor interaction states to WPF cursors. Every cursor file loads once, on the class's
    /// first use. An exception from any load fails the type initializer, so every later call fails
    /// too.
    /// </summary>
    public static class DiagramCursors {
        /// <summary>
        /// Default maps to null, so the element sets no cursor of its own and WPF falls back to the
        /// inherited one.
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

        static Cursor GetCursor(string name) {
            return new Cursor(DiagramCursorExtensions.GetCursorStream(name));
        }

        /// <summary>
        /// Several states share one cursor. For example, Pen, Pencil, ConnectorSource and
        /// ConnectionSource all give the cross. DragHand uses the system hand cursor instead of a
        /// loaded file.
        /// </summary>
        public static Cursor ToCursor(this DiagramCursor cursor) {
            switch (cursor) {
                case DiagramCursor.Default:
                    return DefaultCursor;

                case DiagramCursor.No:
                    return NoCursor;

                case DiagramCursor.DragCopy:
                case DiagramCursor.DragCopySingle:
                    return CopyCursor;

                case DiagramCursor.DragMove:
                    return MoveCursor;

                case DiagramCursor.Pen:
                case DiagramCursor.Pencil:
                    return CrossCursor;

                case DiagramCursor.ChangeWidth:
                case DiagramCursor.ChangeEdgeWidth:
                    return SizeWECursor;

                case DiagramCursor.ChangeHeight:
                case DiagramCursor.ChangeEdgeHeight:
                    return SizeNSCursor;

                case DiagramCursor.ChangeMainDiagonal:
                case DiagramCursor.ChangeEdgeMainDiagonal:
                    return SizeNESWCursor;

                case DiagramCursor.ChangeOppositeDiagonal:
                case DiagramCursor.ChangeEdgeOppositeDiagonal:
                    return SizeNWSECursor;

                case DiagramCursor.ChangeLocation:
                    return SizeAllCursor;

                case DiagramCursor.ConnectorSource:
                    return CrossCursor;

                case DiagramCursor.HoveredRotation:
                    return HoverRotationCursor;

                case DiagramCursor.PointRotation:
                    return RotationCursor;

                case DiagramCursor.ChangePoint:
                    return SizeAllCursor;

                case DiagramCursor.ConnectionSource:
                    return CrossCursor;

                case DiagramCursor.DrawFreeConnector:
                    return DrawFreeConnectorCursor;

                case DiagramCursor.DrawConnectedConnector:
                    return DrawConnectedConnectorCursor;

                case DiagramCursor.DragHand:
                    return Cursors.Hand;

                case DiagramCursor.HandPreview:
                    return HandPreviewCursor;

                case DiagramCursor.HandDragPreview:
                    return HandDragPreviewCursor;

                case DiagramCursor.DragRemove:
                    return DragRemoveCursor;
            }
            // Only reached for a state with no case above, so every new DiagramCursor value needs
            // a mapping here.
            throw new System.InvalidOperationException();
        }
    }
}
