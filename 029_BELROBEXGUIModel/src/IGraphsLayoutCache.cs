/*
 * Stores, removes and looks up GraphLayoutInfo by graph name, and holds a settable default layout
 * name alongside a read-only DefaultLayoutNameCached flag.
 */
namespace BELROBEX.GUIModel
{
    public interface IGraphsLayoutCache
    {
        string DefaultLayoutName { get; set; }
        bool DefaultLayoutNameCached { get; }

        void AddGraphLayoutInfo(string graphName, GraphLayoutInfo graphLayoutInfo);
        void RemoveGraphLayoutInfo(string graphName);
        GraphLayoutInfo GetGraphLayoutInfo(string graphName);
        bool ContainsGraphLayoutInfo(string graphName);
        void Clear();
    }
}
