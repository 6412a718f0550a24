#region module using

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Data;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

using yWorks.Canvas.Input;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Support.Windows;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
#endregion

namespace BELROBEX.EvveLia
{
    // yfiles labels stlye for nw detail tooltip
    //
    public class MyToolbarLabelStyle2 : SimpleAbstractLabelStyle<CanvasContainer>
    {
        private readonly SimpleLabelStyle innerLabelStyle;
        private readonly ICommand followCommand;
        private readonly ICommand navigateCommand;

        public MyToolbarLabelStyle2(ICommand followCommand, ICommand navigateCommand, SimpleLabelStyle innerLabelStyle)
        {
            this.innerLabelStyle = innerLabelStyle;
            this.followCommand = followCommand;
            this.navigateCommand = navigateCommand;
        }

        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            var container = new CanvasContainer();

            var cache = CreateRenderDataCache(renderContext, label);

            // do the actual rendering
            Render(renderContext, label, container, cache);

            // The container is arranged 10 units above the label's anchor so the name
            // row sits above the spot where the hover toolbar row opens; UpdateVisual arranges by
            // the unshifted layout, so the label moves by 10 after its first update.
            ArrangeByLayout(container, new OrientedRectangle(label.Layout.AnchorX, label.Layout.AnchorY - 10, label.Layout.Width, label.Layout.Height), true);

            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // get the cached data from the container
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();

            var newCache = CreateRenderDataCache(renderContext, label);

            // Rerendering happens only when the highlight or rerender flag read from the tag
            // differs from the cached pair, so other tag changes such as ShowElement or the
            // element name stay stale until one of those flags flips.
            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();
                // Handlers were attached to the Grid child, not to the container, so these
                // removals do not detach anything; the Grid is dropped by the Clear above and a
                // fresh one with new handlers comes from Render.
                oldVisual.MouseEnter -= Grid_MouseEnter;
                oldVisual.MouseLeave -= Grid_MouseLeave;

                // do the actual rendering
                Render(renderContext, label, oldVisual, newCache);
            }

