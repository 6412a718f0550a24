using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph as the wizard pages and monitors use it (IGraphControlVM, created by the application's
    /// AppControlFactory.CreateGraph): written from those callers over the graph's own members. A page fills the
    /// graph when it asks for it (RequestInit, raised when the view has connected the graph control), and draws its
    /// nodes, their ports and the LANs (connections) of its content, with labels, colours and legend entries.
    /// </summary>
    public partial class MyGraphBaseVM : IGraphControlVM
    {
        private static readonly Brush[] legendBrushes = { Brushes.Blue, Brushes.Green, Brushes.Orange, Brushes.Red, Brushes.Purple, Brushes.Brown, Brushes.Teal, Brushes.Magenta };

        /// <summary>
        /// The notes shown over the graph (e.g. a loop the page has found).
        /// </summary>
        public ObservableCollection<string> Notifications { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The labels showing the content each element was given (AddElementContent).
        /// </summary>
        private readonly Dictionary<IElement, List<ILabel>> elementContent = new Dictionary<IElement, List<ILabel>>();

        event EventHandler IGraphControlVM.RequestInit
        {
            add { InitGraphModelDone += value; }
            remove { InitGraphModelDone -= value; }
        }

        public void GraphAddElements(List<IElement> elements)
        {
            foreach (var element in elements)
            {
                ((IGraphControlVM)this).GraphAddElement(element);
            }
        }

        void IGraphControlVM.GraphAddElement(IElement element)
        {
            var connection = element as Connection;
            if (connection != null)
            {
                // A LAN is drawn through its connection info, as the network view shows a connection.
                if (connection.ConnectionInfoFromDataHandler != null && !ElementsXInGraph.ContainsKey(connection))
                {
                    AddConnectionInfo(connection.ConnectionInfoFromDataHandler, new AddInfo { AsConnectionForNetwork = true });
                    ElementsXInGraph.Add(connection, new List<IModelItem>());
                }
            }
            else if (element is Service)
            {
                AddServiceInfo(element);
            }
            else
            {
                GraphAddElement(element);
            }
        }

        void IGraphControlVM.GraphAddElement(IElement element, PortLocation location)
        {
            GraphAddElements(element.GetNode(), new List<IElement> { element });
        }

        void IGraphControlVM.GraphRemoveElement(IElement element)
        {
            var connection = element as Connection;
            if (connection != null)
            {
                if (connection.ConnectionInfoFromDataHandler != null && ElementsXInGraph.ContainsKey(connection))
                {
                    RemoveConnectionInfo(connection.ConnectionInfoFromDataHandler);
                    ElementsXInGraph.Remove(connection);
                }
            }
            else if (element is Service)
            {
                RemoveServiceInfo(element);
            }
            else
            {
                GraphRemoveElement(element);
            }
        }

        public void GraphChangeElement(IElement parent, IElement child, ElementAction action)
        {
            if (action == ElementAction.Add)
            {
                GraphAddElements(parent, new List<IElement> { child });
            }
            else
            {
                ((IGraphControlVM)this).GraphRemoveElement(child);
            }
        }

        /// <summary>
        /// Adds the given children (ports) of the element that are not drawn yet.
        /// </summary>
        public void GraphChangeElement(IElement element, List<IElement> elements)
        {
            GraphAddElements(element, elements.FindAll(child => !ElementInGraph(child)));
        }

        /// <summary>
        /// Draws a LAN of the given type that is not created yet (a cloud) joined to the nodes of the given ports.
        /// </summary>
        public void GraphCreateTempElement(Type type, List<IElement> elements)
        {
            var lanNode = ItsGraphVM.CreateNode(new yWorks.Canvas.Geometry.Structs.RectD(0, yCreateNode, 100, 100), MyStyles.CloudNodeStyle(), new ModelItemTag(type.Name));
            yCreateNode += 20;
            var edgeStyle = new PolylineEdgeStyle(new Pen(Brushes.Gray, 2));
            foreach (var port in elements)
            {
                IModelItem nodeView = null;
                if (GetElementFromGraph(port.GetNode(), ref nodeView) && nodeView is INode)
                {
                    ItsGraphVM.CreateEdge((INode)nodeView, lanNode, edgeStyle, new ModelItemTag(port));
                }
            }
        }

        public void GraphEnableElement(IElement element, bool enable)
        {
            IModelItem view = null;
            if (GetElementFromGraph(element, ref view) && view.Tag is DefaultElementTag)
            {
                ((DefaultElementTag)view.Tag).NodeEnabledStatus = enable;
                InvalidateDisplays();
            }
        }

        public void GraphSelectElement(IElement element)
        {
            IModelItem view = null;
            if (ItsGraphControl != null && GetElementFromGraph(element, ref view))
            {
                ItsGraphControl.Selection.SetSelected(view, true);
            }
        }

        public void GraphClearSelection()
        {
            ItsGraphControl?.Selection.Clear();
        }

        public void FitGraph()
        {
            ItsGraphControl?.FitGraphBounds();
        }

        /// <summary>
        /// Shows the content (a label, an icon) beside the element; no content takes the element's content away.
        /// </summary>
        public void AddElementContent(IElement element, BaseContentControl contentControl, bool updateSize = true)
        {
            ClearElementContent(element);
            if (contentControl != null)
            {
                AddElementExtraContent(element, contentControl);
            }
        }

        public void ClearElementContent(IElement element)
        {
            List<ILabel> labels;
            if (element == null || !elementContent.TryGetValue(element, out labels))
            {
                return;
            }
            foreach (var label in labels)
            {
                // A label the graph no longer holds went with the graph model.
                if (ItsGraphVM.Contains(label))
                {
                    ItsGraphVM.Remove(label);
                }
            }
            elementContent.Remove(element);
        }

        /// <summary>
        /// Shows the content beside the element (a port's beside its node), with what the element shows already.
        /// </summary>
        public void AddElementExtraContent(IElement element, BaseContentControl contentControl)
        {
            IModelItem view = null;
            if (!GetElementFromGraph(element, ref view))
            {
                return;
            }
            ILabelStyle labelStyle = new MyBaseControlLabelStyle();
            var labelTag = new BaseControlLabelTag(labelStyle, contentControl);
            ILabel label;
            if (view is IEdge)
            {
                label = ItsGraphVM.AddLabel((IEdge)view, yWorks.yFiles.UI.LabelModels.NinePositionsEdgeLabelModel.CenterCentered, labelStyle, "", labelTag);
            }
            else
            {
                var node = view as INode ?? (view as IPort)?.Owner as INode;
                if (node == null)
                {
                    return;
                }
                label = ItsGraphVM.AddLabel(node, yWorks.yFiles.UI.LabelModels.FreeNodeLabelModel.Instance.CreateNodeLayoutAnchored(new yWorks.Canvas.Geometry.Structs.PointD(20, 20), 0), labelStyle, "", labelTag);
            }
            List<ILabel> labels;
            if (!elementContent.TryGetValue(element, out labels))
            {
                elementContent[element] = labels = new List<ILabel>();
            }
            labels.Add(label);
        }

        /// <summary>
        /// Draws a port of the given style at the given place on the element's node.
        /// </summary>
        public void AddElementContent(IElement element, IPortLocationModelParameter portLocationModelParameter, IPortStyle protocolStyle)
        {
            IModelItem view = null;
            if (GetElementFromGraph(element.GetNode(), ref view) && view is INode)
            {
                ItsGraphVM.AddPort((INode)view, portLocationModelParameter, protocolStyle, new ModelItemTag(element));
            }
        }

        /// <summary>
        /// Marks the element (e.g. a port with a MAC ACL or an STP role) in the colour of the given visual.
        /// </summary>
        public void SetElementExtra(IElement element, IExtraVisual extra = null, IColorVisual newBrush = null)
        {
            SetElementColor(element, newBrush != null ? newBrush.MainBrush : extra != null ? Brushes.Orange : null);
        }

        public void SetElementColor(IElement element, Brush brush)
        {
            IModelItem view = null;
            if (GetElementFromGraph(element, ref view) && view.Tag is ModelItemTag)
            {
                var tag = (ModelItemTag)view.Tag;
                tag.ElementExtraHighlight = brush != null;
                tag.ExtraHighlightBrush = brush;
                InvalidateDisplays();
            }
        }

        /// <summary>
        /// A legend entry in a colour of its own, which the caller gives the elements it stands for.
        /// </summary>
        public Brush AddLegend(string legendText)
        {
            var brush = legendBrushes[LegendListExtended.Count % legendBrushes.Length];
            LegendListExtended.Add(new LegendListItem("\u25A0", legendText, brush));
            LegendExtendedVisible = true;
            return brush;
        }

        public void AddLegend(IconControlViewModel content, string legendText)
        {
            LegendListExtended.Add(new LegendListItem(content.IconText, legendText, content.Legend));
            LegendExtendedVisible = true;
        }

        public void ClearLegend()
        {
            LegendList.Clear();
            LegendVisible = false;
            LegendListExtended.Clear();
            LegendExtendedVisible = false;
        }

        public void AddNotification(string notificationText)
        {
            if (!Notifications.Contains(notificationText))
            {
                Notifications.Add(notificationText);
            }
        }

        public void RemoveNotification(string notificationText)
        {
            Notifications.Remove(notificationText);
        }
    }
}
