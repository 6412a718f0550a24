/*
 * Drives a graph view of elements. It adds, removes, changes, enables and selects element nodes,
 * and attaches content controls or yFiles port styles to them. It can also recolor nodes and
 * manage legend entries and notification text. Through the RequestInit event, the view model
 * signals its listeners that it needs initializing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace BELROBEX.GuiRD
{
    public interface IGraphControlVM
    {
        event EventHandler RequestInit;

        void GraphAddElements(List<IElement> elements);
        void GraphAddElements(IElement element, List<IElement> elements);
        void GraphAddElement(IElement element);
        void GraphAddElement(IElement element, PortLocation location);
        void GraphRemoveElement(IElement element);
        /// <summary>
        /// Applies an ElementAction (Add, Remove or UpdateToRemove) to a child under its parent.
        /// </summary>
        void GraphChangeElement(IElement parent, IElement child, ElementAction action);
        void GraphChangeElement(IElement element, List<IElement> elements);
        /// <summary>
        /// Builds a temporary element of the given runtime type for the listed elements.
        /// </summary>
        void GraphCreateTempElement(Type type, List<IElement> elements);
        void GraphEnableElement(IElement element, bool enable);
        void GraphSelectElement(IElement element);
        void GraphClearSelection();
        void RemoveGraphModel();
        void FitGraph();

        void AddElementContent(IElement element, BaseContentControl contentControl, bool updateSize = true);
        void ClearElementContent(IElement element);
        void AddElementExtraContent(IElement element, BaseContentControl contentControl);
        void AddElementContent(IElement element, yWorks.yFiles.UI.Model.IPortLocationModelParameter portLocationModelParameter, yWorks.yFiles.UI.Drawing.IPortStyle protocolStyle);
        bool ElementInGraph(IElement element);
        /// <summary>
        /// Both extras default to null, so a caller can pass just one of them.
        /// </summary>
        void SetElementExtra(IElement element, IExtraVisual extra = null, IColorVisual newBrush = null);
        void SetElementColor(IElement element, Brush brush);

        /// <summary>
        /// This overload returns a Brush for the legend text; the other takes an icon view model
        /// and returns nothing.
        /// </summary>
        Brush AddLegend(string legendText);
        void AddLegend(IconControlViewModel content, string legendText);
        void ClearLegend();
        void AddNotification(string notificationText);
        void RemoveNotification(string notificationText);
    }
}
