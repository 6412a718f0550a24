/*
 * Glyph image formats: PNG or SVG.
 */
namespace DevExpress.Diagram.Core.Native.Ribbon {
    public enum GlyphFormat {
        Png,
        Svg
    }
}
