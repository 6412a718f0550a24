/*
 * Covariant finder that returns one item of type T.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IItemFinder<out T> {
        T FindItem();
    }
}
