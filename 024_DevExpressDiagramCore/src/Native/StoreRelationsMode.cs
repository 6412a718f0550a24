/*
 * Two ways to store relations: relative to the diagram or to the items being serialized.
 */
namespace DevExpress.Diagram.Core.Native {
    public enum StoreRelationsMode {
        RelativeToDiagram,
        RelativeToSerializingItems,
    }
}
