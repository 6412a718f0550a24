/*
 * Draws a diagram shape geometry, scaled by Zoom, with a background fill and a stroke pen, and
 * overlays an optional text part taken from its template. Changes to the shape, zoom or stroke
 * invalidate rendering through metadata. Changes to background, content, alignments, content
 * background or editor bounds run Update, which redraws and pushes text, visibility, background,
 * alignment and margin to the TextBlock. A change to the padding or the control's size only
 * recomputes the text margin. The TextBlock exists only after OnApplyTemplate, so every text
 * update is skipped until then.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Diagram.Native;
using System.Windows.Shapes;

namespace DevExpress.Xpf.Diagram {
    [TemplatePart(Name = PART_Text, Type = typeof(TextBlock))]
    public class ShapePresenter : DevExpress.Mvvm.UI.Native.Control<ShapePresenter> {
        const string PART_Text = "Text";

        public static readonly DependencyProperty StrokeProperty;
        public static readonly DependencyProperty StrokeThicknessProperty;
        public static readonly DependencyProperty StrokeDashArrayProperty;

        static ShapePresenter() {
            // The DependencyProperty fields below the constructor get their values here through
            // the out arguments. Callbacks attached here run on every change, and AffectsRender
            // properties only trigger OnRender. Content alignment defaults to centered,
            // ShowContent to true, Zoom to 1 and StrokeThickness to 1. The stroke properties are
            // added as owners of DiagramItem's properties, so they share identity with them.
            var dpRegistrator = DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ShapePresenter>.New()
                .OverrideMetadata(Control.BackgroundProperty, x => x.Update())
                .OverrideMetadata(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center, x => x.Update())
                .OverrideMetadata(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center, x => x.Update())
                .Register(x => x.Shape, out ShapeProperty, null, FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(x => x.ShowContent, out ShowContentProperty, true, x => x.Update())
                .Register(x => x.Content, out ContentProperty, null, x => x.Update())
                .Register(x => x.ContentPadding, out ContentPaddingProperty, new Thickness(), x => x.UpdateInactiveEditorBounds())
                .Register(x => x.ContentBackground, out ContentBackgroundProperty, null, x => x.Update())
                .Register(x => x.EditorBounds, out EditorBoundsProperty, new Rect(), x => x.Update())
                .Register(x => x.Zoom, out ZoomProperty, 1.0d, FrameworkPropertyMetadataOptions.AffectsRender)
                .AddOwner(x => x.Stroke, out StrokeProperty, DiagramItem.StrokeProperty, null, FrameworkPropertyMetadataOptions.AffectsRender)
                .AddOwner(x => x.StrokeThickness, out StrokeThicknessProperty, DiagramItem.StrokeThicknessProperty, 1.0d, FrameworkPropertyMetadataOptions.AffectsRender)
                .AddOwner(x => x.StrokeDashArray, out StrokeDashArrayProperty, DiagramItem.StrokeDashArrayProperty, null, FrameworkPropertyMetadataOptions.AffectsRender);
        }

        public Brush Stroke {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public DoubleCollection StrokeDashArray {
            get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        TextBlock text;

        public ShapePresenter() {
            // The right and bottom margins depend on ActualWidth and ActualHeight, so a resize
            // must recompute them even when EditorBounds itself is unchanged.
            SizeChanged += (d, e) => UpdateInactiveEditorBounds();
        }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The cast requires the template part named "Text" to be a TextBlock when present. A
            // template without it leaves text null, and only rendering then happens.
            text = (TextBlock)GetTemplateChild(PART_Text);
            Update();
        }
        void Update() {
            // Invalidation comes before the null check, so the shape is still redrawn when the
            // template has not been applied.
            InvalidateVisual();
            if(text == null)
                return;
            // The text is shown only when Content is non-empty and ShowContent is true, and is
            // otherwise collapsed so it takes no space.
            text.Visibility = string.IsNullOrEmpty(Content) == false && ShowContent ? Visibility.Visible : Visibility.Collapsed;
            text.Text = Content;
            text.Background = ContentBackground;
            text.HorizontalAlignment = HorizontalContentAlignment;
            text.VerticalAlignment = VerticalContentAlignment;
            UpdateInactiveEditorBounds();
        }
        void UpdateInactiveEditorBounds() {
            // This does nothing while text is null, which lets the size and padding callbacks fire
            // before the template is applied.
            MayBe.Do(text, x => x.Margin = GetEditorMargin());
        }
        /// <summary>
        /// Sets the text margin so the TextBlock fills EditorBounds. Example: a 100x50 control with
        /// bounds at (10,5) of size 60x30 gives a margin of 10,5,30,15 before ContentPadding is
        /// added.
        /// </summary>
        Thickness GetEditorMargin() {
            // When EditorBounds does not count as a rectangle, only the padding is applied, so the
            // text spans the whole control.
            if(EditorBounds.IsNotaRect())
                return ContentPadding;
            var rect = EditorBounds;
            return new Thickness(rect.Left, rect.Top, ActualWidth - rect.Right, ActualHeight - rect.Bottom).Add(ContentPadding);
        }
        /// <summary>
        /// The previous pen is passed back to GetPen on every render, so it can be reused when the
        /// stroke settings have not changed.
        /// </summary>
        Pen pen;
        protected override void OnRender(DrawingContext drawingContext) {
            pen = DiagramThemeHelper.GetPen(pen, Stroke, StrokeThickness, StrokeDashArray);
            // Zoom is applied equally on both axes, so a Zoom of 2 doubles the geometry's width
            // and height.
            var shape = Shape.Scale(new Size(Zoom, Zoom));
            // The shape is drawn twice: first with a transparent fill and DiagramItem's
            // selection-area pen, then on top with Background and the stroke pen.
            DiagramShapeFactory.Draw(shape, drawingContext, Brushes.Transparent, DiagramItem.selectionAreaPen);
            DiagramShapeFactory.Draw(shape, drawingContext, Background, pen);
        }

        public static readonly DependencyProperty ShapeProperty;
        public static readonly DependencyProperty ShowContentProperty;
        public static readonly DependencyProperty ContentProperty;
        public static readonly DependencyProperty ContentPaddingProperty;
        public static readonly DependencyProperty ContentBackgroundProperty;
        public static readonly DependencyProperty EditorBoundsProperty;


        public ShapeGeometry Shape {
            get { return (ShapeGeometry)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }
        
        public bool ShowContent {
            get { return (bool)GetValue(ShowContentProperty); }
            set { SetValue(ShowContentProperty, value); }
        }

        public string Content {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        
        public Thickness ContentPadding {
            get { return (Thickness)GetValue(ContentPaddingProperty); }
            set { SetValue(ContentPaddingProperty, value); }
        }
        
        public Brush ContentBackground {
            get { return (Brush)GetValue(ContentBackgroundProperty); }
            set { SetValue(ContentBackgroundProperty, value); }
        }
        
        public Rect EditorBounds {
            get { return (Rect)GetValue(EditorBoundsProperty); }
            set { SetValue(EditorBoundsProperty, value); }
        }
        public static readonly DependencyProperty ZoomProperty;
        public double Zoom {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
   }
}
