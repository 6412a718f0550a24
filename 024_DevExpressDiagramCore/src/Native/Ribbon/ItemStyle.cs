/*
 * Item display styles: default, large, and small with or without text.
 */
namespace DevExpress.Diagram.Core.Native.Ribbon {
    public enum ItemStyle {
        Default,
        Large,
        SmallWithText,
        SmallWithoutText
    }
}
