/*
 * Supplies four yFiles label styles that draw labels as WPF elements inside a CanvasContainer: a
 * cloud image, a check box next to text, a hoverable text label, and a bordered percentage label.
 * Each style follows the same cycle. CreateVisual builds a RenderDataCache from the label's Tag,
 * and Render fills the container and stores that cache on it. UpdateVisual computes a fresh cache
 * and clears and re-renders the children only when it differs from the stored one; otherwise it
 * just re-arranges the existing visual. The three text styles attach mouse enter and leave
 * handlers that double and then halve the font size and set or clear the application-wide override
 * cursor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Windows;
using yWorks.yFiles.UI;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Draws a label as a fixed-size rectangle filled with an image from the application's
    /// resources. The image appears only when the label's Tag is a DefaultLinkTag whose
    /// LabelVisible flag is set.
    /// </summary>
    public class MyCloudLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        /// <summary>
        /// Size of the image rectangle. It is also returned as the preferred label size, so layout
        /// reserves exactly this area whatever the text; the parameterless constructor uses 20 by
        /// 20.
        /// </summary>
        SizeD rectSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyCloudLabelStyle"/> class.
        /// </summary>
        public MyCloudLabelStyle()
            : this(new SizeD(20, 20))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MyCloudLabelStyle"/> class.
        /// </summary>
        public MyCloudLabelStyle(SizeD size)
        {
            this.rectSize = size;
        }

        #region Protected implementation

        /// <summary>
        /// Callback method used to create a label visualization and is called by
        /// <see cref="SimpleAbstractLabelStyle{T}.CreateVisual"/> with the appropriate parameters.
        /// </summary>
        /// <param name="label">The label instance to display.</param>
        /// <param name="renderContext">The context that describes where the output is created.</param>
        /// <returns>
        /// A visual that is the root of a visual tree that represents this label.
        /// </returns>
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            // Order matters here: the cache is built first so Render can store it on the
            // container, and UpdateVisual later reads it back to decide whether the children must
            // be rebuilt.
            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, label);
            Render(renderContext, label, container, cache);
            ArrangeByLayout(container, label.Layout, true);
            return container;
        }

        /// <summary>
        /// Callback method that allows to update the style dependent graphical representation of a label.
        /// </summary>
        /// <param name="label">The label instance to update the visualization for.</param>
        /// <param name="renderContext">The context that describes where the output is created.</param>
        /// <param name="oldVisual">The visual instance that has to be updated.</param>
        /// <returns>
        /// The root visual or <see langword="null"/> if this method is not supported.
        /// </returns>
        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // Reads the cache stored by the last Render call. Comparing it with a freshly computed
            // one lets an unchanged label keep its existing WPF children instead of creating a new
            // image brush.
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache newCache = CreateRenderDataCache(renderContext, label);
            // Example: if LabelVisible changes from true to false, the caches differ, the image is
            // removed, and Render adds nothing back, leaving an empty container that is still
            // arranged below.
            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();
                Render(renderContext, label, oldVisual, newCache);
            }
            // Layout is applied on every update, even when the content is reused, so the visual
            // follows the label when its owner moves.
            ArrangeByLayout(oldVisual, label.Layout, true);
            return oldVisual;
        }

        #endregion

        #region Visual representation

        /// <summary>
        /// Creates the render data cache for the label.
        /// </summary>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // A missing or foreign Tag yields a cache with both flags false. This is equal to the
            // cache of a DefaultLinkTag with both flags cleared, so switching between those two
            // cases does not trigger a re-render.
            DefaultLinkTag defaultLinkTag = label.Tag as DefaultLinkTag;
            bool labelVisible = defaultLinkTag != null && defaultLinkTag.LabelVisible;
            bool reRenderElement = defaultLinkTag != null && defaultLinkTag.ReRenderElement;
            return new RenderDataCache(labelVisible, reRenderElement);
        }

        /// <summary>
        /// Render the visual for the given label.
        /// </summary>
        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            // The cache is stored before any early return, so even an empty visual carries a cache
            // for UpdateVisual to compare against.
            container.SetRenderDataCache(cache);

            DefaultLinkTag defaultLinkTag = label.Tag as DefaultLinkTag;
            if (defaultLinkTag != null)
            {
                // A hidden label keeps its container but gets no child; a Tag that is not a
                // DefaultLinkTag likewise leaves the container empty.
                if (!defaultLinkTag.LabelVisible)
                {
                    return;
                }

                // A new BitmapImage and ImageBrush are created on every render; the pack URI names
                // a resource compiled into the application assembly.
                System.Windows.Shapes.Rectangle grid = new System.Windows.Shapes.Rectangle
                {
                    Width = rectSize.Width,
                    Height = rectSize.Height,
                    Fill = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/EvveLia;component/Icons/alarmbigcloud.png"))),                    
                };

                container.Add(grid);                
            }
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            return this.rectSize;
        }
        #endregion

        /// <summary>
        /// Represents the data that is potentially visualized within this label, needed for lazy evaluation.
        /// </summary>
        protected struct RenderDataCache
        {
            #region Public implementation
            /// <summary>
            /// ReRenderNode receives the tag's ReRenderElement value. Chaining to this()
            /// initialises the auto-property backing fields before they are assigned, which struct
            /// constructors require.
            /// </summary>
            public RenderDataCache(bool labelVisible, bool reRenderNode)
                : this()
            {
                LabelVisible = labelVisible;
                ReRenderNode = reRenderNode;
            }

            public bool LabelVisible { get; private set; }
            public bool ReRenderNode { get; set; }
            #endregion
            
            #region Comparison

            /// <summary>
            /// Indicates whether the current object is equal to another object of the same type.
            /// </summary>
            /// <returns>
            /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
            /// </returns>
            /// <param name="other">An object to compare with this object.</param>
            public bool Equals(RenderDataCache other)
            {
                // Two caches are equal only when both flags match, so a change in either flag
                // makes UpdateVisual rebuild the visual.
                return other.LabelVisible.Equals(LabelVisible) && other.ReRenderNode.Equals(ReRenderNode);
            }

            public override bool Equals(object obj)
            {
                 if (ReferenceEquals(null, obj)) return false;
                // The exact type check means a boxed value of any other type, including another
                // style's RenderDataCache, compares unequal.
                if (obj.GetType() != typeof (RenderDataCache)) return false;
                return Equals((RenderDataCache) obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion
        }
    }

    /// <summary>
    /// Draws a label as a two-column grid, with a check box in the first column and the label text
    /// in the second. The check box is bound to the supplied command, which receives the label
    /// itself as its parameter.
    /// </summary>
    public class MyBandwdithLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        /// <summary>
        /// Wrapped style that supplies the font size, the text brush and the preferred size; it is
        /// not used to draw anything here.
        /// </summary>
        readonly SimpleLabelStyle innerLabelStyle;
        readonly ICommand command;
        /// <summary>
        /// Looked up once at construction from the application resources. TryFindResource returns
        /// null for a missing key, and the field then stays null, leaving the check box with its
        /// default style.
        /// </summary>
        readonly System.Windows.Style buttonStyle;
        
        public MyBandwdithLabelStyle(ICommand selectCommand, SimpleLabelStyle innerLabelStyle)
        {
            this.innerLabelStyle = innerLabelStyle;
            this.command = selectCommand;
            buttonStyle = Application.Current.TryFindResource("powerButton") as System.Windows.Style;
        }

        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, label);
            Render(renderContext, label, container, cache);
            // On creation, the container's anchor is moved 10 units toward smaller y relative to
            // the label layout.
            ArrangeByLayout(container, new OrientedRectangle(label.Layout.AnchorX, label.Layout.AnchorY - 10, label.Layout.Width, label.Layout.Height), true);
            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache newCache = CreateRenderDataCache(renderContext, label);
            // A difference in either the highlight flag or the re-render flag rebuilds the grid;
            // otherwise the existing grid and its handlers stay as they are.
            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();
                oldVisual.MouseEnter -= new MouseEventHandler(Grid_MouseEnter);
                oldVisual.MouseLeave -= new MouseEventHandler(Grid_MouseLeave);
                Render(renderContext, label, oldVisual, newCache);
            }
            ArrangeByLayout(oldVisual, label.Layout, true);
            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // A label whose Tag is not a ModelItemTag gets the cache (false, false), so its visual
            // is built once and not rebuilt by later flag changes.
            ModelItemTag modelItemTag = label.Tag as ModelItemTag;
            if (modelItemTag != null)
            {
                return new RenderDataCache(modelItemTag.ElementExtraHighlight, modelItemTag.ReRenderElement);
            }
            else
            {
                return new RenderDataCache(false, false);
            }
        }

        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            // Clearing Rerender on this copy before storing it means the stored cache always holds
            // false. Together with resetting the tag's flag below, a later ReRenderElement = true
            // on the tag makes the next UpdateVisual see a difference and rebuild exactly once.
            cache.Rerender = false;
            container.SetRenderDataCache(cache);
            ModelItemTag tag = label.Tag as ModelItemTag;

            System.Windows.Controls.Grid c = new System.Windows.Controls.Grid();
            c.Tag = label;
            c.Background = MyBrushes.TransparentLabelBrush();

            // Default column definitions are equal star widths: column 0 holds the check box and
            // column 1 holds the text.
            c.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            c.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());            

            if (tag != null)
            {
                // Consumes the re-render request, so the tag's flag is false again once this
                // render has run.
                tag.ReRenderElement = false;

                CheckEdit checkEditIniEx = new CheckEdit()
                {
                    IsChecked = tag.ElementExtraHighlight,
                    Command = command,
                    CommandParameter = label,
                    Margin = new Thickness(0.0, 0, 0, 0),
                    Padding = new Thickness(0),
                };
                // An unchecked box is set to Hidden rather than Collapsed. It still takes its
                // space in column 0 and becomes visible while the pointer is over the grid.
                checkEditIniEx.Visibility = checkEditIniEx.IsChecked.Value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                
                checkEditIniEx.Padding = new Thickness(0);
                if (buttonStyle != null) checkEditIniEx.Style = buttonStyle;
                // Fixed size of 30 by 30; the hover handlers double it to 60 by 60 and halve it
                // back.
                checkEditIniEx.Height = 30;
                checkEditIniEx.Width = 30;
                checkEditIniEx.VerticalAlignment = VerticalAlignment.Center;

                System.Windows.Controls.Grid.SetColumn(checkEditIniEx, 0);
                c.Children.Add(checkEditIniEx);
            }

            // The text uses the inner style's font size and brush, but not its font family.
            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock()
            {
                Text = label.Text,
                Padding = new Thickness(0.0, 0, 0, 0),
                Margin = new Thickness(0.0, 0, 0, 0),
                FontSize = innerLabelStyle.TypefaceFormat.Size,
                Foreground = innerLabelStyle.TextBrush,
                VerticalAlignment = VerticalAlignment.Center,
            };
            
            System.Windows.Controls.Grid.SetColumn(textBlock, 1);
            c.Children.Add(textBlock);

            // Handlers are attached to the grid itself, so hovering anywhere over the grid,
            // including its children, triggers them.
            c.MouseEnter += new MouseEventHandler(Grid_MouseEnter);
            c.MouseLeave += new MouseEventHandler(Grid_MouseLeave);

            // The grid is at least 100 units wide, whatever the length of the text.
            c.MinWidth = 100;
            container.Add(c);
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            // Preferred size comes from the inner style's renderer, so it reflects the label text
            // in that style's font; the check box and the 100 unit minimum width are not included.
            return innerLabelStyle.Renderer.GetPreferredSize(label, innerLabelStyle);
        }

        void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // The sender is expected to be the grid built in Render; any other sender is ignored.
            System.Windows.Controls.Grid c = sender as System.Windows.Controls.Grid;
            if (c == null) return;
            CheckEdit ieniExportCheckEdit = null;
            System.Windows.Controls.Label fpMatrixExLabel = null;

            // The child count mirrors Render: two children when a check box was added for a
            // ModelItemTag, and one when only the text was added.
            if (c.Children.Count == 2)
            {
                ieniExportCheckEdit = c.Children[0] as CheckEdit;
                fpMatrixExLabel = c.Children[1] as System.Windows.Controls.Label;
            }
            else if (c.Children.Count == 1)
            {
                fpMatrixExLabel = c.Children[0] as System.Windows.Controls.Label;
            }

            if (fpMatrixExLabel != null)
            {
                // Halving undoes the doubling done on enter, for example 12 becomes 24 on enter
                // and 12 again on leave. This relies on enter and leave events arriving in pairs.
                fpMatrixExLabel.FontSize /= 2;
                fpMatrixExLabel.FontWeight = FontWeights.Normal;
            }
            if (ieniExportCheckEdit != null)
            {
                ieniExportCheckEdit.Height /= 2;
                ieniExportCheckEdit.Width /= 2;
                // After the hover ends, visibility follows the checked state again: shown if
                // checked, hidden otherwise.
                ieniExportCheckEdit.Visibility = ieniExportCheckEdit.IsChecked.Value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }

            // Clears the application-wide cursor override so the normal cursor returns.
            Mouse.OverrideCursor = null;
        }

        void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid c = sender as System.Windows.Controls.Grid;
            if (c == null) return;

            CheckEdit ieniExportCheckEdit = null;
            System.Windows.Controls.Label fpMatrixExLabel = null;

            if (c.Children.Count == 2)
            {
                ieniExportCheckEdit = c.Children[0] as CheckEdit;
                fpMatrixExLabel = c.Children[1] as System.Windows.Controls.Label;
            }
            else if (c.Children.Count == 1)
            {
                fpMatrixExLabel = c.Children[0] as System.Windows.Controls.Label;
            }

            if (fpMatrixExLabel != null)
            {
                fpMatrixExLabel.FontSize *= 2;
                fpMatrixExLabel.FontWeight = FontWeights.Bold;
            }
            if (ieniExportCheckEdit != null)
            {
                ieniExportCheckEdit.Height *= 2;
                ieniExportCheckEdit.Width *= 2;
                // While hovered, the check box is visible regardless of its checked state.
                ieniExportCheckEdit.Visibility = System.Windows.Visibility.Visible;
            }

            // The cursor is hidden only when no check box was found; when one is present, the
            // pointer stays visible.
            if (ieniExportCheckEdit == null) Mouse.OverrideCursor = Cursors.None;
        }

        /// <summary>
        /// Represents the data that is potentially visualized within this label, needed for lazy evaluation.
        /// </summary>
        protected struct RenderDataCache
        {
            #region Public implementation
            /// <summary>
            /// Checked holds the tag's ElementExtraHighlight value and Rerender holds its
            /// ReRenderElement value.
            /// </summary>
            public RenderDataCache(bool ischecked, bool rerender)
                : this()
            {
                this.Checked = ischecked;
                Rerender = rerender;
            }

            public bool Checked { get; private set; }
            public bool Rerender { get; set; }
            #endregion

            #region Comparison

            /// <summary>
            /// Indicates whether the current object is equal to another object of the same type.
            /// </summary>
            /// <returns>
            /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
            /// </returns>
            /// <param name="other">An object to compare with this object.</param>
            public bool Equals(RenderDataCache other)
            {
                // Both fields must match for the existing visual to be reused.
                return other.Checked.Equals(Checked) && other.Rerender.Equals(Rerender);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion
        }
    }

    /// <summary>
    /// Draws a label as a single text Label. While hovered it shows double the font size, bold
    /// weight and the configured hover background, and the mouse cursor is hidden.
    /// </summary>
    public class MyHooverLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        readonly SimpleLabelStyle innerLabelStyle;
        /// <summary>
        /// Brush applied as the label background during hover. On leave, the background is set to
        /// MyBrushes.TransparentLabelBrush() rather than the Brushes.Transparent used when the
        /// label is first built.
        /// </summary>
        readonly System.Windows.Media.Brush hooverBackground;

        public MyHooverLabelStyle(SimpleLabelStyle innerLabelStyle, System.Windows.Media.Brush hooverBackGround)
        {
            this.innerLabelStyle = innerLabelStyle;
            this.hooverBackground = hooverBackGround;
        }

        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, label);
            Render(renderContext, label, container, cache);
            // As in the check box style, the container's anchor is moved 10 units toward smaller y
            // when it is first created.
            ArrangeByLayout(container, new OrientedRectangle(label.Layout.AnchorX, label.Layout.AnchorY - 10, label.Layout.Width, label.Layout.Height), true);
            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache newCache = CreateRenderDataCache(renderContext, label);
            // The cache holds only the re-render flag, so text changes are picked up only when the
            // tag's ReRenderElement is true at update time.
            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();
                oldVisual.MouseEnter -= new MouseEventHandler(Grid_MouseEnter);
                oldVisual.MouseLeave -= new MouseEventHandler(Grid_MouseLeave);
                Render(renderContext, label, oldVisual, newCache);
            }
            ArrangeByLayout(oldVisual, label.Layout, true);
            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // Without a ModelItemTag the flag is false and the content is built once.
            ModelItemTag modelItemTag = label.Tag as ModelItemTag;
            if (modelItemTag != null)
            {
                return new RenderDataCache(modelItemTag.ReRenderElement);
            }
            else
            {
                return new RenderDataCache(false);
            }
        }

        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            // The stored cache always holds Rerender false. This render does not reset the tag's
            // flag, so while ReRenderElement stays true on the tag, every UpdateVisual compares
            // unequal and rebuilds.
            cache.Rerender = false;
            container.SetRenderDataCache(cache);

            System.Windows.Controls.Grid c = new System.Windows.Controls.Grid();
            c.Tag = label;
            c.Background = MyBrushes.TransparentLabelBrush();


            c.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

            // This style uses a Label that takes the inner style's font family as well as its size
            // and text brush.
            System.Windows.Controls.Label fpMatrixExLabel = new System.Windows.Controls.Label
                {
                    Content = label.Text,
                    Padding = new Thickness(0.0, 0, 0, 0),
                    Margin = new Thickness(0.0, 0, 0, 0),
                    Foreground = innerLabelStyle.TextBrush,
                    Background = System.Windows.Media.Brushes.Transparent,
                    FontFamily = innerLabelStyle.Typeface.FontFamily,
                    FontSize = innerLabelStyle.TypefaceFormat.Size,
                    VerticalAlignment = VerticalAlignment.Center,
                    
                };

            System.Windows.Controls.Grid.SetColumn(fpMatrixExLabel, 0);
            c.Children.Add(fpMatrixExLabel);

            c.MouseEnter += new MouseEventHandler(Grid_MouseEnter);
            c.MouseLeave += new MouseEventHandler(Grid_MouseLeave);
            c.MinWidth = 100;
            container.Add(c);
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            return innerLabelStyle.Renderer.GetPreferredSize(label, innerLabelStyle);
        }

        void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid c = sender as System.Windows.Controls.Grid;
            if (c == null) return;

            // An empty grid is ignored; otherwise child 0 is the Label built in Render.
            if (c.Children.Count < 1) return;

            System.Windows.Controls.Label fpMatrixExLabel = c.Children[0] as System.Windows.Controls.Label;
            if (fpMatrixExLabel != null)
            {
                fpMatrixExLabel.FontSize /= 2;
                fpMatrixExLabel.FontWeight = FontWeights.Normal;
                fpMatrixExLabel.Background = MyBrushes.TransparentLabelBrush();
            }

            Mouse.OverrideCursor = null;
        }

        void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid c = sender as System.Windows.Controls.Grid;
            if (c == null) return;
            if (c.Children.Count < 1) return;
            System.Windows.Controls.Label fpMatrixExLabel = c.Children[0] as System.Windows.Controls.Label;
            if (fpMatrixExLabel != null)
            {
                // Doubling here is paired with the halving in Grid_MouseLeave, for example 14
                // becomes 28 and then 14 again.
                fpMatrixExLabel.FontSize *= 2;
                fpMatrixExLabel.FontWeight = FontWeights.Bold;
                fpMatrixExLabel.Background = hooverBackground;
            }

            // Hides the pointer for the whole application until Grid_MouseLeave clears the
            // override.
            Mouse.OverrideCursor = Cursors.None;
        }

        /// <summary>
        /// Represents the data that is potentially visualized within this label, needed for lazy evaluation.
        /// </summary>
        protected struct RenderDataCache
        {
            #region Public implementation
            public RenderDataCache(bool rerender)
                : this()
            {
                Rerender = rerender;
            }

            public bool Rerender { get; set; }
            #endregion

            #region Comparison

            /// <summary>
            /// Indicates whether the current object is equal to another object of the same type.
            /// </summary>
            /// <returns>
            /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
            /// </returns>
            /// <param name="other">An object to compare with this object.</param>
            public bool Equals(RenderDataCache other)
            {
                return  other.Rerender.Equals(Rerender);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion
        }
    }

    /// <summary>
    /// Draws a bordered label showing the bandwidth stored in the label's BanwidthOverviewLinkTag
    /// as a rounded percentage. The border uses the tag's edge brush, and the font is scaled up
    /// when the target node's edge height exceeds 500.
    /// </summary>
    public class MyBandwidthPercLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        readonly SimpleLabelStyle innerLabelStyle;
        public MyBandwidthPercLabelStyle(SimpleLabelStyle innerLabelStyle)
        {
            this.innerLabelStyle = innerLabelStyle;
        }

        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, label);
            Render(renderContext, label, container, cache);
            // Unlike the other two text styles, creation uses the layout anchor unchanged.
            ArrangeByLayout(container, new OrientedRectangle(label.Layout.AnchorX, label.Layout.AnchorY, label.Layout.Width, label.Layout.Height), true);
            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache newCache = CreateRenderDataCache(renderContext, label);
            // A rebuild happens when the bandwidth string or the brush differs from the stored
            // cache.
            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();
                oldVisual.MouseEnter -= new MouseEventHandler(Grid_MouseEnter);
                oldVisual.MouseLeave -= new MouseEventHandler(Grid_MouseLeave);
                Render(renderContext, label, oldVisual, newCache);
            }
            ArrangeByLayout(oldVisual, label.Layout, true);
            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // Without a BanwidthOverviewLinkTag the cache is ("0", White). A null EdgeBrush is
            // replaced by White, so the cache's brush is not null.
            BanwidthOverviewLinkTag banOverviewLinkTag = label.Tag as BanwidthOverviewLinkTag;
            if (banOverviewLinkTag == null)
                return new RenderDataCache("0", System.Windows.Media.Brushes.White);
 
                return new RenderDataCache(banOverviewLinkTag.Bandwidth.ToString(), banOverviewLinkTag.EdgeBrush == null ? System.Windows.Media.Brushes.White : banOverviewLinkTag.EdgeBrush);
        }

        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);

            BanwidthOverviewLinkTag banOverviewLinkTag = label.Tag as BanwidthOverviewLinkTag;
            // With no BanwidthOverviewLinkTag, the cache is still stored but the container stays
            // empty.
            if (banOverviewLinkTag == null) return;

            // N0 formats a numeric value with no decimal places and the culture's group separator,
            // for example 57.6 gives "58 %".
            String text = String.Format("{0:N0} %", banOverviewLinkTag.Bandwidth);
            // The factor, 1 or 2, multiplies the base font size, for example 12 becomes 24 for a
            // tall edge; hovering doubles it again to 48.
            int p = GetSizeFactor(label) ;

            System.Windows.Controls.Grid c = new System.Windows.Controls.Grid();
            c.Tag = label;
            c.Background = MyBrushes.TransparentLabelBrush();


            c.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

            System.Windows.Controls.Label fpMatrixExLabel = new System.Windows.Controls.Label
            {
                BorderBrush = banOverviewLinkTag.EdgeBrush,
                BorderThickness= new Thickness(4),
                Content = text,
                Padding = new Thickness(0.0, 0, 0, 0),
                Margin = new Thickness(0.0, 0, 0, 0),
                Foreground = innerLabelStyle.TextBrush,
                Background = System.Windows.Media.Brushes.White,
                FontFamily = innerLabelStyle.Typeface.FontFamily,
                FontSize = innerLabelStyle.TypefaceFormat.Size*p,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment= System.Windows.HorizontalAlignment.Center,
            };

            System.Windows.Controls.Grid.SetColumn(fpMatrixExLabel, 0);
            c.Children.Add(fpMatrixExLabel);

            c.MouseEnter += new MouseEventHandler(Grid_MouseEnter);
            c.MouseLeave += new MouseEventHandler(Grid_MouseLeave);
            c.MinWidth = 100;
            container.Add(c);
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            // Preferred size comes only from the inner style; it does not include the size factor,
            // the 4 unit border or the minimum width.
            return innerLabelStyle.Renderer.GetPreferredSize(label, innerLabelStyle);
        }

        void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid c = sender as System.Windows.Controls.Grid;
            if (c == null) return;

            if (c.Children.Count < 1) return;

            System.Windows.Controls.Label fpMatrixExLabel = c.Children[0] as System.Windows.Controls.Label;
            if (fpMatrixExLabel != null)
            {
                fpMatrixExLabel.FontSize /= 2;
                fpMatrixExLabel.FontWeight = FontWeights.Normal;
            }

            // Clears the cursor override that Grid_MouseEnter set.
            Mouse.OverrideCursor = null;
        }

        void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid c = sender as System.Windows.Controls.Grid;
            if (c == null) return;
            if (c.Children.Count < 1) return;

            System.Windows.Controls.Label fpMatrixExLabel = c.Children[0] as System.Windows.Controls.Label;
            if (fpMatrixExLabel != null)
            {
                fpMatrixExLabel.FontSize *= 2;
                fpMatrixExLabel.FontWeight = FontWeights.Bold;
            }

            Mouse.OverrideCursor = Cursors.None;
        }


        /// <summary>
        /// Returns 2 when the label belongs to an edge whose target node's Tag is a BanwidthLinkTag
        /// with EdgeHeight above 500, so 500.0 gives 1 and 500.1 gives 2. Any missing link in that
        /// chain (owner not an edge, no target node, another tag type) falls back to 1.
        /// </summary>
        private int GetSizeFactor(ILabel label)
        {
            int result = 1;
            IEdge edge = label.Owner as IEdge;
            if (edge == null) return result;
            var node = edge.GetTargetNode();
            if (node == null) return result;

            var bantag = node.Tag as BanwidthLinkTag;
            if (bantag == null) return result;

            if (bantag.EdgeHeight > 500.0) return 2;
            return 1;
        }

        /// <summary>
        /// Represents the data that is potentially visualized within this label, needed for lazy evaluation.
        /// </summary>
        protected struct RenderDataCache
        {
            #region Public implementation
            /// <summary>
            /// LabelText receives the unformatted bandwidth string, not the percent text. For a
            /// numeric value, 57.2 and 57.4 therefore give different caches and a rebuild even
            /// though both display "57 %".
            /// </summary>
            public RenderDataCache(string label, System.Windows.Media.Brush rectBrush)
                : this()
            {
                LabelText = label;
                RectBrush = rectBrush;
            }

            public string LabelText { get; private set; }
            public System.Windows.Media.Brush RectBrush { get; private set; }
            #endregion

            #region Comparison

            /// <summary>
            /// Indicates whether the current object is equal to another object of the same type.
            /// </summary>
            /// <returns>
            /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
            /// </returns>
            /// <param name="other">An object to compare with this object.</param>
            public bool Equals(RenderDataCache other)
            {
                // Compares with Equals called on the other cache's values, which relies on both of
                // its properties being non-null, as they are for caches built by
                // CreateRenderDataCache.
                return other.LabelText.Equals(LabelText) && other.RectBrush.Equals(RectBrush); 
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion
        }
    }

}
