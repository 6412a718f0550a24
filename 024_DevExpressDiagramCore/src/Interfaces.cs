/*
 * Declares the contracts through which the diagram core works with adorners, style providers, data
 * binding behaviours, command objects and connector overlays. Implementations come from elsewhere.
 * The data binding contract is the largest: it exposes item and connector sources, factories and
 * one Raise method per generation, update and layout step.
 */
namespace DevExpress.Diagram.Core {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Diagram.Core.Native.Generation;
    using DevExpress.Diagram.Core.TypeConverters;
    using DevExpress.Utils.Serializing;
    public interface IAdorner {
        Rect Bounds { get; set; }
        double Angle { get; set; }
        void Destroy();
        void MakeTopmost();
    }
    /// <summary>
    /// The class constraint makes T a reference type, so Model may be null.
    /// </summary>
    public interface IAdorner<T> : IAdorner where T : class {
        T Model { get; }
    }
    public interface ICustomStyleProvider {
        IDiagramItemStyle GetStyle(IDiagramItem item, object id);
    }
    public interface IChildrenSelector {
        IEnumerable<object> GetChildren(object parent);
    }
    public interface IDataBindingBehaviorBase {
        string KeyMember { get; }
        IEnumerable ItemsSource { get; }
        bool ClearExistingItems { get; }
        ConnectorsZOrder ConnectorsZOrder { get; }
        IDiagramControl Diagram { get; }
        IDiagramControl TemplateDiagram { get; }
        IDiagramControl CreateDiagram();
        ItemStylePair<IDiagramItem> CreateItem(object dataItem);
        ItemStylePair<IDiagramConnector> CreateConnector(object fromDataItem, object toDataItem);
        IDiagramItemStyle GetSimpleItemStyle(object dataItem);
        IDiagramItemStyle CreateDataContextStyle(object dataItem);
        /// <summary>
        /// The item is passed by ref, so an implementation can replace it and the caller then holds
        /// the new instance; RaiseGenerateConnector works the same way.
        /// </summary>
        void RaiseGenerateItem(ref IDiagramItem item, object dataObject, [EventArgsMember(Modifier.Private)]DataBindingControllerBase controller);
        void RaiseUpdateItem(IDiagramItem item, object dataObject);
        void RaiseGenerateConnector(ref IDiagramConnector connector, object dataObject, object from, object to, [EventArgsMember(Modifier.Private)]DataBindingControllerBase controller);
        void RaiseUpdateConnector(IDiagramConnector connector, object dataObject, object from, object to);
        /// <summary>
        /// The default layout arrives as an Action next to the items and connectors, and the call
        /// returns a HandledEventResult.
        /// </summary>
        HandledEventResult RaiseCustomLayoutItems(IEnumerable<IDiagramItem> items, IEnumerable<IDiagramConnector> connectors, [EventArgsMember(Modifier.Private)]Action defaultLayoutAction);
        void RaiseItemsGenerated(IEnumerable<IDiagramItem> generatedItems, IEnumerable<IDiagramConnector> generatedConnectors);
        Action<IDiagramControl, IEnumerable<IDiagramItem>> GetApplyLayoutMethod();
        bool ReadyToPopulateItems(IDiagramControl diagram);
        /// <summary>
        /// CanRefresh is read-only here; SetCanRefresh is the contract's only member that changes
        /// it.
        /// </summary>
        bool CanRefresh { get; }
        void SetCanRefresh(bool canRefresh);
    }
    public interface IDataBindingBehavior : IDataBindingBehaviorBase {
        IEnumerable ConnectorsSource { get; }
        string ConnectorFromMember { get; }
        string ConnectorToMember { get; }
        DiagramLayoutKind LayoutKind { get; }
    }
    public interface ICommandHandlers {
        void Destroy();
    }
    /// <summary>
    /// Attach and Detach take the same diagram, so a behaviour is bound to a diagram and unbound
    /// from it explicitly.
    /// </summary>
    internal interface IBehavior {
        void Attach(IDiagramControl diagram);
        void Detach(IDiagramControl diagram);
    }
    public interface ICommandHotKeys {
        void Destroy();
    }
    public interface IConnectorMovePointAdorner {
        void Update(ShapeGeometry shape);
    }
    public interface IConnectorSelectionPartAdorner {
        void Update(ShapeGeometry shape);
    }
    public interface IConnectorAdorner {
        /// <summary>
        /// Takes the whole connector state in one call: the end points, middle points, both
        /// connection flags, curvature, the three drag permissions and the segments.
        /// </summary>
        void Update(Point beginPoint, Point endPoint, Point[] points, bool isBeginPointConnected, bool isEndPointConnected, bool isConnectorCurved, bool canDragBeginPoint, bool canDragEndPoint, bool canChangeRoute, BrokenLineSegment[] segments);
    }
    public interface IConnectionPointsAdorner {
        void Update(Point[] points);
    }
}
