/*
 * Manages named graph layouts and a default layout, exposing an IGraphsLayoutCache and two change
 * events; most calls return a bool outcome.
 */
using System;

namespace BELROBEX.GUIModel
{
    public interface IGraphsLayoutService
    {
        IGraphsLayoutCache Cache { get; }

        event EventHandler<GraphChangedEventArgs> DefaultGraphChanged;
        event EventHandler<GraphChangedEventArgs> GraphLayoutChanged;

        bool SaveLayout(string layoutName, GraphLayoutInfo graphLayoutInfo, bool persist);
        GraphLayoutInfo LoadLayout(string layoutName);
        bool RenameLayout(string oldLayoutName, string newLayoutName);
        bool RemoveLayout(string layoutName);
        bool SetDefaultLayout(string layoutName, bool persist);
        /// <summary>
        /// Follows the try pattern: the bool return comes with the layout name as an out value.
        /// </summary>
        bool GetDefaultLayout(out string layoutName);
        bool HasDefaultLayout();
    }
}
