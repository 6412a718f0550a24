/*
 * Defines the argument objects for the routed events DiagramControl raises: item changes and
 * initialization, adding and deleting items, relayout completion, canvas bounds changes, item drag
 * and drop, custom adorners, mouse-move feedback, container header changes and an internal
 * has-changes signal. Each constructor passes the matching static routed event field of
 * DiagramControl to the base class, with the control as source, so an instance belongs to exactly
 * one event. Several types also implement core Native interfaces explicitly. For their item
 * members, those implementations convert the WPF DiagramItem to the core IDiagramItem through
 * ToCoreItem().
 */
namespace DevExpress.Xpf.Diagram {
	/// <summary>
	/// Item and Action are fixed once constructed. The explicit interface members below give the
	/// same data typed for the core interfaces.
	/// </summary>
	public class DiagramItemsChangedEventArgs : System.Windows.RoutedEventArgs, DevExpress.Diagram.Core.Native.IDiagramItemsChangedEventArgs {
		public DiagramItem Item { get; private set; }
		public DevExpress.Diagram.Core.ItemsChangedAction Action { get; private set; }
		public DiagramItemsChangedEventArgs(DiagramControl source, DiagramItem item, DevExpress.Diagram.Core.ItemsChangedAction action)
			: base(DiagramControl.ItemsChangedEvent, source) {
			Item = item;
			Action = action;
		}
		/// <summary>
		/// Calls ToCoreItem() on every read instead of storing the result, so nothing is cached on
		/// the args object.
		/// </summary>
		DevExpress.Diagram.Core.IDiagramItem DevExpress.Diagram.Core.Native.IDiagramItemsChangedEventArgs.Item { get { return Item.ToCoreItem(); } }
		DevExpress.Diagram.Core.ItemsChangedAction DevExpress.Diagram.Core.Native.IDiagramItemsChangedEventArgs.Action { get { return Action; } }
	}
	/// <summary>
	/// Carries the item together with the ItemUsage value that the raiser passes in. Both are fixed
	/// after construction.
	/// </summary>
	public class DiagramItemInitializingEventArgs : System.Windows.RoutedEventArgs {
		public DiagramItem Item { get; private set; }
		public DevExpress.Diagram.Core.ItemUsage ItemUsage { get; private set; }
		public DiagramItemInitializingEventArgs(DiagramControl source, DiagramItem item, DevExpress.Diagram.Core.ItemUsage itemUsage)
			: base(DiagramControl.ItemInitializingEvent, source) {
			Item = item;
			ItemUsage = itemUsage;
		}
	}
	/// <summary>
	/// Shares the CancelRoutedEventArgs base with DiagramDeletingItemsEventArgs. The other public
	/// types here derive from plain RoutedEventArgs.
	/// </summary>
	public class DiagramAddingNewItemEventArgs : DevExpress.Xpf.Core.CancelRoutedEventArgs {
		public DiagramItem Item { get; private set; }
		public DiagramItem Parent { get; private set; }
		public DiagramAddingNewItemEventArgs(DiagramControl source, DiagramItem item, DiagramItem parent)
			: base(DiagramControl.AddingNewItemEvent, source) {
			Item = item;
			Parent = parent;
		}
	}
	public class DiagramDeletingItemsEventArgs : DevExpress.Xpf.Core.CancelRoutedEventArgs {
		public System.Collections.Generic.IList<DiagramItem> Items { get; private set; }
		public DiagramDeletingItemsEventArgs(DiagramControl source, System.Collections.Generic.IList<DiagramItem> items)
			: base(DiagramControl.DeletingItemsEvent, source) {
			// Stores the caller's list reference without copying it, so the raiser and every
			// handler see the same IList instance.
			Items = items;
		}
	}
	public class DiagramRelayoutItemsCompletedEventArgs : System.Windows.RoutedEventArgs {
		/// <summary>
		/// Typed as ReadOnlyCollection, so handlers cannot add or remove items through this
		/// property, unlike Items on the deleting args.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<DiagramItem> AffectedItems { get; private set; }
		/// <summary>
		/// Nullable, so readers must check HasValue before using the layout kind.
		/// </summary>
		public DevExpress.Diagram.Core.DiagramLayoutKind? LayoutKind { get; private set; }
		public DiagramRelayoutItemsCompletedEventArgs(DiagramControl source, System.Collections.ObjectModel.ReadOnlyCollection<DiagramItem> affectedItems, DevExpress.Diagram.Core.DiagramLayoutKind? layoutKind)
			: base(DiagramControl.RelayoutItemsCompletedEvent, source) {
			AffectedItems = affectedItems;
			LayoutKind = layoutKind;
		}
	}
	public class DiagramCanvasBoundsChangedEventArgs : System.Windows.RoutedEventArgs {
		/// <summary>
		/// Rect is a struct, so both bounds are value copies taken at construction, and later
		/// canvas changes do not alter them.
		/// </summary>
		public System.Windows.Rect OldBounds { get; private set; }
		public System.Windows.Rect NewBounds { get; private set; }
		public DiagramCanvasBoundsChangedEventArgs(DiagramControl source, System.Windows.Rect oldBounds, System.Windows.Rect newBounds)
			: base(DiagramControl.CanvasBoundsChangedEvent, source) {
			OldBounds = oldBounds;
			NewBounds = newBounds;
		}
	}
	/// <summary>
	/// SourceItem, SourceItemPoint and DraggingItems are fixed at construction. Data and
	/// AllowedEffects have internal setters, so an internal handler can replace the drag payload or
	/// the allowed move effects.
	/// </summary>
	internal class DiagramItemDragStartEventArgs : DevExpress.Xpf.Diagram.Native.DiagramItemDragEventArgs {
		internal DiagramItem SourceItem { get; private set; }
		internal System.Windows.Point SourceItemPoint { get; private set; }
		internal System.Collections.ObjectModel.ReadOnlyCollection<DiagramItem> DraggingItems { get; private set; }
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; set; }
		internal DevExpress.Diagram.Core.AllowedMoveEffects AllowedEffects { get; set; }
		public DiagramItemDragStartEventArgs(DiagramControl source, DiagramItem sourceItem, System.Windows.Point sourceItemPoint,
			System.Collections.ObjectModel.ReadOnlyCollection<DiagramItem> draggingItems, DevExpress.Diagram.Core.Native.IDragDropData data,
			DevExpress.Diagram.Core.AllowedMoveEffects allowedEffects)
			: base(DiagramControl.ItemDragStartEvent, source) {
			SourceItem = sourceItem;
			SourceItemPoint = sourceItemPoint;
			DraggingItems = draggingItems;
			Data = data;
			AllowedEffects = allowedEffects;
		}
	}
	internal class DiagramItemDragFinishEventArgs : System.Windows.RoutedEventArgs {
		/// <summary>
		/// Carries only the drag payload, with no target item or effect.
		/// </summary>
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; private set; }
		public DiagramItemDragFinishEventArgs(DiagramControl source, DevExpress.Diagram.Core.Native.IDragDropData data)
			: base(DiagramControl.ItemDragFinishEvent, source) {
			Data = data;
		}
	}
	internal class DiagramItemDragEnteringEventArgs : DevExpress.Xpf.Diagram.Native.DiagramItemDragEventArgs {
		internal DiagramItem TargetItem { get; private set; }
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; private set; }
		/// <summary>
		/// The only writable member of this type. It starts from the allowDrop argument, and a
		/// handler can overwrite it.
		/// </summary>
		internal bool AllowDrop { get; set; }
		public DiagramItemDragEnteringEventArgs(DiagramControl source, DiagramItem targetItem, DevExpress.Diagram.Core.Native.IDragDropData data, bool allowDrop)
			: base(DiagramControl.ItemDragEnteringEvent, source) {
			TargetItem = targetItem;
			Data = data;
			AllowDrop = allowDrop;
		}
	}
	/// <summary>
	/// Same shape as DiagramItemDragOverEventArgs: target, nullable effect and data are fixed,
	/// while Cursor stays writable.
	/// </summary>
	internal class DiagramItemDragEnteredEventArgs : DevExpress.Xpf.Diagram.Native.DiagramItemDragEventArgs {
		internal DiagramItem TargetItem { get; private set; }
		internal DevExpress.Diagram.Core.MoveEffect? Effect { get; private set; }
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; private set; }
		internal DevExpress.Diagram.Core.Native.DiagramCursor Cursor { get; set; }
		public DiagramItemDragEnteredEventArgs(DiagramControl source, DiagramItem targetItem, DevExpress.Diagram.Core.MoveEffect? effect,
			DevExpress.Diagram.Core.Native.IDragDropData data, DevExpress.Diagram.Core.Native.DiagramCursor cursor)
			: base(DiagramControl.ItemDragEnteredEvent, source) {
			TargetItem = targetItem;
			Effect = effect;
			Data = data;
			Cursor = cursor;
		}
	}
	internal class DiagramItemDragOverEventArgs : DevExpress.Xpf.Diagram.Native.DiagramItemDragEventArgs {
		internal DiagramItem TargetItem { get; private set; }
		internal DevExpress.Diagram.Core.MoveEffect? Effect { get; private set; }
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; private set; }
		internal DevExpress.Diagram.Core.Native.DiagramCursor Cursor { get; set; }
		public DiagramItemDragOverEventArgs(DiagramControl source, DiagramItem targetItem, DevExpress.Diagram.Core.MoveEffect? effect,
			DevExpress.Diagram.Core.Native.IDragDropData data, DevExpress.Diagram.Core.Native.DiagramCursor cursor)
			: base(DiagramControl.ItemDragOverEvent, source) {
			TargetItem = targetItem;
			Effect = effect;
			Data = data;
			Cursor = cursor;
		}
	}
	internal class DiagramItemDragLeaveEventArgs : DevExpress.Xpf.Diagram.Native.DiagramItemDragEventArgs {
		internal DiagramItem TargetItem { get; private set; }
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; private set; }
		public DiagramItemDragLeaveEventArgs(DiagramControl source, DiagramItem targetItem, DevExpress.Diagram.Core.Native.IDragDropData data)
			: base(DiagramControl.ItemDragLeaveEvent, source) {
			TargetItem = targetItem;
			Data = data;
		}
	}
	internal class DiagramItemDropEventArgs : DevExpress.Xpf.Diagram.Native.DiagramItemDragEventArgs {
		internal DiagramItem TargetItem { get; private set; }
		internal DevExpress.Diagram.Core.Native.IDragDropData Data { get; private set; }
		/// <summary>
		/// Holds a delegate supplied by the raiser; nothing in this type invokes it.
		/// </summary>
		internal System.Action DefaultDrop { get; private set; }
		public DiagramItemDropEventArgs(DiagramControl source, DiagramItem targetItem, DevExpress.Diagram.Core.Native.IDragDropData data,
			System.Action defaultDrop)
			: base(DiagramControl.ItemDropEvent, source) {
			TargetItem = targetItem;
			Data = data;
			DefaultDrop = defaultDrop;
		}
	}
	/// <summary>
	/// The Adorners setter on the class and the explicit interface setter both write one
	/// auto-property, so a replacement made through either view is seen by both.
	/// </summary>
	internal class DiagramCustomItemAdornersEventArgs : System.Windows.RoutedEventArgs, DevExpress.Diagram.Core.Native.IDiagramCustomItemAdornersEventArgs {
		internal DiagramItem Item { get; private set; }
		internal System.Collections.Generic.IEnumerable<DevExpress.Diagram.Core.IAdorner> Adorners { get; set; }
		public DiagramCustomItemAdornersEventArgs(DiagramControl source, DiagramItem item, System.Collections.Generic.IEnumerable<DevExpress.Diagram.Core.IAdorner> adorners)
			: base(DiagramControl.CustomItemAdornersEvent, source) {
			Item = item;
			Adorners = adorners;
		}
		DevExpress.Diagram.Core.IDiagramItem DevExpress.Diagram.Core.Native.IDiagramCustomItemAdornersEventArgs.Item { get { return Item.ToCoreItem(); } }
		System.Collections.Generic.IEnumerable<DevExpress.Diagram.Core.IAdorner> DevExpress.Diagram.Core.Native.IDiagramCustomItemAdornersEventArgs.Adorners {
			get { return Adorners; }
			set { Adorners = value; }
		}
	}
	internal class DiagramCustomMouseMoveFeedbackEventArgs : System.Windows.RoutedEventArgs, DevExpress.Diagram.Core.Native.IDiagramCustomMouseMoveFeedbackEventArgs {
		/// <summary>
		/// Nullable, and the interface getter below returns it unchanged, null included.
		/// </summary>
		internal System.Windows.Point? DocumentPoint { get; private set; }
		public DiagramCustomMouseMoveFeedbackEventArgs(DiagramControl source, System.Windows.Point? documentPoint)
			: base(DiagramControl.CustomMouseMoveFeedbackEvent, source) {
			DocumentPoint = documentPoint;
		}
		System.Windows.Point? DevExpress.Diagram.Core.Native.IDiagramCustomMouseMoveFeedbackEventArgs.DocumentPoint { get { return DocumentPoint; } }
	}
	internal class DiagramContainerShowHeaderChangedEventArgs : System.Windows.RoutedEventArgs, DevExpress.Diagram.Core.Native.IDiagramContainerShowHeaderChangedEventArgs {
		/// <summary>
		/// Item is already the core IDiagramContainer type, so unlike the other interface-backed
		/// args no ToCoreItem() conversion is needed.
		/// </summary>
		internal DevExpress.Diagram.Core.IDiagramContainer Item { get; private set; }
		public DiagramContainerShowHeaderChangedEventArgs(DiagramControl source, DevExpress.Diagram.Core.IDiagramContainer item)
			: base(DiagramControl.ContainerShowHeaderChangedEvent, source) {
			Item = item;
		}
		DevExpress.Diagram.Core.IDiagramContainer DevExpress.Diagram.Core.Native.IDiagramContainerShowHeaderChangedEventArgs.Item { get { return Item; } }
	}
	/// <summary>
	/// Carries no payload of its own beyond the routed event and its source control.
	/// </summary>
	internal class DiagramHasChangesChangedInternalEventArgs : System.Windows.RoutedEventArgs, DevExpress.Diagram.Core.Native.IDiagramHasChangesChangedInternalEventArgs {
		public DiagramHasChangesChangedInternalEventArgs(DiagramControl source)
			: base(DiagramControl.HasChangesChangedInternalEvent, source) {
		}
	}
	/// <summary>
	/// Derives from plain EventArgs rather than a routed event type, so the constructor takes no
	/// DiagramControl source. CacheKey starts at the passed value and is writable through the class
	/// and the interface alike, both backing onto one auto-property.
	/// </summary>
	public class DiagramCustomGetEditableItemPropertiesCacheKeyEventArgs : System.EventArgs, DevExpress.Diagram.Core.Native.IDiagramCustomGetEditableItemPropertiesCacheKeyEventArgs {
		public DiagramItem Item { get; private set; }
		public object CacheKey { get; set; }
		public DiagramCustomGetEditableItemPropertiesCacheKeyEventArgs(DiagramItem item, object cacheKey) {
			Item = item;
			CacheKey = cacheKey;
		}
		DevExpress.Diagram.Core.IDiagramItem DevExpress.Diagram.Core.Native.IDiagramCustomGetEditableItemPropertiesCacheKeyEventArgs.Item { get { return Item.ToCoreItem(); } }
		object DevExpress.Diagram.Core.Native.IDiagramCustomGetEditableItemPropertiesCacheKeyEventArgs.CacheKey { get { return CacheKey; } set { CacheKey = value; } }
	}
}
