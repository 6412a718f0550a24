// Stand-in for further DevExpress.Xpf.Diagram types the report designer (020) uses that 023 does not
// hold: the diagram's undo history, the adorner layer (zoom, bounds rounding), an item's nested items,
// the selection adorner, the input element of a logic root item (a press starts the state the item
// gives), the host of the diagram's layers, the text aspect of an item, the collection editor of the
// property grid's metadata and the font conversions between WPF and the core. Plain: values are kept,
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.DataAnnotations;
using IInputElement = DevExpress.Diagram.Core.Native.IInputElement;

namespace DevExpress.Xpf.Diagram {
    // The layer the adorners are shown on; Zoom is the diagram's zoom, inherited by the adorners.
    public class AdornerLayer : Canvas {
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.RegisterAttached("Zoom", typeof(double), typeof(AdornerLayer),
            new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty ForceBoundsRoundingProperty = DependencyProperty.RegisterAttached("ForceBoundsRounding", typeof(bool), typeof(AdornerLayer), new PropertyMetadata(false));
        public static double GetZoom(DependencyObject element) { return (double)element.GetValue(ZoomProperty); }
        public static void SetZoom(DependencyObject element, double value) { element.SetValue(ZoomProperty, value); }
        public static bool GetForceBoundsRounding(DependencyObject element) { return (bool)element.GetValue(ForceBoundsRoundingProperty); }
        public static void SetForceBoundsRounding(DependencyObject element, bool value) { element.SetValue(ForceBoundsRoundingProperty, value); }
    }
    public partial class DiagramControl {
        // The undo history of the diagram's changes.
        public DevExpress.Utils.UndoManager UndoManager { get; } = new DevExpress.Utils.UndoManager();
    }
    public partial class DiagramItem {
        internal IList<IDiagramItem> NestedItems { get { return nestedItems; } }
    }
    // The frame around the selected items.
    public class SelectionAdorner : Control {
        public SelectionAdorner(DefaultSelectionLayerHandler selectionHandler, double? multipleSelectionMargin) {
            SelectionHandler = selectionHandler;
            MultipleSelectionMargin = multipleSelectionMargin;
        }
        public DefaultSelectionLayerHandler SelectionHandler { get; }
        public double? MultipleSelectionMargin { get; }
    }
    // The input element of an item that is the root of its own logic (a chart in the report): a press
    // with the pointer tool starts the state CreatePointerToolMousePressedState gives.
    public class LogicRootItemInputElement : DiagramItemInputElement, IInputElement {
        public LogicRootItemInputElement(Func<DiagramItem> getItem, ItemInputElementKind kind) : base(getItem, kind) { }
        InputState IInputElement.CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs) { return CreatePointerToolMousePressedState(diagram, mouseArgs); }
        protected virtual InputState CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs) { return null; }
        protected DiagramCursor GetPointerToolCursor(Point startPosition, IMouseArgs mouse) { return ((IInputElement)this).GetPointerToolCursor(mouse); }
        protected IDragDropData StartPointerDrag(IDiagramControl diagram, IMouseArgs mouse, Point startPosition) {
            AllowedMoveEffects allowedEffects = GetAllowedEffects(startPosition);
            return StartDrag(diagram, mouse, startPosition, ref allowedEffects);
        }
    }
}
namespace DevExpress.Xpf.Diagram.Native {
    // The element that hosts the diagram's layers; its controller places them.
    public class LayersHost : Control, ILayersHost {
        LayersHostController controller;
        public LayersHostController Controller { get { return controller ?? (controller = CreateController()); } }
        protected virtual LayersHostController CreateController() { return new LayersHostController(this); }
        public void SetCursor(DiagramCursor cursor) { }
        public bool FocusSurface() { return Focus(); }
        public IMouseArgs CreatePlatformMouseArgs() { return null; }
        public Size ViewportSize { get { return RenderSize; } }
        public void InvalidateScrollInfo() { }
        public Point DiagramAreaOffset { get { return new Point(); } }
        public IEnumerable<ILayer> Layers { get { return new ILayer[0]; } }
    }
    // Marks an item whose text the in-place editor edits, and holds that text.
    public static class TextItemAspect {
        public static readonly DependencyProperty IsTextItemProperty = DependencyProperty.RegisterAttached("IsTextItem", typeof(bool), typeof(TextItemAspect), new PropertyMetadata(false));
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(TextItemAspect), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static bool GetIsTextItem(DependencyObject item) { return (bool)item.GetValue(IsTextItemProperty); }
        public static void SetIsTextItem(DependencyObject item, bool value) { item.SetValue(IsTextItemProperty, value); }
        public static string GetText(DependencyObject item) { return (string)item.GetValue(TextProperty); }
        public static void SetText(DependencyObject item, string value) { item.SetValue(TextProperty, value); }
    }
    public static class CollectionEditorMetadataExtensions {
        public static TBuilder UseCollectionEditor<TBuilder>(this IAttributeBuilderInternal<TBuilder> builder) {
            return builder.AddOrReplaceAttribute(new UseCollectionEditorAttribute());
        }
    }
    public static class PlatformFontConversions {
        public static FontWeightKind ToCoreFontWeight(this FontWeight weight) {
            return weight.ToOpenTypeWeight() >= FontWeights.Bold.ToOpenTypeWeight() ? FontWeightKind.Bold : FontWeightKind.Normal;
        }
        public static FontWeight ToPlatformFontWeight(this FontWeightKind weight) {
            return FontHelper.FontWeightToIsBold(weight) ? FontWeights.Bold : FontWeights.Normal;
        }
        public static FontStyleKind ToCoreFontStyle(this FontStyle style) {
            return style == FontStyles.Italic ? FontStyleKind.Italic : style == FontStyles.Oblique ? FontStyleKind.Oblique : FontStyleKind.Normal;
        }
        public static FontStyle ToPlatformFontStyle(this FontStyleKind style) {
            return style == FontStyleKind.Italic ? FontStyles.Italic : style == FontStyleKind.Oblique ? FontStyles.Oblique : FontStyles.Normal;
        }
        public static TextDecorationKind ToCoreTextDecoration(this TextDecorationCollection decorations) {
            var result = TextDecorationKind.None;
            if(decorations == null)
                return result;
            foreach(TextDecoration decoration in decorations) {
                if(decoration.Location == TextDecorationLocation.Underline)
                    result |= TextDecorationKind.Underline;
                if(decoration.Location == TextDecorationLocation.Strikethrough)
                    result |= TextDecorationKind.Strikethrough;
            }
            return result;
        }
        public static TextDecorationCollection ToPlatformTextDecoration(this TextDecorationKind decorations) {
            var result = new TextDecorationCollection();
            if((decorations & TextDecorationKind.Underline) != 0)
                result.Add(TextDecorations.Underline);
            if((decorations & TextDecorationKind.Strikethrough) != 0)
                result.Add(TextDecorations.Strikethrough);
            return result;
        }
    }
}
