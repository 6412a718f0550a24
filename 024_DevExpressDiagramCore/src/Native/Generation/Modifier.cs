/*
 * Three access levels, as plain values that cannot be combined.
 */
namespace DevExpress.Diagram.Core.Native.Generation {
    public enum Modifier {
        Private,
        Internal,
        Protected
    }
}