            ArrangeByLayout(oldVisual, label.Layout, true);
            return oldVisual;
        }

        // helper struct for caching all relevant render data
        protected struct RenderDataCache
        {
            public bool Checked { get; set; }
            public bool Rerender { get; set; }

            public RenderDataCache(bool ischecked, bool rerender)
                : this()
            {
                Checked = ischecked;
                Rerender = rerender;
            }

            /// <summary>
            /// Determines wether the other <see cref="RenderDataCache"/> instance is equal to the current instance.
            /// </summary>
            /// <param name="other">The <see cref="RenderDataCache"/> to compare with the current instance</param>
            /// <returns>true, if the instances are considered to be equal, false otherwise.</returns>
            public bool Equals(RenderDataCache other)
            {
                return other.Checked.Equals(Checked) && other.Rerender.Equals(Rerender);
            }

            /// <summary>
            /// Determines whether the <see cref="System.Object"/> is equal to the current instance.
            /// </summary>
            /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
            /// <returns>true if the specified <see cref="System.Object"/> is equal to the current instance; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache)obj);
            }

            /// <summary>
            /// Returns a hash code for the current instance.
            /// </summary>
            /// <returns>A hash code for the current <see cref="System.Object"/>.</returns>
            public override int GetHashCode()
            {
                // Equal instances share the struct's default hash, which is consistent with
                // Equals; these caches are only compared, never used as dictionary keys in the
                // shown code.
                return base.GetHashCode();
            }
        }

        // helper method for retrieving the render data
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            ModelItemTag tag = label.Tag as ModelItemTag;
            if (tag != null)
            {
                // ModelItemTag supplies both flags; labels with any other tag compare as (false,
                // false) and never rebuild through the cache.
                return new RenderDataCache(tag.ElementExtraHighlight, tag.ReRenderElement);
            }
            return new RenderDataCache(false, false);
        }

        // render the actual label using shape primitives
        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            // Rerender is stored as false whatever the tag reported, so a tag that keeps
            // ReRenderElement true makes the next update differ again and rebuild once more.
            cache.Rerender = false;
            container.SetRenderDataCache(cache);

            DetailLinkTag detailtag = label.Tag as DetailLinkTag;
            // Only DetailLinkTag labels get content; the cache is stored first so an empty
            // container is not rebuilt on every update.
            if (detailtag == null) 
                return;
            // Clearing the flag on the tag makes the next cache read false, matching the stored
            // cache, so one request triggers one rebuild.
            detailtag.ReRenderElement = false;

            Grid myItemGrid = new Grid();
            myItemGrid.Name = "Mygrid";
            myItemGrid.Tag = label;


            // A transparent, non-null background lets the Grid receive MouseEnter and MouseLeave
            // over its whole area, not only over the text.
            myItemGrid.Background = MyBrushes.TransparentLabelBrush();

            myItemGrid.RowDefinitions.Add(new RowDefinition());
            myItemGrid.RowDefinitions.Add(new RowDefinition());

            string SelLabelText = string.Empty;
            if (detailtag.ItsElement != null)
                SelLabelText = detailtag.ItsElement.GetElementName();
            
            // The text block carries the tag so the hover handler can pass it as the command
            // parameter and binding source for the toolbar buttons.
            TextBlock text = new TextBlock
            {
                Text = SelLabelText,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = innerLabelStyle.TypefaceFormat.Size,
                Foreground = innerLabelStyle.TextBrush,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Tag = detailtag,
                Background = detailtag.ShowElement ? MyBrushes.FollowMeLabelBrush() : MyBrushes.TransparentLabelBrush()
            };

            Grid.SetRow(text, 0);
            myItemGrid.Children.Add(text);

            myItemGrid.MouseEnter += Grid_MouseEnter;
            myItemGrid.MouseLeave += Grid_MouseLeave;
            
            // A minimum width of 100 keeps the hover toolbar's two buttons from being squeezed
            // when the element name is short.
            myItemGrid.MinWidth = 100;

            container.Add(myItemGrid);
        }

        // delegate method to the inner label style
        protected override SizeD GetPreferredSize(ILabel label)
        {
            // Size comes from the inner style, so the toolbar row added on hover is not part of
            // the preferred size and can overflow the label bounds.
            return innerLabelStyle.Renderer.GetPreferredSize(label, innerLabelStyle);
        }


        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid grid = sender as Grid;
            if(grid == null)  return;

            TextBlock child = null;
            if (grid.Children.Count > 0)
            {
                child = grid.Children[0] as TextBlock;
            }
            // The toolbar frame is always the second child, added in row 1 by Grid_MouseEnter;
            // removing it on leave keeps exactly one frame per hover.
            if (grid.Children.Count > 1)
            {
                GroupFrame child2 = grid.Children[1] as GroupFrame;
                if(child2 != null)
                {
                    grid.Children.Remove(child2);

                }
            }
            if (child != null) 
                child.FontWeight = FontWeights.Normal;

            GenericLabelStyles.StartMouseLeaveAnimation(grid);
            // Clearing the override resets the cursor for the whole application, not just this
            // label.
            Mouse.OverrideCursor = null;
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid == null) return;

            TextBlock child = null;
            if (grid.Children.Count > 0)
            {
                child = grid.Children[0] as TextBlock;
                // The toolbar is built anew on every enter; Grid_MouseLeave must remove it,
                // otherwise repeated hovers stack frames in row 1.
                if (child != null)
                {
                    child.FontWeight = FontWeights.Bold;

                    GroupFrame frame = new GroupFrame();

                    const string id = "NDACTheme1";
                    const string assemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";

                    Theme theme = new Theme(id, assemblyName, "Standard Themes", null, null)
                        { AssemblyName = assemblyName };
                    // The theme is set on the frame only, so the button editor inside picks up
                    // that theme without touching the rest of the diagram.
                    ThemeManager.SetTheme(frame, theme);

                    ButtonEdit button = new ButtonEdit
                    {
                        ShowText = false,
                        AllowDefaultButton = false,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        HorizontalContentAlignment = HorizontalAlignment.Center,
                        BorderThickness = new Thickness(0)
                    };

                    ButtonInfo btinfo = new ButtonInfo
                    {
                        Command = followCommand,
                        CommandParameter = child.Tag,
                        ToolTip = GuiRD.GuiTranslation.Translate("NWDetailGraphShowButton",GuiRD.ModuleType.MainApp),
                        GlyphKind = GlyphKind.Regular,
                        Content = new Image()
                        {
                            Source = new BitmapImage(new Uri("pack://application:,,,/EvveLia;component/Icons/viewlayout.png")),
                        
                        },
                    };
                    // IsChecked binds one way to ShowElement on the tag, reflecting the follow
                    // state that also drives the text background in Render.
                    btinfo.SetBinding(DevExpress.Xpf.Bars.BarCheckItem.IsCheckedProperty, new Binding("ShowElement") { Source = child.Tag });

                    button.Buttons.Add(btinfo);


                    ButtonInfo btinfo2 = new ButtonInfo
                    {
                        Command = navigateCommand,
                        CommandParameter = child.Tag,
                        ToolTip = GuiRD.GuiTranslation.Translate("NWDetailGraphNavigateButton", GuiRD.ModuleType.MainApp),
                        GlyphKind = GlyphKind.Regular,
                        Content = new Image()
                        {
                            Source = new BitmapImage(new Uri("pack://application:,,,/EvveLia;component/Icons/viewlayout.png")),

                        },
                    };

                    button.Buttons.Add(btinfo2);


                    frame.Content = button;
                    Grid.SetRow(frame, 1);
                    grid.Children.Add(frame);
                }
            }
            GenericLabelStyles.StartMouseEnterAnimation(grid);
        }
    }

    public class VrfLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();

            RenderDataCache cache = CreateRenderDataCache(renderContext, label);

            // do the actual rendering
            Render(renderContext, label, container, cache);

            ArrangeByLayout(container, label.Layout, false);

            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // get the cached data from the container
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();

            var newCache = CreateRenderDataCache(renderContext, label);

            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();

                // do the actual rendering
                Render(renderContext, label, oldVisual, newCache);
            }

            ArrangeByLayout(oldVisual, label.Layout, false);
            return oldVisual;
        }

        protected struct RenderDataCache
        {
            public VrfLabelTag.EnumVrfLabelStatus LabelStatus { get; private set; }

            public RenderDataCache(VrfLabelTag.EnumVrfLabelStatus labelStatus)
                : this()
            {
                LabelStatus = labelStatus;
            }

            /// <summary>
            /// Determines wether the other <see cref="RenderDataCache"/> instance is equal to the current instance.
            /// </summary>
            /// <param name="other">The <see cref="RenderDataCache"/> to compare with the current instance</param>
            /// <returns>true, if the instances are considered to be equal, false otherwise.</returns>
            public bool Equals(RenderDataCache other)
            {
                return other.LabelStatus.Equals(LabelStatus);
            }

            /// <summary>
            /// Determines whether the <see cref="System.Object"/> is equal to the current instance.
            /// </summary>
            /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
            /// <returns>true if the specified <see cref="System.Object"/> is equal to the current instance; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache)obj);
            }

            /// <summary>
            /// Returns a hash code for the current instance.
            /// </summary>
            /// <returns>A hash code for the current <see cref="System.Object"/>.</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        // helper method for retrieving the render data
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            VrfLabelTag tag = label.Tag as VrfLabelTag;

            // Labels without a VrfLabelTag cache as eNone, and Render draws nothing for them.
            return new RenderDataCache(tag != null ? tag.LabelStatus : VrfLabelTag.EnumVrfLabelStatus.eVrfNotUsed);
        }

        // render the actual label using shape primitives
        private void Render(IRenderContext renderContext, yWorks.yFiles.UI.Model.ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);
            VrfLabelTag tag = label.Tag as VrfLabelTag;
            if (tag == null) return;
            // Defaults apply to every status other than used and querier: an 18-unit grey disc
            // with a 0.5 outline and the cross inset 4 on each side.
            double esize = 18;
            double offset = 4;

            Pen outlinePen = new Pen(Brushes.Black, 0.5);

            Brush fillcolor = Brushes.Gray;
            switch (tag.LabelStatus)
            {
                case VrfLabelTag.EnumVrfLabelStatus.eVrfUsed:
                    fillcolor = Brushes.LightGray;
                    outlinePen.Brush = Brushes.Black;
                    outlinePen.Thickness = 1;
                    // For a 20-unit disc with offset 5 the cross runs from (5,5) to (15,15) and
                    // from (15,5) to (5,15), centred inside the outline.
                    esize = 20;
                    offset = 5;
                    break;
                case VrfLabelTag.EnumVrfLabelStatus.eQuerier:
                    fillcolor = Brushes.Blue;
                    outlinePen.Brush = Brushes.Black;
                    outlinePen.Thickness = 1;
                    esize = 20;
                    offset = 5;
                    break;
            }

            Ellipse ellipse = new Ellipse();
            ellipse.Fill = fillcolor;
            ellipse.Width = esize;
            ellipse.Height = esize;
            ellipse.SetPen(outlinePen);

            Line linea = new Line();
            linea.X1 = offset;
            linea.Y1 = offset;
            linea.X2 = esize - offset;
            linea.Y2 = esize - offset;
            linea.Stroke = outlinePen.Brush;
            linea.StrokeThickness = outlinePen.Thickness;

            Line lineb = new Line();
            lineb.X1 = esize - offset;
            lineb.Y1 = offset;
            lineb.X2 = offset;
            lineb.Y2 = esize - offset;
            lineb.Stroke = outlinePen.Brush;
            lineb.StrokeThickness = outlinePen.Thickness;

            container.Add(ellipse);
            container.Add(linea);
            container.Add(lineb);
        }


        protected override SizeD GetPreferredSize(ILabel label)
        {
            // Fixed at 20 to match the largest disc; the 18-unit default disc leaves a 2-unit
            // margin at right and bottom.
            return new SizeD(20, 20);
        }



    }

    public class VirtualRouterNameLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        public ILabelStyle InnerLabelStyle { get; set; }

        public VirtualRouterNameLabelStyle(ILabelStyle innerLabelStyle)
        {
            InnerLabelStyle = innerLabelStyle;
        }
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            var container = new CanvasContainer();

            // calculate immediate-mode render data
            var cache = CreateRenderDataCache(renderContext, label);

            // do the actual rendering
            Render(renderContext, label, container, cache);

            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // get the cached data from the container
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();

            var newCache = CreateRenderDataCache(renderContext, label);

            // always re-render
            oldVisual.Children.Clear();

            // do the actual rendering
            Render(renderContext, label, oldVisual, newCache);

            // return the updated visual
            return oldVisual;
        }

        protected struct RenderDataCache
        {
            public bool LabelVisible { get; private set; }


            public RenderDataCache(bool labelVisible)
                : this()
            {
                LabelVisible = labelVisible;
            }

            /// <summary>
            /// Determines wether the other <see cref="RenderDataCache"/> instance is equal to the current instance.
            /// </summary>
            /// <param name="other">The <see cref="RenderDataCache"/> to compare with the current instance</param>
            /// <returns>true, if the instances are considered to be equal, false otherwise.</returns>
            public bool Equals(RenderDataCache other)
            {
                return other.LabelVisible.Equals(LabelVisible);
            }

            /// <summary>
            /// Determines whether the <see cref="System.Object"/> is equal to the current instance.
            /// </summary>
            /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
            /// <returns>true if the specified <see cref="System.Object"/> is equal to the current instance; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache)obj);
            }

            /// <summary>
            /// Returns a hash code for the current instance.
            /// </summary>
            /// <returns>A hash code for the current <see cref="System.Object"/>.</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        // helper method for retrieving the render data
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            var tag = label.Tag;
            // LabelVisible is always true, so comparing caches would never trigger a rebuild;
            // hence the unconditional rerender.
            return new RenderDataCache(true);
        }

        // render the actual label using shape primitives
        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);
            // The inner style draws into its own visual, which is placed in the container without
            // arranging it.
            Visual innerLabelVisual = InnerLabelStyle.Renderer.GetVisualCreator(label, InnerLabelStyle).CreateVisual(renderContext);
            container.Add(innerLabelVisual);
        }

        // delegate method to the inner label style
        protected override SizeD GetPreferredSize(ILabel label)
        {
            return InnerLabelStyle.Renderer.GetPreferredSize(label, InnerLabelStyle);
        }

    }


    /// <summary>
    /// Square port  DetailView
    /// </summary>
    public class BaseSquarePortStyle : SimpleAbstractPortStyle<CanvasContainer>
    {
        /// <summary>
        /// Size of Port
        /// </summary>
        public double PortSize { get; private set; }

        /// <summary>
        /// Fill brush
        /// </summary>
        public Brush MainBrush { get; set; }

        /// <summary>
        /// Semi-transparent white used for ports whose tag does not allow actions, unless the
        /// custom brush is fixed.
        /// </summary>
        private Brush testBrush = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255));

        private bool customBrushFixed;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSquarePortStyle"/> class.
        /// </summary>
        public BaseSquarePortStyle()
        {
            PortSize = 16;
            MainBrush = Brushes.White;
        }

        /// <summary>
        /// With customBrushFixed, MainBrush is used even when the action is not allowed.
        /// </summary>
        public BaseSquarePortStyle(double portSize, Brush customBrush, bool customBrushFixed = false)
        {
            PortSize = portSize;
            MainBrush = customBrush;
            this.customBrushFixed = customBrushFixed;
        }

        /// <summary>
        /// Creates a visual for a port using Converter.
        /// </summary>
        protected override CanvasContainer CreateVisual(IPort port, IRenderContext renderContext)
        {
            var container = new CanvasContainer();

            // calculate immediate-mode render data
            var cache = CreateRenderDataCache(renderContext, port);

            // do the actual rendering
            Render(renderContext, port, container, cache);

            // return the updated visual
            return container;
        }

        /// <summary>
        /// Updates a visual for a port or returns a completely new visual.
        /// </summary>
        protected override CanvasContainer UpdateVisual(IPort port, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // get the old data from the container
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();

            // calculate immediate-mode render data
            var newCache = CreateRenderDataCache(renderContext, port);

            // Only enabled, selected and cross are compared; a change of LAG membership or
            // virtual-port status does not rebuild the shape.
            if (!newCache.Equals(cache))     // if anything has changed we need to re-create the visual tree 
            {
                oldVisual.Children.Clear();

                // do the actual rendering
                Render(renderContext, port, oldVisual, newCache);
            }

            // also update the "layout"
            Shape arrangeShape = oldVisual.Children.Count > 0 ? oldVisual.Children[0] as Shape : null;
            oldVisual.SetCanvasArrangeRect(arrangeShape != null ? RectD.FromCenter(port.Location.ToPoint(), new SizeD(arrangeShape.Width, arrangeShape.Height)).ToRect() : GetBounds(port, renderContext).ToRect());

            // return the updated visual
            return oldVisual;
        }

        #region helper classes for caching various render data

        protected struct RenderDataCache
        {
            public bool PortEnabled { get; private set; }
            public bool PortSelected { get; private set; }
            public bool PortCross { get; private set; }

            public RenderDataCache(bool portEnabled, bool portSelected, bool portCross = false)
                : this()
            {
                PortEnabled = portEnabled;
                PortSelected = portSelected;
                PortCross = portCross;
            }

            /// <summary>
            /// Determines wether the other <see cref="RenderDataCache"/> instance is equal to the current instance.
            /// </summary>
            /// <param name="other">The <see cref="RenderDataCache"/> to compare with the current instance</param>
            /// <returns>true, if the instances are considered to be equal, false otherwise.</returns>
            public bool Equals(RenderDataCache other)
            {
                return other.PortEnabled.Equals(PortEnabled) && other.PortSelected.Equals(PortSelected) && other.PortCross.Equals(PortCross);
            }

            /// <summary>
            /// Determines whether the <see cref="System.Object"/> is equal to the current instance.
            /// </summary>
            /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
            /// <returns>true if the specified <see cref="System.Object"/> is equal to the current instance; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache)obj);
            }

            /// <summary>
            /// Returns a hash code for the current instance.
            /// </summary>
            /// <returns>A hash code for the current <see cref="System.Object"/>.</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Renders visual.
        /// </summary>
        protected virtual void Render(IRenderContext renderContext, IPort portView, CanvasContainer container, RenderDataCache cache)
        {
            try
            {
                container.SetRenderDataCache(cache);

                double newPortSizeX = PortSize;
                double newPortSizeY = PortSize;

                double shapeEnlarge = 1;

                TwoStylesPortTag tag = portView.Tag as TwoStylesPortTag;
                if (tag != null)
                {
                    Shape shape;

                    // ActionAllowed is also part of the cache, so toggling it swaps the fill on
                    // the next update.
                    Brush fillingBrush = (customBrushFixed || tag.ActionAllowed) ? MainBrush : testBrush;

                    Pen pen = tag.PortIsSelected ? new Pen(Brushes.Black, 3) : new Pen(Brushes.Black, 1);

                    //if item is a LAG, draw circle
                    var parent = tag.ItsElement.Parent as BELROBEX.GUIModel.Port;
                    var port = tag.ItsElement as BELROBEX.GUIModel.Port;
                    bool addVrfCross = false;
                    if (parent != null && parent.IsLag)
                    {
                        shape = new Ellipse();
                    }
                    else
                    {
                        // if item is a vrf routing, draw bigger circle

                        if (port != null && port.IsVirtualPort())
                        {
                            shape = new Ellipse();
                            // With the default size 16 a virtual port becomes a 24-unit circle,
                            // centred by the arrange rect below.
                            shapeEnlarge = 1.5;
                            newPortSizeX = newPortSizeX * shapeEnlarge;
                            newPortSizeY = newPortSizeY * shapeEnlarge;
                            addVrfCross = true;
                        }
                        else
                        {
                            shape = new Rectangle();
                        }
                    }

                    shape.SetPen(pen);
                    shape.Fill = fillingBrush;
                    shape.Width = newPortSizeX;
                    shape.Height = newPortSizeY;
                    shape.Tag = tag;

                    container.Children.Add(shape);

                    if (tag.PortCross)
                    {
                        container.Children.Add(GetLagCrossVisual());
                    }
                    if (addVrfCross)
                    {
                        container.Children.Add(GetVRFCrossVisual(shapeEnlarge));
                    }

                }
                // Centring on the port location: for size 16 at (100,50) the rect is
                // (92,42,16,16). Ports without a TwoStylesPortTag get only this rect and no shape.
                container.SetCanvasArrangeRect(new Rect(portView.Location.X - (newPortSizeX * 0.5), portView.Location.Y - (newPortSizeY * 0.5), newPortSizeX, newPortSizeY));
            }
            catch (Exception e)
            {

                // Render errors are shown to the user instead of propagating out of the render
                // pass.
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, "SimplePortStyle rendering: " + e.Message);
            }
        }

        protected override RectD GetBounds(IPort port, ICanvasContext canvasContext)
        {
            // Bounds ignore the 1.5 enlargement of virtual ports.
            return RectD.FromCenter(port.Location.ToPoint(), new SizeD(PortSize, PortSize));
        }

        /// <summary>
        /// Creates an immutable structure caching the current configuration of <see cref="BaseSquarePortStyle"/>.
        /// </summary>
        /// <param name="context">Context in which the port is displayed.</param>
        /// <param name="port">Port instance.</param>
        /// <returns>Immutable collection of variables representing current look of the visualization.</returns>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, IPort port)
        {
            TwoStylesPortTag tag = port.Tag as TwoStylesPortTag;

            bool enabled = ((tag != null) && tag.ActionAllowed);
            bool selected = ((tag != null) && tag.PortIsSelected);
            bool cross = ((tag != null) && tag.PortCross);

            return new RenderDataCache(enabled, selected, cross);

        }

        private Visual GetVRFCrossVisual(double enlarged)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                // For an enlarged 24-unit port the cross runs from 5 to 19 on both axes, staying
                // inside the circle outline.
                double margin = 5;
                drawingContext.DrawLine(new Pen(Brushes.Black, 2), new Point(margin, margin), new Point(PortSize * enlarged - margin, PortSize * enlarged - margin));
                drawingContext.DrawLine(new Pen(Brushes.Black, 2), new Point(margin, PortSize * enlarged - margin), new Point(PortSize * enlarged - margin, margin));
            }

            return visual;
        }

        private Visual GetLagCrossVisual()
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                // The red cross spans the full PortSize square corner to corner, matching an
                // unenlarged port.
                drawingContext.DrawLine(new Pen(Brushes.Red, 1), new Point(0, 0), new Point(PortSize, PortSize));
                drawingContext.DrawLine(new Pen(Brushes.Red, 1), new Point(0, PortSize), new Point(PortSize, 0));
            }

            return visual;
        }

        #endregion

    }


}
