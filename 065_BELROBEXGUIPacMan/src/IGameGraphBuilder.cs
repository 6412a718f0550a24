/*
 * Declares a single method that builds a game graph, given the parent drawing visual.
 */
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan {
    internal interface IGameGraphBuilder {
        GameGraph BuildGameGraph(DrawingVisual parentVisual);
    }
}
