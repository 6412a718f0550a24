using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What a wizard page or monitor shows in its graph (IViewContent, created by the application's
    /// AppControlFactory.CreateContent): written from those callers. The page adds nodes, ports, LANs (connections)
    /// and services; a service or LAN brings its ports and LANs (its children in the model) with it, and a port its
    /// node. The page keeps the properties it shows per element here too.
    /// </summary>
    public class ViewContent : IViewContent
    {
        private readonly List<IElement> elements = new List<IElement>();
        private readonly Dictionary<IElement, List<GuiBaseContent>> properties = new Dictionary<IElement, List<GuiBaseContent>>();

        public IElement TheElement { get; set; }

        public void ContentClear()
        {
            elements.Clear();
            properties.Clear();
        }

        public void ContentAddElements<T>(List<T> elementList) where T : IElement
        {
            foreach (var element in elementList)
            {
                ContentAddElement(element);
            }
        }

        public bool ContentAddElement(IElement element)
        {
            if (element == null || elements.Contains(element))
            {
                return false;
            }
            elements.Add(element);
            return true;
        }

        public bool ContentRemoveElement(IElement element)
        {
            properties.Remove(element);
            return elements.Remove(element);
        }

        public List<IElement> ContentGetNodes()
        {
            return AllElements().Select(element => element is Port ? element.GetNode() : element)
                .Where(element => element is ConfiguredNode || element is MeasuredNode).Distinct().ToList();
        }

        public bool ContentContainElement(IElement element)
        {
            return AllElements().Contains(element) || ContentGetNodes().Contains(element);
        }

        public List<IElement> ContentGetElans()
        {
            return AllElements().Where(element => element is Connection).ToList();
        }

        public List<IElement> ContentGetPorts(IElement node)
        {
            return ContentGetPorts().Where(port => Equals(port.GetNode(), node)).ToList();
        }

        /// <summary>
        /// The location is the side of the node the graph draws the ports on; every port of the node is taken.
        /// </summary>
        public List<IElement> ContentGetPorts(IElement node, PortLocation location)
        {
            return ContentGetPorts(node);
        }

        public List<IElement> ContentGetPorts()
        {
            return AllElements().Where(element => element is Port).ToList();
        }

        /// <summary>
        /// The ports the page adds (those of the LAN it creates), drawn on the given side of their nodes.
        /// </summary>
        public List<IElement> ContentGetNewPortsAnd(PortLocation location)
        {
            return ContentGetPorts();
        }

        public void ContentAddProperties(IElement element, List<GuiBaseContent> elementProperties)
        {
            properties[element] = elementProperties;
        }

        public void ContentAddProperty(IElement element, GuiBaseContent guiBaseContent)
        {
            ContentGetProperties(element).Add(guiBaseContent);
        }

        public List<GuiBaseContent> ContentGetProperties(IElement element)
        {
            List<GuiBaseContent> elementProperties;
            if (!properties.TryGetValue(element, out elementProperties))
            {
                properties[element] = elementProperties = new List<GuiBaseContent>();
            }
            return elementProperties;
        }

        /// <summary>
        /// The elements added, each service and LAN followed by its children (ports, LANs) and theirs.
        /// </summary>
        private List<IElement> AllElements()
        {
            var all = new List<IElement>();
            foreach (var element in elements)
            {
                AddWithChildren(element, all);
            }
            return all;
        }

        private static void AddWithChildren(IElement element, List<IElement> all)
        {
            if (all.Contains(element))
            {
                return;
            }
            all.Add(element);
            if (element is Service || element is Connection)
            {
                MethodResult result = MethodResult.OK;
                foreach (var child in element.GetListChildren(ref result))
                {
                    AddWithChildren(child, all);
                }
            }
        }
    }
}
