/*
 * Page category kinds: default or custom.
 */
namespace DevExpress.Diagram.Core.Native.Ribbon {
    public enum PageCategoryType {
        Default,
        Custom
    }
}
