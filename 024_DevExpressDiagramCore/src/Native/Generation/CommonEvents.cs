/*
 * Builds static tables of EventInfo descriptors for diagram and data-binding events. Each entry is
 * made from a lambda that calls one Raise method, which ExpressionHelper.GetArgumentMethodStrict
 * turns into a MethodInfo. The entry also carries options: internal flag, category, item-event
 * flag, interface support, and C# source snippets for subscribe/unsubscribe handling and for
 * event-args members. The null, default and ref arguments inside the lambdas only let each call
 * compile against the method's signature.
 */
using System;
using System.Collections.Generic;
using DevExpress.Diagram.Core.Native;
using System.Reflection;
using System.Linq.Expressions;
using DevExpress.Internal;
using System.ComponentModel;
using System.Collections;

namespace DevExpress.Diagram.Core.Native.Generation {
    public static class CommonEvents {
        /// <summary>
        /// Source text of a statement stored as onSubscribeUnsubscribe, so that changing the
        /// handlers of the serializable-properties event clears the controller's cached item
        /// properties.
        /// </summary>
        const string ClearItemProperties = "Controller.ItemPropertiesCache.ClearItemProperties();";
        /// <summary>
        /// Same as above but clears the editable-properties cache, so both editable-property events
        /// invalidate it when their handlers change.
        /// </summary>
        const string ClearItemEditableProperties = "Controller.ItemPropertiesCache.ClearItemEditableProperties();";
        /// <summary>
        /// Source text of two event-args methods that forward to
        /// CustomPropertiesHelper.CreateProxyProperty, one wrapping an existing descriptor and one
        /// built from a name, getter and setter.
        /// </summary>
        const string CreateProxyDescriptorMixin = @"
        public PropertyDescriptor CreateProxyProperty(PropertyDescriptor property, Func<IDiagramItem, object> getObject, IEnumerable<Attribute> additionalAttributes = null) {
            return CustomPropertiesHelper.CreateProxyProperty(property, getObject, additionalAttributes);
        }
        public PropertyDescriptor CreateProxyProperty<TProperty>(string name, Func<IDiagramItem, TProperty> getter, Action<IDiagramItem, TProperty> setter, IEnumerable<Attribute> attributes = null) {
            return CustomPropertiesHelper.CreateProxyProperty(name, getter, setter, attributes);
        }";
        /// <summary>
        /// Source text of an event-args method that passes false to Controller.CreateTemplateItem
        /// and casts the result to DiagramItem; the connector variant below passes true and casts
        /// to DiagramConnector.
        /// </summary>
        const string CreateItemFromTemplateMixin = @"        public DiagramItem CreateItemFromTemplate(string templateName) {
            return (DiagramItem)Controller.CreateTemplateItem(templateName, false);
        }";
        const string CreateItemFromConnectorMixin = @"        public DiagramConnector CreateConnectorFromTemplate(string templateName) {
            return (DiagramConnector)Controller.CreateTemplateItem(templateName, true);
        }";
        /// <summary>
        /// A ref argument must be a variable, so these fields give each ref parameter in the
        /// lambdas something to bind to. One field may fill several parameters of the same call, as
        /// RefString does three times in RaiseShowingOpenDialog.
        /// </summary>
        static bool RefBool;
        static object RefObject;
        static string RefString;
        static int RefInt;
        static IDiagramItem RefItem;
        static IDiagramConnector RefConnector;
        static ExceptionMessageAction RefExceptionMessageAction;
        static MessageBoxImageKind RefMessageBoxImage;
        static DiagramCursor RefDiagramCursor;
        static IDragDropData RefDragDropData;
        static AllowedMoveEffects RefAllowedEffects;
        static IEnumerable<IAdorner> RefAdorners;
        /// <summary>
        /// Named like the type it returns, so `new EventInfo` below refers to the type. The
        /// defaults describe a public event with no category, no subscribe/unsubscribe code, no
        /// args mixin, no interface support and not an item event; callers set only the options
        /// that differ.
        /// </summary>
        static EventInfo EventInfo(Expression<Action<IDiagramControl>> expression, bool isInternal = false, DiagramCategory? category = null, string onSubscribeUnsubscribe = null, string eventArgsMixin = null, bool generateInterfaceSupport = false, bool isItemEvent = false) {
            var methodInfo = ExpressionHelper.GetArgumentMethodStrict(expression);
            return new EventInfo(methodInfo, isInternal, category: category, onSubscribeUnsubscribe: onSubscribeUnsubscribe, eventArgsMixin: eventArgsMixin, generateInterfaceSupport: generateInterfaceSupport, isItemEvent: isItemEvent);
        }
        /// <summary>
        /// Counterpart of the helper above for IDataBindingBehaviorBase lambdas; only the args
        /// mixin can be set, and every other option is left at EventInfo's defaults.
        /// </summary>
        static EventInfo DataBindingBehaviorBaseEventInfo(Expression<Action<IDataBindingBehaviorBase>> expression, string eventArgsMixin = null) {
            var methodInfo = ExpressionHelper.GetArgumentMethodStrict(expression);
            return new EventInfo(methodInfo, eventArgsMixin: eventArgsMixin);
        }
        /// <summary>
        /// Main event table. The entries marked isInternal (drag/drop, adorners, mouse feedback,
        /// container header) give no category, except RaiseHasChangesChangedInternal, which is
        /// internal and still placed under DiagramPropertyChanged.
        /// </summary>
        public static EventInfo[] DiagramControl = new EventInfo[] {
            EventInfo(x => x.RaiseSelectionChanged(), category: DiagramCategory.DiagramPropertyChanged),
            EventInfo(x => x.RaiseExceptionMessage(ExceptionMessageOrigin.OpenFile, null, ref RefString, ref RefExceptionMessageAction, ref RefMessageBoxImage), category: DiagramCategory.Behavior),
            EventInfo(x => x.RaiseShowingOpenDialog(ref RefString, ref RefString, ref RefString, ref RefObject), category: DiagramCategory.DiagramDocument),
            EventInfo(x => x.RaiseShowingOpenImageDialog(ref RefString, ref RefString, ref RefString, ref RefObject), category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseShowingSaveDialog(ref RefString, ref RefString, ref RefString, ref RefString, ref RefObject, ref RefInt), category: DiagramCategory.DiagramDocument),
            EventInfo(x => x.RaiseCustomSaveDocument(null), category: DiagramCategory.DiagramDocument),
            EventInfo(x => x.RaiseCustomLoadDocument(null), category: DiagramCategory.DiagramDocument),
            EventInfo(x => x.RaiseCustomLoadImage(null, null, ref RefObject, null), generateInterfaceSupport: true, category: DiagramCategory.DiagramItems), 
            EventInfo(x => x.RaiseDocumentLoaded(null), generateInterfaceSupport: true, category: DiagramCategory.DiagramDocument),
            EventInfo(x => x.RaiseShowingEditor(null), isItemEvent: true, generateInterfaceSupport: true, category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseClosedEditor(null, false, null, ref RefString), isItemEvent: true, category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseItemContentChanged(null, null, null, ActionType.Direct), isItemEvent: true, category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseItemsChanged(null, ItemsChangedAction.Added), isItemEvent: true, generateInterfaceSupport: true, category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseItemInitializing(null, ItemUsage.Diagram), isItemEvent: true, category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseAddingNewItem(null, null), isItemEvent: true, category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseDeletingItems(null), category: DiagramCategory.DiagramItems),
            EventInfo(x => x.RaiseRelayoutItemsCompleted(null, null), category: DiagramCategory.Layout), 
            EventInfo(x => x.RaiseCanvasBoundsChanged(default(System.Windows.Rect), default(System.Windows.Rect)), category: DiagramCategory.DiagramDocument),
            EventInfo(x => x.RaiseItemDragStart(null, default(System.Windows.Point), null, ref RefDragDropData, ref RefAllowedEffects), isInternal: true), 
            EventInfo(x => x.RaiseItemDragFinish(null), isInternal: true), 
            EventInfo(x => x.RaiseItemDragEntering(null, null, ref RefBool), isInternal: true), 
            EventInfo(x => x.RaiseItemDragEntered(null, null, null, ref RefDiagramCursor), isInternal: true), 
            EventInfo(x => x.RaiseItemDragOver(null, null, null, ref RefDiagramCursor), isInternal: true), 
            EventInfo(x => x.RaiseItemDragLeave(null, null), isInternal: true), 
            EventInfo(x => x.RaiseItemDrop(null, null, null), isInternal: true), 
            EventInfo(x => x.RaiseCustomItemAdorners(null, ref RefAdorners), isInternal: true, generateInterfaceSupport: true, isItemEvent: true), 
            EventInfo(x => x.RaiseCustomMouseMoveFeedback(null), isInternal: true, generateInterfaceSupport: true), 
            EventInfo(x => x.RaiseContainerShowHeaderChanged(null), isInternal: true, generateInterfaceSupport: true), 
            EventInfo(x => x.RaiseHasChangesChangedInternal(), isInternal: true, category: DiagramCategory.DiagramPropertyChanged, generateInterfaceSupport: true), 
        };
        /// <summary>
        /// Events about item property descriptors. Each one pairs a cache-clearing
        /// subscribe/unsubscribe statement with the cache it affects: the serializable entry uses
        /// ClearItemProperties and the two editable entries use ClearItemEditableProperties.
        /// </summary>
        public static EventInfo[] DiagramControl_WinStyleEvents = new EventInfo[] {
            EventInfo(x => x.RaiseCustomGetSerializableItemProperties(null, null), category: DiagramCategory.DiagramItems, onSubscribeUnsubscribe: ClearItemProperties, eventArgsMixin: CreateProxyDescriptorMixin, generateInterfaceSupport: true), 
            EventInfo(x => x.RaiseCustomGetEditableItemPropertiesCacheKey(null, ref RefObject), category: DiagramCategory.DiagramItems, onSubscribeUnsubscribe: ClearItemEditableProperties, isItemEvent: true, generateInterfaceSupport: true), 
            EventInfo(x => x.RaiseCustomGetEditableItemProperties(null, null), category: DiagramCategory.DiagramItems, onSubscribeUnsubscribe: ClearItemEditableProperties, isItemEvent: true, generateInterfaceSupport: true, eventArgsMixin: CreateProxyDescriptorMixin + @" Type IDiagramCustomGetItemPropertiesEventArgs.ItemType { get { return Item.GetType(); } }"),
        };
        /// <summary>
        /// Data-binding behavior events. The generate entries get template-creation methods on
        /// their args: item templates for RaiseGenerateItem and connector templates for
        /// RaiseGenerateConnector. RaiseCustomLayoutItems gets a public DefaultLayout() that
        /// invokes DefaultLayoutAction. The update and completion events carry no mixin.
        /// </summary>
        public static EventInfo[] DataBindingBehaviorBase = new EventInfo[] {
            DataBindingBehaviorBaseEventInfo(x => x.RaiseGenerateItem(ref RefItem, null, null), CreateItemFromTemplateMixin),
            DataBindingBehaviorBaseEventInfo(x => x.RaiseUpdateItem(null, null)),
            DataBindingBehaviorBaseEventInfo(x => x.RaiseGenerateConnector(ref RefConnector, null, null, null, null), CreateItemFromConnectorMixin),
            DataBindingBehaviorBaseEventInfo(x => x.RaiseUpdateConnector(null, null, null, null)),
            DataBindingBehaviorBaseEventInfo(x => x.RaiseCustomLayoutItems(null, null, null), eventArgsMixin: "public void DefaultLayout() { DefaultLayoutAction(); }"),
            DataBindingBehaviorBaseEventInfo(x => x.RaiseItemsGenerated(null, null)),
        };
    }
}
