/*
 * Declares the diagram's event subscription surface: each Subscribe method takes one handler for
 * one kind of event data and returns a Subscription. Handlers receive the event data objects and
 * may change their settable members, such as cache keys, adorners, image sources or Cancel. Also
 * holds the document-loaded event data and an enumeration of item change kinds.
 */
using System;
using DevExpress.Utils;
using System.Windows;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native
{
    /// <summary>
    /// Event data for a loaded document, carrying a Version.
    /// </summary>
    public interface IDiagramDocumentLoadedEventArgs
    {
        Version Version { get; }
    }
    public interface IDiagramEvents
    {
        /// <summary>
        /// Handlers here may edit the supplied PropertyDescriptorCollection for a type.
        /// </summary>
        Subscription SubscribeCustomGetSerializableItemProperties(Action<IDiagramCustomGetSerializableItemPropertiesEventArgs> handler);
        Subscription SubscribeCustomGetEditableItemProperties(Action<IDiagramCustomGetEditableItemPropertiesEventArgs> handler);
        Subscription SubscribeCustomGetEditableItemPropertiesCacheKey(Action<IDiagramCustomGetEditableItemPropertiesCacheKeyEventArgs> handler);
        Subscription SubscribeCustomItemAdorners(Action<IDiagramCustomItemAdornersEventArgs> handler);
        Subscription SubscribeCustomMouseMoveFeedback(Action<IDiagramCustomMouseMoveFeedbackEventArgs> handler);
        Subscription SubscribeContainerShowHeaderChanged(Action<IDiagramContainerShowHeaderChangedEventArgs> handler);
        Subscription SubscribeShowingEditor(Action<IDiagramShowingEditorEventArgs> handler);
        Subscription SubscribeItemsChanged(Action<IDiagramItemsChangedEventArgs> handler);
        Subscription SubscribeHasChangesChangedInternal(Action<IDiagramHasChangesChangedInternalEventArgs> handler);
        /// <summary>
        /// The handler receives the Version carried by IDiagramDocumentLoadedEventArgs.
        /// </summary>
        Subscription SubscribeDocumentLoaded(Action<IDiagramDocumentLoadedEventArgs> handler);
        Subscription SubscribeCustomLoadImage(Action<IDiagramCustomLoadImageEventArgs> handler);
    }
    /// <summary>
    /// Kinds of item change: bounds, addition, removal, z-order, interaction and selection
    /// commands.
    /// </summary>
    public enum ItemChangedKind
    {
        Bounds,
        Added,
        Removed,
        ZOrderChanged,
        Interaction,
        SelectionCommands
    }
}
