/*
 * Point kinds: absolute or relative coordinates.
 */
namespace DevExpress.Diagram.Core.Shapes {
    public enum PointKind {
        Absolute,
        Relative
    }
}
