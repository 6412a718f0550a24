/*
 * Holds the elements and property contents shown in a view for one element. These are nodes, Elans
 * and ports, with ports filterable by node and by north or south location. Adding or removing a
 * single element returns a bool, and property contents are stored per element.
 */
using System.Collections.Generic;

namespace BELROBEX.GuiRD
{
    public interface IViewContent
    {
        IElement TheElement { get; set; }

        void ContentClear();
        /// <summary>
        /// The generic form accepts a list of any IElement subtype without first copying it into a
        /// List&lt;IElement&gt;.
        /// </summary>
        void ContentAddElements<T>(List<T> elements) where T : IElement;
        bool ContentAddElement(IElement element);
        bool ContentRemoveElement(IElement element);
        List<IElement> ContentGetNodes();
        bool ContentContainElement(IElement element);
        List<IElement> ContentGetElans();
        List<IElement> ContentGetPorts(IElement node);
        List<IElement> ContentGetPorts(IElement node, PortLocation location);
        List<IElement> ContentGetPorts();
        List<IElement> ContentGetNewPortsAnd(PortLocation location);
        void ContentAddProperties(IElement element, List<GuiBaseContent> properties);
        void ContentAddProperty(IElement element, GuiBaseContent guiBaseContent);
        List<GuiBaseContent> ContentGetProperties(IElement element);
    }
}
