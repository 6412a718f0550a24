/*
 * Host that adds, removes, or inserts diagram items at an index.
 */
namespace DevExpress.Diagram.Core.Native
{
    public interface IItemsHost
    {
        void Add(IDiagramItem item);
        void Remove(IDiagramItem item);
        void Insert(int index, IDiagramItem item);
    }
}
