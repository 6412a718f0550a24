using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.Layout;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph view model: the graph, its elements and their layout, as the layouts and mini apps use it.
    /// </summary>
    public interface IMyGraphBase : IDisposable
    {
        event EventHandler InitGraphModelDone;
        event EventHandler LayoutEvent;
        event EventHandler GraphSelectionChanged;
        System.Collections.ObjectModel.ObservableCollection<string> LegendList { get; set; }
        System.Collections.ObjectModel.ObservableCollection<LegendListItem> LegendListExtended { get; set; }
        bool LegendVisible { get; set; }
        bool LegendExtendedVisible { get; set; }
        bool CreatedOtherLayout { get; set; }
        bool EditIsChecked { get; set; }
        ICommand EditModeCommand { get; set; }
        void GraphRemoveAllIcons();
        void AddConnection(ConnectionInfo connectionInfo, MyGraphBaseVM.AddInfo addInfo = null);
        AutomatableGraphControl ItsGraphControl { get; set; }
        IGraph ItsGraphVM { get; }
        ILayoutBase MyLayout { get; set; }
        GraphEditorInputMode EditorInputMode { get; }
        GraphViewerInputMode ViewerInputMode { get; }
        IMapper<INode, ModelItemTag> NodeTagMapping { get; }
        bool SameGraphControlOnReload { get; set; }
        bool LayoutAndSaveNewElementsOnReload { get; set; }
        bool ViewIsChecked { get; set; }
        ICommand GraphClickCommand { get; set; }
        ICommand FitCommand { get; }
        ICommand RerenderCommand { get; }
        void DoCustomLayoutNetwork(ILayouter layout, int animationTime = 200, bool fitsGraphBounds = true);
        void DrawDefaultView(bool layoutAndSaveNewElements = true);
        bool SaveView(bool setAsDefaultLayout);
        void InvalidateDisplays();
        void RemoveGraphModel();
        void RemoveGraphView();
        bool GraphAddElement(IElement element);
        bool GraphAddElement(IElement element, ref IModelItem item);
        void GraphAddElements(IElement element, List<IElement> elements);
        bool GraphRemoveElement(IElement element);
        ILabel GraphAddIcon(IElement element, MyIconLabelStyle style);
        void GraphRemoveIcon(IElement element);
        void GraphUpdateIcon(IElement element, ILabelStyle style);
        Dictionary<IElement, IModelItem> ElementsInGraph { get; }
        bool ElementInGraph(IElement element);
        bool GetElementFromGraph(IElement element, ref IModelItem elementView);
        bool GetElementPairFromGraph(IElement element1, IElement element2, ref IModelItem elementView);
        bool GetElementXFromGraph(IElement element, ref List<IModelItem> elementViews);
        bool GetElementXFollowMeFromGraph(IElement element, ref List<IModelItem> elementViews);
        void ZoomInOnElement(IElement element);
        void AddConnectionInfo(ConnectionInfo connectionInfo, MyGraphBaseVM.AddInfo addInfo = null);
        void AddServiceInfo(IElement element, MyGraphBaseVM.AddInfo addInfo = null);
        void RemoveServiceInfo(IElement element);
        void RemoveConnectionInfo(ConnectionInfo connectionInfo, bool redundant = false, bool enableNodes = true, bool asConnectionInNetwork = false);
        void AddConnectionFollowMeInfo(IElement element);
        void RemoveConnectionFollowMeInfo(IElement element);
        void AddServiceFollowMeInfo(IElement element);
        // Read by the service wizard's graph info (GuiServiceInfo), as MyGraphBaseVM declares them.
        IGroupedGraph ItsGroupedGraph { get; }
        IMapper<INode, ILayouter> GroupLayouterId { get; set; }
        IMapper<INode, bool> PartialNodeLayouter { get; set; }
        IMapper<INode, bool> ComponentNodeLayouter { get; set; }
        IMapper<IEdge, PortConstraint> TargetPortMapper { get; set; }
        IMapper<IEdge, PortConstraint> SourcePortMapper { get; set; }
        IMapper<IEdge, bool> PartialBusLayouter { get; set; }
        IMapper<IEdge, yWorks.yFiles.Layout.Hierarchic.Incremental.EdgeLayoutDescriptor> EdgeDescriptorMapper { get; set; }
        ILabelStyle PortLabelStyle { get; set; }
        void UpdateElementsInGraph(IElement element, IModelItem modelItem = null);
        void RemoveServiceFollowMeInfo(IElement element);
    }
}
