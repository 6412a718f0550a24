/*
 * Shared adorners that are refreshed from any number of data items, or cleared.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface ISharedAdoners<TData> {
        void Update(params TData[] items);
        void Clear();
    }
}
