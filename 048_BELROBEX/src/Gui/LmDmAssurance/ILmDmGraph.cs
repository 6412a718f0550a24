/*
 * Operations a view uses to draw a service graph, mark selectable nodes, highlight or follow a
 * route, and label the measurement's source and destination nodes.
 */
using System.Collections.Generic;
using BELROBEX.GuiRD;
using BELROBEX.LmDmWizard;

namespace BELROBEX.Gui.LmDmAssurance
{
    public interface ILmDmGraph
    {
        void DrawInitGraph();
        void Layout();
        void NodesSelectable(List<IElement> edgeNodes);
        void RouteSelected(RouteBetweenNodes routeInfo, bool selected);
        void RouteFollowMe(RouteBetweenNodes routeInfo, bool followMe);
        void AddMeasurementInfo();
        /// <summary>
        /// LmDmGraph treats sourceDest 0 as the source node and any other value as the destination.
        /// </summary>
        void AddSourceDestIcon(IElement element, int sourceDest);
        void RemoveSourceDestIcon(IElement element);
    }
}
