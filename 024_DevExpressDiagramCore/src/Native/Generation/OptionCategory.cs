/*
 * Categories for options: default, view, behavior, connectors, four layout kinds, and export.
 */
namespace DevExpress.Diagram.Core.Native.Generation {
    public enum OptionCategory {
        Default,
        View,
        Behavior,
        Connector,
        TreeLayout,
        SugiyamaLayout,
        TipOverTreeLayout,
        CircularLayout,
        Export
    }
}
