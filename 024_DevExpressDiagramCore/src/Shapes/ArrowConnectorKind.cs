/*
 * Arrow connector positions: left, right and center.
 */
namespace DevExpress.Diagram.Core.Shapes {
    public enum ArrowConnectorKind {
        Left,
        Right,
        Center
    }
}
