/*
 * Generates diagram shapes and connectors from a bound data source. The behavior supplies the
 * sources, template diagram, settings and events. The controller wraps each source as an
 * IBindingList and listens to ListChanged: on ItemChanged it refreshes the matching items, and on
 * other structural changes it rebuilds everything. A rebuild removes the items it created earlier,
 * recognised by styles from its own style provider. It then creates one item per data object and
 * one connector per resolvable connection, adds them and runs automatic layout. Between BeginInit
 * and EndInit, rebuilds are postponed and run once the lock is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
    public abstract class DataBindingControllerBase {
        protected readonly IDataBindingBehaviorBase behavior;
        readonly ICustomStyleProvider styleProvider;
        PostponedAction<bool> populateAction;
        /// <summary>
        /// Last-resort shape factory: PopulateDiagramCore uses this rectangle tool only when
        /// neither the event, the behavior nor the template diagram supplies an item.
        /// </summary>
        static readonly ItemTool DefaultTool = new ShapeTool(BasicShapes.Rectangle);
        /// <summary>
        /// These list changes only alter the element schema, so OnItemsSourceChangedCore ignores
        /// them instead of rebuilding.
        /// </summary>
        static readonly ListChangedType[] PropertyDescriptorListChangeTypes = new[]{ 
            ListChangedType.PropertyDescriptorChanged, ListChangedType.PropertyDescriptorAdded,
            ListChangedType.PropertyDescriptorDeleted
        };
        #region inner classes
        protected abstract DiagramLayoutKind LayoutKind { get; }

        #endregion
        #region builder
        protected abstract IDataProvider CreateProvider();
        /// <summary>
        /// The returned accessor ignores the item and looks the style up by id alone, so every item
        /// carrying the same id resolves to the same cached style.
        /// </summary>
        static Func<IDiagramItem, TStyleId, IDiagramItemStyle> GetStyleAccessor<TStyleId>(Dictionary<TStyleId, IDiagramItemStyle> styleCache) where TStyleId : class {
            return (item, id) => styleCache.GetValueOrDefault(id);
        }
        /// <summary>
        /// Stores the style under the key, replacing any earlier entry, and tags the item with the
        /// key. Two data objects with the same key therefore both resolve to the style registered
        /// last. A null style throws before anything is changed.
        /// </summary>
        static void ApplyAndRegisterStyleByKey<TKey>(IDiagramItem item, IDiagramItemStyle style, TKey key, Dictionary<TKey, IDiagramItemStyle> cache) {
            Guard.ArgumentNotNull(style, "style");
            cache[key] = style;
            item.Styles().AddStyleId(key);
        }
        #endregion

        protected IDiagramControl Diagram { get { return behavior.Diagram; } }
        protected readonly Dictionary<ItemStyleId, IDiagramItemStyle> keyToStyleMap = new Dictionary<ItemStyleId, IDiagramItemStyle>();
        protected readonly Dictionary<ConnectorStyleId, IDiagramItemStyle> connectionKeysToItemsMap = new Dictionary<ConnectorStyleId, IDiagramItemStyle>();
        public DataBindingControllerBase(IDataBindingBehaviorBase behavior) {
            this.behavior = behavior;
            // The postponed action runs PopulateDiagramCore at once unless the locker is locked.
            // While locked, it is deferred until EndInit calls DoIfPostponed.
            this.populateAction = new PostponedAction<bool>(this.PopulateDiagramCore, () => this.locker.IsLocked);
            // One provider answers both id types. Items holding a style from it are what
            // GetOwnItems treats as generated by this controller.
            this.styleProvider = CustomStyleProvider.Combine(
                CustomStyleProvider.Create<ItemStyleId>(GetStyleAccessor(keyToStyleMap)),
                CustomStyleProvider.Create<ConnectorStyleId>(GetStyleAccessor(connectionKeysToItemsMap))
                );
        }
        public void OnAttached() {
            Diagram.Controller.RegisterStyleProvider(styleProvider);
            this.PopulateDiagram(true);
        }
        DiagramLocker locker = new DiagramLocker();
        internal void BeginInit() {
            locker.Lock();
        }
        /// <summary>
        /// Unlocks first, so the lock condition given to populateAction is already false when the
        /// deferred population runs.
        /// </summary>
        internal void EndInit() {
            locker.Unlock();
            populateAction.DoIfPostponed();
        }
        internal void PopulateDiagram(bool canRaiseRegenerateItemsEvent) {
            populateAction.DoOrPostpone(canRaiseRegenerateItemsEvent);
        }
        protected IBindingList ListItemsSource { get; private set; }
        /// <summary>
        /// Detaches from the previous list before replacing it, so a replaced source no longer
        /// triggers rebuilds. A null source removes the generated items instead of rebuilding.
        /// </summary>
        internal void OnItemsSourceChanged() {
            ListItemsSource.Do(x => x.ListChanged -= this.OnItemsSourceChanged);
            ListItemsSource = GetListSource(behavior.ItemsSource);
            if(ListItemsSource == null)
                this.ClearOwnItems();
            else {
                this.PopulateDiagram(true);
            }
            ListItemsSource.Do(x => x.ListChanged += this.OnItemsSourceChanged);
        }
        /// <summary>
        /// Normalises any enumerable to an IBindingList. A BindingList&lt;T&gt; is returned as it
        /// is, a List&lt;T&gt; is adapted directly, and a non-list enumerable is first wrapped by
        /// EnumerableObservableWrapper and then adapted. A null source gives null.
        /// </summary>
        protected static IBindingList GetListSource(IEnumerable source) {
            if(source == null)
                return null;
            var observableList = source as IList ?? new EnumerableObservableWrapper<object>(source);
            if(observableList is IBindingList)
                return (IBindingList)observableList;
            return BindingListAdapterBase.CreateFromList(observableList, ItemPropertyNotificationMode.PropertyChanged);
        }
        IEnumerable<IDiagramItem> GetOwnItems() {
            return Diagram.Items().Where(x => x.Styles().HasStyleFromProvider(styleProvider));
        }
        internal void SubscribeListEvents(IBindingList source) {
            source.Do(x => x.ListChanged += this.OnItemsSourceChanged);
        }
        internal void UnsubscribeListEvents(IBindingList source) {
            source.Do(x => x.ListChanged -= this.OnItemsSourceChanged);
        }

        /// <summary>
        /// ItemChanged refreshes existing items in place, and every other change rebuilds. Only
        /// Reset lets the rebuild raise the items-generated event, so an ItemAdded rebuilds
        /// silently.
        /// </summary>
        protected void OnItemsSourceChangedCore(object sender, ListChangedEventArgs e, Func<IDiagramItem, object, bool> itemsFilter, Func<IDiagramConnector, object, bool> connectorsFilter) {
            if(PropertyDescriptorListChangeTypes.Contains(e.ListChangedType))
                return;
            if(e.ListChangedType == ListChangedType.ItemChanged) {
                var data = ((IList)sender)[e.NewIndex];
                // A null itemsFilter skips item updates. connectorsFilter has no such check and
                // must be supplied.
                if(itemsFilter != null) {
                    foreach(var item in GetOwnItems().Where(x => itemsFilter.Invoke(x, data)))
                        behavior.RaiseUpdateItem(item, data);
                }
                // Only connectors attached at both ends are refreshed, since the update passes
                // both ends' DataContext.
                foreach(var connector in GetOwnItems().OfType<IDiagramConnector>().Where(x => x.BeginItem != null && x.EndItem != null && connectorsFilter.Invoke(x, data)))
                    behavior.RaiseUpdateConnector(connector, connector.DataContext, connector.BeginItem.DataContext, connector.EndItem.DataContext);
            }
            else
                PopulateDiagram(e.ListChangedType == ListChangedType.Reset);
        }
        void OnItemsSourceChanged(object sender, ListChangedEventArgs e) {
            // Both filters compare DataContext with the changed element by reference. A connector
            // matches when either of its ends is bound to that element.
            this.OnItemsSourceChangedCore(sender, e, (item, data) => item.DataContext == data, (connector, data) => connector.BeginItem.DataContext == data || connector.EndItem.DataContext == data);
        }
        public void OnDetaching() {
            this.ClearOwnItems();
            Diagram.Controller.UnregisterStyleProvider(styleProvider);
        }
        IDiagramControl TemplateDiagram {
            get { return behavior.TemplateDiagram; }
        }
        /// <summary>
        /// Returns a clone of the template item of the requested kind that has the given
        /// TemplateName. When the flag is set, it falls back to the first item of that kind.
        /// Returns null when there is no template diagram or no match.
        /// </summary>
        internal IDiagramItem CreateTemplateItem(string templateName, bool isConnector, bool useFirstItemIfTemplateNameNotFound = false) {
            if(TemplateDiagram == null)
                return null;
            var items = TemplateDiagram.Items().Where(x => (x is IDiagramConnector) == isConnector);
            var item = items.FirstOrDefault(x => x.TemplateName == templateName);
            if(useFirstItemIfTemplateNameNotFound && item == null)
                item = items.FirstOrDefault();
            if(item == null)
                return null;
            var cloneItem = DiagramControlActions.CloneItems(TemplateDiagram, item.YieldToArray()).Single();
            (cloneItem as IDiagramConnector).Do(x => {
                x.Points = null;
            });
            return cloneItem;
        }

        internal void Dispose() { }
        /// <summary>
        /// Without KeyMember, the data object itself is the key. Otherwise the key is the KeyMember
        /// value, with the data object as the fallback when no value is read.
        /// </summary>
        object GetKey(object dataItem) {
            if(behavior.KeyMember == null)
                return dataItem;
            var value = PropertyDescriptorHelper.TryGetValue(dataItem, behavior.KeyMember);
            return value.GetValueOrDefault(dataItem);
        }
        /// <summary>
        /// The handler may set the ref item. The bind style is created either way, and
        /// PopulateDiagramCore moves on to its next fallback when the result is null.
        /// </summary>
        ItemStylePair<IDiagramItem> TryGenerateItemFromEvent(object dataItem) {
            var itemFromEvent = default(IDiagramItem);
            behavior.RaiseGenerateItem(ref itemFromEvent, dataItem, this);
            var style = CreateBindItemStyle(dataItem);
            return itemFromEvent.With(x => x.WithStyle(style));
        }
        ItemStylePair<IDiagramConnector> TryGenerateConnectorFromEvent(ConnectionInfo connection) {
            var connectorFromEvent = default(IDiagramConnector);
            behavior.RaiseGenerateConnector(ref connectorFromEvent, connection.DataObject, connection.From, connection.To, this);
            var style = CreateConnectorBindStyle(connection);
            return connectorFromEvent.With(x => x.WithStyle(style));
        }

        /// <summary>
        /// Combines the data-context style with a callback that raises UpdateItem for this data
        /// object; the second callback is empty.
        /// </summary>
        IDiagramItemStyle CreateBindItemStyle(object dataItem) {
            return DiagramCallBackItemStyle.Combine(
                behavior.CreateDataContextStyle(dataItem),
                new DiagramCallBackItemStyle(item => {
                    this.behavior.RaiseUpdateItem(item, dataItem);
                }, item => { })
            );
        }
        IDiagramItemStyle CreateConnectorBindStyle(ConnectionInfo connection) {
            return DiagramCallBackItemStyle.Combine(
                behavior.CreateDataContextStyle(connection.DataObject),
                new DiagramCallBackItemStyle(item => {
                    this.behavior.RaiseUpdateConnector((IDiagramConnector)item, connection.DataObject, connection.From, connection.To);
                }, item => { })
            );
        }
        /// <summary>
        /// Does nothing without a list source, a diagram, or the behavior's readiness. Inside
        /// LoadDocument it clears previously generated items, creates items and then connectors,
        /// adds them, lays them out and enables refresh. The after-load callback then raises
        /// ItemsGenerated.
        /// </summary>
        void PopulateDiagramCore(bool canRaiseRegenerateItemsEvent) {
            if(this.ListItemsSource == null || Diagram == null)
                return;
            if(!behavior.ReadyToPopulateItems(Diagram))
                return;
            // Declared outside the load callback and pre-initialised so the after-load callback
            // can read what the load callback produced.
            var dataToItemMap = new Dictionary<object, IDiagramItem>();
            var connectors = new List<IDiagramConnector>();
            this.LoadDocument(() => {
                this.ClearOwnItemsCore();
                var provider = this.CreateProvider();
                List<IDiagramItem> items = new List<IDiagramItem>();
                // ToDictionary keys on the data objects themselves, so the same object (or an
                // Equals-equal one) appearing twice throws ArgumentException. Each item comes from
                // the first source that yields one: the event, behavior.CreateItem, the first
                // non-connector template item, then a read-only default rectangle.
                dataToItemMap = provider.Items.Cast<object>().ToDictionary(dataItem => dataItem, dataItem => {
                    var itemFromEvent = TryGenerateItemFromEvent(dataItem);
                    var itemPair = itemFromEvent;
                    if(itemFromEvent == null)
                        itemPair = behavior.CreateItem(dataItem);
                    if(itemPair == null) {
                        var defaultCopyItem = CreateTemplateItem(null, false, true);
                        if(defaultCopyItem != null) {
                            itemPair = defaultCopyItem.WithStyle(CreateBindItemStyle(dataItem));
                        }
                    }
                    if(itemPair == null) {
                        var item = DefaultTool.CreateItem(Diagram, ItemUsage.Diagram);
                        item.CanEdit = false;
                        itemPair = item.WithStyle(DiagramCallBackItemStyle.Combine(
                            behavior.GetSimpleItemStyle(dataItem),
                            CreateBindItemStyle(dataItem)
                        ));
                    }
                    ApplyAndRegisterStyleByKey(itemPair.Item, itemPair.Style, new ItemStyleId(GetKey(dataItem)), keyToStyleMap);
                    items.Add(itemPair.Item);
                    return itemPair.Item;
                });
                // A connection is skipped when either end is null or not among the generated
                // items' data objects. Connectors follow the same fallback chain as items, ending
                // in a read-only straight connector.
                foreach(var connection in provider.GetConnections()) {
                    var from = connection.From;
                    if(from == null)
                        continue;
                    var to = connection.To;
                    if(to == null)
                        continue;
                    var beginItem = dataToItemMap.GetValueOrDefault(from);
                    var endItem = dataToItemMap.GetValueOrDefault(to);
                    if(beginItem == null || endItem == null)
                        continue;
                    var connectorFromEvent = TryGenerateConnectorFromEvent(connection);
                    var connectorPair = connectorFromEvent;
                    if(connectorFromEvent == null)
                        connectorPair = behavior.CreateConnector(from, to);
                    if(connectorPair == null) {
                        var copyConnector = (IDiagramConnector)CreateTemplateItem(null, true, true);
                        if(copyConnector != null) {
                            connectorPair = copyConnector.WithStyle(CreateConnectorBindStyle(connection));
                        }
                    }
                    if(connectorPair == null) {
                        connectorPair = Diagram.CreateConnector().WithStyle(CreateConnectorBindStyle(connection));
                        connectorPair.Item.Type = ConnectorType.Straight;
                        connectorPair.Item.CanEdit = false;
                    }
                    var fromKey = GetKey(from);
                    var toKey = GetKey(to);
                    connectorPair.Item.BeginItem = beginItem;
                    connectorPair.Item.EndItem = endItem;
                    // The style id pairs both end keys, so two connections between the same two
                    // keys share one cache entry.
                    ApplyAndRegisterStyleByKey(connectorPair.Item, connectorPair.Style, new ConnectorStyleId(fromKey, toKey), connectionKeysToItemsMap);
                    connectors.Add(connectorPair.Item);
                }
                // Sets the order in which items and connectors are added: with InFrontOfItems,
                // items go first and connectors after; otherwise connectors go first.
                var itemsWithConnectors = behavior.ConnectorsZOrder == ConnectorsZOrder.InFrontOfItems ?
                    items.Concat<IDiagramItem>(connectors) :
                    connectors.Concat<IDiagramItem>(items);
                foreach(var item in itemsWithConnectors)
                    Diagram.Items().Add(item);
                Diagram.UpdateLayout();
                this.ApplyAutoLayout(dataToItemMap.Values, connectors);
                behavior.SetCanRefresh(true);
            },() => {
                // The same regenerate flag is also passed to LoadDocument as its isFitToPage
                // argument.
                if(canRaiseRegenerateItemsEvent)
                    behavior.RaiseItemsGenerated(dataToItemMap.Values, connectors);
            }, canRaiseRegenerateItemsEvent);
        }
        void ClearOwnItems() {
            this.LoadDocument(this.ClearOwnItemsCore, null, false);
        }
        /// <summary>
        /// Skipped when no diagram is attached. behavior.ClearExistingItems is forwarded to
        /// LoadDocumentCore on each call.
        /// </summary>
        void LoadDocument(Action loadAction, Action afterLoadAction, bool isFitToPage) {
            if(this.Diagram == null)
                return;
            Diagram.LoadDocumentCore(loadAction, behavior.ClearExistingItems, afterLoadAction, isFitToPage);
        }
        void ClearOwnItemsCore() {
            // Snapshotted with ToArray because GetOwnItems lazily enumerates Diagram.Items(),
            // which the loop then modifies.
            var ownItemsList = GetOwnItems().ToArray();
            foreach(var ownItem in ownItemsList)
                Diagram.Items().Remove(ownItem);
            keyToStyleMap.Clear();
            connectionKeysToItemsMap.Clear();
            behavior.SetCanRefresh(false);
        }
        /// <summary>
        /// The default layout is the behavior's own method, or else the one for LayoutKind. It is
        /// handed to the CustomLayoutItems handler as a callback and is also run here when the
        /// handler returns Proceed.
        /// </summary>
        void ApplyAutoLayout(IEnumerable<IDiagramItem> items, IEnumerable<IDiagramConnector> connectors) {
            var applyAutoLayoutMethodCore = new Action(() => {
                var applyAutoLayoutMethod = behavior.GetApplyLayoutMethod() ?? LayoutKind.GetApplyAutoLayoutMethod();
                applyAutoLayoutMethod(Diagram, items.Concat(connectors));
            });
            var customLayoutResult = behavior.RaiseCustomLayoutItems(items, connectors, applyAutoLayoutMethodCore);
            if(customLayoutResult == HandledEventResult.Proceed)
                applyAutoLayoutMethodCore();
        }
    }
    /// <summary>
    /// Pairs a generated item with the style that ApplyAndRegisterStyleByKey registers for it.
    /// </summary>
    public class ItemStylePair<TItem> where TItem : IDiagramItem {
        public readonly TItem Item;
        public readonly IDiagramItemStyle Style;
        public ItemStylePair(TItem item, IDiagramItemStyle style) {
            Item = item;
            Style = style;
        }
    }
    /// <summary>
    /// Variant with a separate connectors source: PlainListDataProvider reads connections from it
    /// using ConnectorFromMember, ConnectorToMember and KeyMember.
    /// </summary>
    public class DataBindingController : DataBindingControllerBase {
        IDataBindingBehavior behavior { get { return (IDataBindingBehavior)base.behavior; } }
        public DataBindingController(IDataBindingBehavior behavior)
            : base(behavior) {
        }
        protected override DiagramLayoutKind LayoutKind { get { return behavior.LayoutKind; } }
        protected override IDataProvider CreateProvider() {
            return new PlainListDataProvider(ListItemsSource, ListConnectorsSource,
                behavior.ConnectorFromMember, behavior.ConnectorToMember, behavior.KeyMember);
        }
        IBindingList ListConnectorsSource { get; set; }
        /// <summary>
        /// Unlike the items source, a null connectors source still triggers a full rebuild.
        /// </summary>
        internal void OnConnectorsSourceChanged() {
            ListConnectorsSource.Do(x => x.ListChanged -= this.OnConnectorsSourceChanged);
            ListConnectorsSource = GetListSource(behavior.ConnectorsSource);
            this.PopulateDiagram(true);
            ListConnectorsSource.Do(x => x.ListChanged += this.OnConnectorsSourceChanged);
        }
        void OnConnectorsSourceChanged(object sender, ListChangedEventArgs e) {
            // No item filter is passed, so connector-source changes refresh only connectors whose
            // own DataContext is the changed element.
            this.OnItemsSourceChangedCore(sender, e, null, (connector, data) => connector.DataContext == data);
        }
    }
}
