/*
 * Event data where handlers set a cache key for an item's editable properties.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramCustomGetEditableItemPropertiesCacheKeyEventArgs {
        IDiagramItem Item { get; }
        object CacheKey { get; set; }
    }
}
