// Stand-in for the DevExpress.Xpf.Diagram controls that 023 uses but does not hold: DiagramControl
// (the diagram as a WPF control: its options, its routed events, which the core raises through
// IDiagramControl) and DiagramDesignerControl. Plain: options are kept as set; the events are raised
// with the event data 023 defines; nothing is rendered.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram.Native;

namespace DevExpress.Xpf.Diagram {
    public partial class DiagramControl : Control, IDiagramControl {
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Direct, typeof(EventHandler<DiagramSelectionChangedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ExceptionMessageEvent = EventManager.RegisterRoutedEvent("ExceptionMessage", RoutingStrategy.Direct, typeof(EventHandler<DiagramExceptionMessageEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ShowingOpenDialogEvent = EventManager.RegisterRoutedEvent("ShowingOpenDialog", RoutingStrategy.Direct, typeof(EventHandler<DiagramShowingOpenDialogEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ShowingOpenImageDialogEvent = EventManager.RegisterRoutedEvent("ShowingOpenImageDialog", RoutingStrategy.Direct, typeof(EventHandler<DiagramShowingOpenImageDialogEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ShowingSaveDialogEvent = EventManager.RegisterRoutedEvent("ShowingSaveDialog", RoutingStrategy.Direct, typeof(EventHandler<DiagramShowingSaveDialogEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent CustomSaveDocumentEvent = EventManager.RegisterRoutedEvent("CustomSaveDocument", RoutingStrategy.Direct, typeof(EventHandler<DiagramCustomSaveDocumentEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent CustomLoadDocumentEvent = EventManager.RegisterRoutedEvent("CustomLoadDocument", RoutingStrategy.Direct, typeof(EventHandler<DiagramCustomLoadDocumentEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent CustomLoadImageEvent = EventManager.RegisterRoutedEvent("CustomLoadImage", RoutingStrategy.Direct, typeof(EventHandler<DiagramCustomLoadImageEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent DocumentLoadedEvent = EventManager.RegisterRoutedEvent("DocumentLoaded", RoutingStrategy.Direct, typeof(EventHandler<DiagramDocumentLoadedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ShowingEditorEvent = EventManager.RegisterRoutedEvent("ShowingEditor", RoutingStrategy.Direct, typeof(EventHandler<DiagramShowingEditorEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ClosedEditorEvent = EventManager.RegisterRoutedEvent("ClosedEditor", RoutingStrategy.Direct, typeof(EventHandler<DiagramClosedEditorEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemContentChangedEvent = EventManager.RegisterRoutedEvent("ItemContentChanged", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemContentChangedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemsChangedEvent = EventManager.RegisterRoutedEvent("ItemsChanged", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemsChangedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemInitializingEvent = EventManager.RegisterRoutedEvent("ItemInitializing", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemInitializingEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent AddingNewItemEvent = EventManager.RegisterRoutedEvent("AddingNewItem", RoutingStrategy.Direct, typeof(EventHandler<DiagramAddingNewItemEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent DeletingItemsEvent = EventManager.RegisterRoutedEvent("DeletingItems", RoutingStrategy.Direct, typeof(EventHandler<DiagramDeletingItemsEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent RelayoutItemsCompletedEvent = EventManager.RegisterRoutedEvent("RelayoutItemsCompleted", RoutingStrategy.Direct, typeof(EventHandler<DiagramRelayoutItemsCompletedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent CanvasBoundsChangedEvent = EventManager.RegisterRoutedEvent("CanvasBoundsChanged", RoutingStrategy.Direct, typeof(EventHandler<DiagramCanvasBoundsChangedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDragStartEvent = EventManager.RegisterRoutedEvent("ItemDragStart", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDragStartEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDragFinishEvent = EventManager.RegisterRoutedEvent("ItemDragFinish", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDragFinishEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDragEnteringEvent = EventManager.RegisterRoutedEvent("ItemDragEntering", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDragEnteringEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDragEnteredEvent = EventManager.RegisterRoutedEvent("ItemDragEntered", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDragEnteredEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDragOverEvent = EventManager.RegisterRoutedEvent("ItemDragOver", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDragOverEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDragLeaveEvent = EventManager.RegisterRoutedEvent("ItemDragLeave", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDragLeaveEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ItemDropEvent = EventManager.RegisterRoutedEvent("ItemDrop", RoutingStrategy.Direct, typeof(EventHandler<DiagramItemDropEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent CustomItemAdornersEvent = EventManager.RegisterRoutedEvent("CustomItemAdorners", RoutingStrategy.Direct, typeof(EventHandler<DiagramCustomItemAdornersEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent CustomMouseMoveFeedbackEvent = EventManager.RegisterRoutedEvent("CustomMouseMoveFeedback", RoutingStrategy.Direct, typeof(EventHandler<DiagramCustomMouseMoveFeedbackEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent ContainerShowHeaderChangedEvent = EventManager.RegisterRoutedEvent("ContainerShowHeaderChanged", RoutingStrategy.Direct, typeof(EventHandler<DiagramContainerShowHeaderChangedEventArgs>), typeof(DiagramControl));
        public static readonly RoutedEvent HasChangesChangedInternalEvent = EventManager.RegisterRoutedEvent("HasChangesChangedInternal", RoutingStrategy.Direct, typeof(EventHandler<DiagramHasChangesChangedInternalEventArgs>), typeof(DiagramControl));
        public static readonly DependencyProperty PageMarginProperty = DependencyProperty.Register("PageMargin", typeof(Thickness), typeof(DiagramControl), new PropertyMetadata(new Thickness()));
        public static readonly DependencyProperty ShowPageBreaksProperty = DependencyProperty.Register("ShowPageBreaks", typeof(bool), typeof(DiagramControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register("Theme", typeof(DiagramTheme), typeof(DiagramControl), new PropertyMetadata(null));
        static readonly DependencyPropertyKey TitlePropertyKey = DependencyProperty.RegisterReadOnly("Title", typeof(string), typeof(DiagramControl), new PropertyMetadata(null));
        public static readonly DependencyProperty TitleProperty = TitlePropertyKey.DependencyProperty;
        readonly DiagramController controller = new DiagramController();

        public event EventHandler<DiagramSelectionChangedEventArgs> SelectionChanged { add { AddHandler(SelectionChangedEvent, value); } remove { RemoveHandler(SelectionChangedEvent, value); } }
        public event EventHandler<DiagramExceptionMessageEventArgs> ExceptionMessage { add { AddHandler(ExceptionMessageEvent, value); } remove { RemoveHandler(ExceptionMessageEvent, value); } }
        public event EventHandler<DiagramShowingOpenDialogEventArgs> ShowingOpenDialog { add { AddHandler(ShowingOpenDialogEvent, value); } remove { RemoveHandler(ShowingOpenDialogEvent, value); } }
        public event EventHandler<DiagramShowingOpenImageDialogEventArgs> ShowingOpenImageDialog { add { AddHandler(ShowingOpenImageDialogEvent, value); } remove { RemoveHandler(ShowingOpenImageDialogEvent, value); } }
        public event EventHandler<DiagramShowingSaveDialogEventArgs> ShowingSaveDialog { add { AddHandler(ShowingSaveDialogEvent, value); } remove { RemoveHandler(ShowingSaveDialogEvent, value); } }
        public event EventHandler<DiagramCustomSaveDocumentEventArgs> CustomSaveDocument { add { AddHandler(CustomSaveDocumentEvent, value); } remove { RemoveHandler(CustomSaveDocumentEvent, value); } }
        public event EventHandler<DiagramCustomLoadDocumentEventArgs> CustomLoadDocument { add { AddHandler(CustomLoadDocumentEvent, value); } remove { RemoveHandler(CustomLoadDocumentEvent, value); } }
        public event EventHandler<DiagramCustomLoadImageEventArgs> CustomLoadImage { add { AddHandler(CustomLoadImageEvent, value); } remove { RemoveHandler(CustomLoadImageEvent, value); } }
        public event EventHandler<DiagramDocumentLoadedEventArgs> DocumentLoaded { add { AddHandler(DocumentLoadedEvent, value); } remove { RemoveHandler(DocumentLoadedEvent, value); } }
        public event EventHandler<DiagramShowingEditorEventArgs> ShowingEditor { add { AddHandler(ShowingEditorEvent, value); } remove { RemoveHandler(ShowingEditorEvent, value); } }
        public event EventHandler<DiagramClosedEditorEventArgs> ClosedEditor { add { AddHandler(ClosedEditorEvent, value); } remove { RemoveHandler(ClosedEditorEvent, value); } }
        public event EventHandler<DiagramItemContentChangedEventArgs> ItemContentChanged { add { AddHandler(ItemContentChangedEvent, value); } remove { RemoveHandler(ItemContentChangedEvent, value); } }
        public event EventHandler<DiagramItemsChangedEventArgs> ItemsChanged { add { AddHandler(ItemsChangedEvent, value); } remove { RemoveHandler(ItemsChangedEvent, value); } }
        public event EventHandler<DiagramItemInitializingEventArgs> ItemInitializing { add { AddHandler(ItemInitializingEvent, value); } remove { RemoveHandler(ItemInitializingEvent, value); } }
        public event EventHandler<DiagramAddingNewItemEventArgs> AddingNewItem { add { AddHandler(AddingNewItemEvent, value); } remove { RemoveHandler(AddingNewItemEvent, value); } }
        public event EventHandler<DiagramDeletingItemsEventArgs> DeletingItems { add { AddHandler(DeletingItemsEvent, value); } remove { RemoveHandler(DeletingItemsEvent, value); } }
        public event EventHandler<DiagramRelayoutItemsCompletedEventArgs> RelayoutItemsCompleted { add { AddHandler(RelayoutItemsCompletedEvent, value); } remove { RemoveHandler(RelayoutItemsCompletedEvent, value); } }
        public event EventHandler<DiagramCanvasBoundsChangedEventArgs> CanvasBoundsChanged { add { AddHandler(CanvasBoundsChangedEvent, value); } remove { RemoveHandler(CanvasBoundsChangedEvent, value); } }
        internal event EventHandler<DiagramItemDragStartEventArgs> ItemDragStart { add { AddHandler(ItemDragStartEvent, value); } remove { RemoveHandler(ItemDragStartEvent, value); } }
        internal event EventHandler<DiagramItemDragFinishEventArgs> ItemDragFinish { add { AddHandler(ItemDragFinishEvent, value); } remove { RemoveHandler(ItemDragFinishEvent, value); } }
        internal event EventHandler<DiagramItemDragEnteringEventArgs> ItemDragEntering { add { AddHandler(ItemDragEnteringEvent, value); } remove { RemoveHandler(ItemDragEnteringEvent, value); } }
        internal event EventHandler<DiagramItemDragEnteredEventArgs> ItemDragEntered { add { AddHandler(ItemDragEnteredEvent, value); } remove { RemoveHandler(ItemDragEnteredEvent, value); } }
        internal event EventHandler<DiagramItemDragOverEventArgs> ItemDragOver { add { AddHandler(ItemDragOverEvent, value); } remove { RemoveHandler(ItemDragOverEvent, value); } }
        internal event EventHandler<DiagramItemDragLeaveEventArgs> ItemDragLeave { add { AddHandler(ItemDragLeaveEvent, value); } remove { RemoveHandler(ItemDragLeaveEvent, value); } }
        internal event EventHandler<DiagramItemDropEventArgs> ItemDrop { add { AddHandler(ItemDropEvent, value); } remove { RemoveHandler(ItemDropEvent, value); } }
        internal event EventHandler<DiagramCustomItemAdornersEventArgs> CustomItemAdorners { add { AddHandler(CustomItemAdornersEvent, value); } remove { RemoveHandler(CustomItemAdornersEvent, value); } }
        internal event EventHandler<DiagramCustomMouseMoveFeedbackEventArgs> CustomMouseMoveFeedback { add { AddHandler(CustomMouseMoveFeedbackEvent, value); } remove { RemoveHandler(CustomMouseMoveFeedbackEvent, value); } }
        internal event EventHandler<DiagramContainerShowHeaderChangedEventArgs> ContainerShowHeaderChanged { add { AddHandler(ContainerShowHeaderChangedEvent, value); } remove { RemoveHandler(ContainerShowHeaderChangedEvent, value); } }
        internal event EventHandler<DiagramHasChangesChangedInternalEventArgs> HasChangesChangedInternal { add { AddHandler(HasChangesChangedInternalEvent, value); } remove { RemoveHandler(HasChangesChangedInternalEvent, value); } }

        readonly DiagramItemCollection items = new DiagramItemCollection();
        readonly List<FrameworkElement> adorners = new List<FrameworkElement>();

        protected internal DiagramController Controller { get { return controller; } }
        public DiagramItemCollection Items { get { return items; } }
        public DiagramCommands Commands { get { return DiagramCommandsExtensions.Commands(this); } }
        internal IDiagramRoot RootItem { get { return DiagramControlExtensionsCore.RootItem(this); } }
        // The element that holds the diagram's layers and takes the keyboard focus.
        internal UIElement layersHost { get { return this; } }
        // The adorner elements the diagram shows over its items.
        internal IEnumerable<FrameworkElement> Adorners { get { return adorners; } }

        // Shows the element as an adorner; the adorner moves and turns the element.
        internal IAdorner<TModel> CreateAdornerEx<TElement, TModel>(TElement element) where TElement : FrameworkElement, TModel where TModel : class {
            adorners.Add(element);
            return new ElementAdorner<TModel>(element, element, x => adorners.Remove(x), x => { adorners.Remove(x); adorners.Add(x); });
        }
        internal TResource FindResourceByThemeKey<TExtension, TKey, TResource>(TKey key)
            where TExtension : DevExpress.Xpf.Utils.Themes.ThemeKeyExtensionBase<TKey>, new() where TKey : struct where TResource : class {
            return DevExpress.Xpf.Utils.Themes.ThemeKeyExtensions.FindResourceByThemeKey<TExtension, TKey, TResource>(this, key);
        }
        // A visual that shows the part of the diagram inside bounds (in diagram coordinates).
        internal System.Windows.Media.DrawingVisual CreateDrawingVisual(Rect bounds) {
            var visual = new System.Windows.Media.DrawingVisual();
            using(var context = visual.RenderOpen()) {
                var brush = new System.Windows.Media.VisualBrush(this) {
                    Viewbox = bounds,
                    ViewboxUnits = System.Windows.Media.BrushMappingMode.Absolute,
                    Stretch = System.Windows.Media.Stretch.None
                };
                context.DrawRectangle(brush, null, new Rect(bounds.Size));
            }
            return visual;
        }
        // Prints the diagram in pages of pageSize with the margin, after the print dialog.
        public void PrintDiagram(Size pageSize, Thickness pageMargin) {
            var dialog = new PrintDialog();
            if(dialog.ShowDialog() == true)
                dialog.PrintDocument(new DiagramDocumentPaginator(this, pageSize, pageMargin), Title);
        }
        // Prints the diagram on the default printer, without a dialog.
        public void QuickPrintDiagram(Size pageSize, Thickness pageMargin) {
            new PrintDialog().PrintDocument(new DiagramDocumentPaginator(this, pageSize, pageMargin), Title);
        }
        public Thickness PageMargin { get { return (Thickness)GetValue(PageMarginProperty); } set { SetValue(PageMarginProperty, value); } }
        public bool ShowPageBreaks { get { return (bool)GetValue(ShowPageBreaksProperty); } set { SetValue(ShowPageBreaksProperty, value); } }
        public DiagramTheme Theme { get { return (DiagramTheme)GetValue(ThemeProperty); } set { SetValue(ThemeProperty, value); } }
        public string Title { get { return (string)GetValue(TitleProperty); } protected set { SetValue(TitlePropertyKey, value); } }
        public DiagramItem PrimarySelection { get { return null; } }
        public IEnumerable<DiagramItem> SelectedItems { get { return Enumerable.Empty<DiagramItem>(); } }
        public SelectionModel<IDiagramItem> SelectionModel { get { return null; } }
        protected bool HasChanges { get; set; }
        public object DocumentSource { get; set; }
        public bool EnableProportionalResizing { get; set; }
        public double ExportDPI { get; set; }
        public double ExportScale { get; set; }
        public string FileDialogFilter { get; set; }
        public double MinDragDistance { get; set; }
        public DiagramTool ActiveTool { get; set; }
        public DiagramTool ConnectorTool { get; set; }
        public DiagramTool RectangleTool { get; set; }
        public DiagramTool EllipseTool { get; set; }
        public DiagramTool RightTriangleTool { get; set; }
        public DiagramTool HexagonTool { get; set; }
        public Size PageSize { get; set; }
        public bool Landscape { get; set; }
        public System.Drawing.Printing.PaperKind PaperKind { get; set; }
        public Thickness ScrollMargin { get; set; }
        ThicknessInfo IDiagramControl.ScrollMargin { get { return ScrollMargin.ToCoreThickness(); } set { ScrollMargin = value.ToPlatformThickness(); } }
        public Thickness FitToDrawingMargin { get; set; }
        ThicknessInfo IDiagramControl.FitToDrawingMargin { get { return FitToDrawingMargin.ToCoreThickness(); } set { FitToDrawingMargin = value.ToPlatformThickness(); } }
        public double BringIntoViewMargin { get; set; }
        public double ZoomFactor { get; set; }
        public Size? GridSize { get; set; }
        public ResizingMode ResizingMode { get; set; }
        public bool SnapToGrid { get; set; }
        public bool SnapToItems { get; set; }
        public double SnapToItemsDistance { get; set; }
        public double GlueToConnectionPointDistance { get; set; }
        public double GlueToItemDistance { get; set; }
        public MeasureUnit MeasureUnit { get; set; }
        public bool AllowEmptySelection { get; set; }
        public CanvasSizeMode CanvasSizeMode { get; set; }
        public PropertiesPanelVisibility PropertiesPanelVisibility { get; set; }
        public ToolboxVisibility ToolboxVisibility { get; set; }
        public bool AllowPropertiesPanel { get; set; }
        public DiagramStencilCollection Stencils { get; set; }
        public bool ShowQuickShapes { get; set; }
        public bool ShowGrid { get; set; }
        public bool ShowRulers { get; set; }
        public LineJumpDescription LineJumpStyle { get; set; }
        public Size LineJumpSize { get; set; }
        public LineJumpPlacement LineJumpPlacement { get; set; }
        public bool ShowSelectionRectangle { get; set; }
        public bool SelectPartiallyCoveredItems { get; set; }
        public double TreeLayoutHorizontalSpacing { get; set; }
        public double TreeLayoutVerticalSpacing { get; set; }
        public LayoutDirection TreeLayoutDirection { get; set; }
        public Alignment TreeLayoutAlignment { get; set; }
        public bool TreeLayoutIsCompact { get; set; }
        public SplitToConnectedComponentsMode TreeLayoutSplitMode { get; set; }
        public double SugiyamaLayoutColumnSpacing { get; set; }
        public double SugiyamaLayoutLayerSpacing { get; set; }
        public LayoutDirection SugiyamaLayoutDirection { get; set; }
        public TipOverDirection TipOverTreeLayoutDirection { get; set; }
        public TipOverOffsetMode TipOverTreeLayoutOffsetMode { get; set; }
        public double TipOverTreeLayoutOffset { get; set; }
        public double TipOverTreeLayoutVerticalSpacing { get; set; }
        public SplitToConnectedComponentsMode TipOverTreeLayoutSplitMode { get; set; }
        public double CircularLayoutNodesSpacing { get; set; }
        public CircularLayoutOrder CircularLayoutOrder { get; set; }
        public double CircularLayoutStartAngle { get; set; }

        DiagramController IDiagramControl.Controller { get { return Controller; } }
        IDiagramEvents IDiagramControl.Events { get { return null; } }
        IDiagramItem IDiagramControl.PrimarySelection { get { return PrimarySelection; } }
        IEnumerable<IDiagramItem> IDiagramControl.SelectedItems { get { return SelectedItems; } }
        bool IDiagramControl.HasChanges { get { return HasChanges; } }
        ThicknessInfo IDiagramControl.PageMargin { get { return PageMargin.ToCoreThickness(); } set { PageMargin = value.ToPlatformThickness(); } }
        void IDiagramControl.RaiseSelectionChanged() { RaiseEvent(new DiagramSelectionChangedEventArgs(this)); }
        void IDiagramControl.RaiseExceptionMessage(ExceptionMessageOrigin origin, Exception exception, ref string message, ref ExceptionMessageAction action, ref MessageBoxImageKind icon) {
            var e = new DiagramExceptionMessageEventArgs(this, origin, exception, message, action, (MessageBoxImage)Enum.Parse(typeof(MessageBoxImage), icon.ToString()));
            RaiseEvent(e);
            message = e.Message;
            action = e.MessageAction;
            icon = (MessageBoxImageKind)Enum.Parse(typeof(MessageBoxImageKind), e.MessageIcon.ToString());
        }
        void IDiagramControl.RaiseShowingOpenDialog(ref string filter, ref string title, ref string initialDirectory, ref object documentSourceToOpen) {
            var e = new DiagramShowingOpenDialogEventArgs(this, filter, title, initialDirectory, documentSourceToOpen);
            RaiseEvent(e);
            filter = e.Filter; title = e.Title; initialDirectory = e.InitialDirectory; documentSourceToOpen = e.Cancel ? null : e.DocumentSourceToOpen;
        }
        void IDiagramControl.RaiseShowingOpenImageDialog(ref string filter, ref string title, ref string initialDirectory, ref object imageSourceToOpen) {
            var e = new DiagramShowingOpenImageDialogEventArgs(this, filter, title, initialDirectory, imageSourceToOpen);
            RaiseEvent(e);
            filter = e.Filter; title = e.Title; initialDirectory = e.InitialDirectory; imageSourceToOpen = e.Cancel ? null : e.ImageSourceToOpen;
        }
        void IDiagramControl.RaiseShowingSaveDialog(ref string filter, ref string title, ref string initialDirectory, ref string defaultFileName, ref object documentSourceToSave, ref int filterIndex) {
            var e = new DiagramShowingSaveDialogEventArgs(this, filter, title, initialDirectory, defaultFileName, documentSourceToSave, filterIndex);
            RaiseEvent(e);
            filter = e.Filter; title = e.Title; initialDirectory = e.InitialDirectory; defaultFileName = e.DefaultFileName; documentSourceToSave = e.Cancel ? null : e.DocumentSourceToSave; filterIndex = e.FilterIndex;
        }
        void IDiagramControl.RaiseCustomSaveDocument(object documentSource) { RaiseEvent(new DiagramCustomSaveDocumentEventArgs(this, documentSource)); }
        void IDiagramControl.RaiseCustomLoadDocument(object documentSource) { RaiseEvent(new DiagramCustomLoadDocumentEventArgs(this, documentSource)); }
        void IDiagramControl.RaiseCustomLoadImage(IDiagramImage item, object imageData, ref object imageSource, DevExpress.Utils.ITransactionBase rootTransaction) {
            var e = new DiagramCustomLoadImageEventArgs(this, item, imageData, imageSource, rootTransaction);
            RaiseEvent(e);
            imageSource = e.ImageSource;
        }
        void IDiagramControl.RaiseDocumentLoaded(Version version) { RaiseEvent(new DiagramDocumentLoadedEventArgs(this, version)); }
        void IDiagramControl.RaiseShowingEditor(IDiagramItem item) { RaiseEvent(new DiagramShowingEditorEventArgs(this, item.ToPlatformItem())); }
        void IDiagramControl.RaiseClosedEditor(IDiagramItem item, bool valueChanged, string oldValue, ref string newValue) {
            var e = new DiagramClosedEditorEventArgs(this, item.ToPlatformItem(), valueChanged, oldValue, newValue);
            RaiseEvent(e);
            newValue = e.NewValue;
        }
        void IDiagramControl.RaiseItemContentChanged(IDiagramItem item, string oldValue, string newValue, ActionType actionType) { RaiseEvent(new DiagramItemContentChangedEventArgs(this, item.ToPlatformItem(), oldValue, newValue, actionType)); }
        void IDiagramControl.RaiseItemsChanged(IDiagramItem item, ItemsChangedAction action) { RaiseEvent(new DiagramItemsChangedEventArgs(this, item.ToPlatformItem(), action)); }
        void IDiagramControl.RaiseItemInitializing(IDiagramItem item, ItemUsage itemUsage) { RaiseEvent(new DiagramItemInitializingEventArgs(this, item.ToPlatformItem(), itemUsage)); }
        void IDiagramControl.RaiseAddingNewItem(IDiagramItem item, IDiagramItem parent) { RaiseEvent(new DiagramAddingNewItemEventArgs(this, item.ToPlatformItem(), (DiagramItem)parent)); }
        void IDiagramControl.RaiseDeletingItems(IList<IDiagramItem> items) { RaiseEvent(new DiagramDeletingItemsEventArgs(this, items.ToPlatformItemsList())); }
        void IDiagramControl.RaiseRelayoutItemsCompleted(IEnumerable<IDiagramItem> affectedItems, DiagramLayoutKind? layoutKind) { RaiseEvent(new DiagramRelayoutItemsCompletedEventArgs(this, affectedItems.ToPlatformItems(), layoutKind)); }
        void IDiagramControl.RaiseCanvasBoundsChanged(Rect oldBounds, Rect newBounds) { RaiseEvent(new DiagramCanvasBoundsChangedEventArgs(this, oldBounds, newBounds)); }
        void IDiagramControl.RaiseItemDragStart(IDiagramItem sourceItem, Point sourceItemPoint, IEnumerable<IDiagramItem> draggingItems, ref IDragDropData data, ref AllowedMoveEffects allowedEffects) {
            var e = new DiagramItemDragStartEventArgs(this, sourceItem.ToPlatformItem(), sourceItemPoint, draggingItems.ToPlatformItems(), data, allowedEffects);
            RaiseEvent(e);
            data = e.Data;
            allowedEffects = e.AllowedEffects;
        }
        void IDiagramControl.RaiseItemDragFinish(IDragDropData data) { RaiseEvent(new DiagramItemDragFinishEventArgs(this, data)); }
        void IDiagramControl.RaiseItemDragEntering(IDiagramItem targetItem, IDragDropData data, ref bool allowDrop) {
            var e = new DiagramItemDragEnteringEventArgs(this, targetItem.ToPlatformItem(), data, allowDrop);
            RaiseEvent(e);
            allowDrop = e.AllowDrop;
        }
        void IDiagramControl.RaiseItemDragEntered(IDiagramItem targetItem, MoveEffect? effect, IDragDropData data, ref DiagramCursor cursor) {
            var e = new DiagramItemDragEnteredEventArgs(this, targetItem.ToPlatformItem(), effect, data, cursor);
            RaiseEvent(e);
            cursor = e.Cursor;
        }
        void IDiagramControl.RaiseItemDragOver(IDiagramItem targetItem, MoveEffect? effect, IDragDropData data, ref DiagramCursor cursor) {
            var e = new DiagramItemDragOverEventArgs(this, targetItem.ToPlatformItem(), effect, data, cursor);
            RaiseEvent(e);
            cursor = e.Cursor;
        }
        void IDiagramControl.RaiseItemDragLeave(IDiagramItem targetItem, IDragDropData data) { RaiseEvent(new DiagramItemDragLeaveEventArgs(this, targetItem.ToPlatformItem(), data)); }
        void IDiagramControl.RaiseItemDrop(IDiagramItem targetItem, IDragDropData data, Action defaultDrop) { RaiseEvent(new DiagramItemDropEventArgs(this, targetItem.ToPlatformItem(), data, defaultDrop)); }
        void IDiagramControl.RaiseCustomItemAdorners(IDiagramItem item, ref IEnumerable<IAdorner> adorners) {
            var e = new DiagramCustomItemAdornersEventArgs(this, item.ToPlatformItem(), adorners);
            RaiseEvent(e);
            adorners = e.Adorners;
        }
        void IDiagramControl.RaiseCustomMouseMoveFeedback(Point? documentPoint) { RaiseEvent(new DiagramCustomMouseMoveFeedbackEventArgs(this, documentPoint)); }
        void IDiagramControl.RaiseContainerShowHeaderChanged(IDiagramContainer item) { RaiseEvent(new DiagramContainerShowHeaderChangedEventArgs(this, item)); }
        void IDiagramControl.RaiseHasChangesChangedInternal() { RaiseEvent(new DiagramHasChangesChangedInternalEventArgs(this)); }
        void IDiagramControl.RaiseCustomGetSerializableItemProperties(IDiagramItem item, PropertyDescriptorCollection properties) { }
        void IDiagramControl.RaiseCustomGetEditableItemPropertiesCacheKey(IDiagramItem item, ref object cacheKey) { }
        void IDiagramControl.RaiseCustomGetEditableItemProperties(IDiagramItem item, PropertyDescriptorCollection properties) { }
    }
    public class DiagramDesignerControl : DiagramControl {
        // The designer's ribbon, found in its element tree.
        internal DiagramRibbonControl GetRibbon() {
            return DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByType(this, typeof(DiagramRibbonControl)) as DiagramRibbonControl;
        }
        // The dock panel that holds the properties grid.
        internal DevExpress.Xpf.Docking.LayoutPanel GetPropertiesPane() {
            var grid = DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByType(this, typeof(DevExpress.Xpf.PropertyGrid.PropertyGridControl));
            return grid == null ? null : DevExpress.Xpf.Core.Native.LayoutHelper.FindLayoutOrVisualParentObject<DevExpress.Xpf.Docking.LayoutPanel>(grid, true, this);
        }
    }
    // The items of a diagram.
    public class DiagramItemCollection : System.Collections.ObjectModel.ObservableCollection<DiagramItem> {
    }
    // An adorner that is a WPF element: its bounds and angle place the element.
    sealed class ElementAdorner<TModel> : IAdorner<TModel> where TModel : class {
        readonly FrameworkElement element;
        readonly Action<FrameworkElement> destroy, makeTopmost;
        Rect bounds;
        double angle;

        public ElementAdorner(FrameworkElement element, TModel model, Action<FrameworkElement> destroy, Action<FrameworkElement> makeTopmost) {
            this.element = element;
            Model = model;
            this.destroy = destroy;
            this.makeTopmost = makeTopmost;
        }
        public TModel Model { get; }
        public Rect Bounds {
            get { return bounds; }
            set {
                bounds = value;
                element.Width = value.Width;
                element.Height = value.Height;
                UpdateTransform();
            }
        }
        public double Angle {
            get { return angle; }
            set {
                angle = value;
                UpdateTransform();
            }
        }
        void UpdateTransform() {
            var transform = new System.Windows.Media.TransformGroup();
            transform.Children.Add(new System.Windows.Media.RotateTransform(angle, bounds.Width / 2, bounds.Height / 2));
            transform.Children.Add(new System.Windows.Media.TranslateTransform(bounds.X, bounds.Y));
            element.RenderTransform = transform;
        }
        public void Destroy() { destroy(element); }
        public void MakeTopmost() { makeTopmost(element); }
    }
}
