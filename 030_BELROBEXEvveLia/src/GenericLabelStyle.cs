namespace BELROBEX.EvveLia
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using DevExpress.Xpf.Bars;
    using BELROBEX.GuiRD;
    using yWorks.Canvas;
    using yWorks.Canvas.Drawing;
    using yWorks.Canvas.Geometry;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Support.Windows;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.Model;

    /// <summary>
    /// Creates a label style that can wrap a yFiles-Style.
    /// This is needed due to the yFiles-Design.
    /// See <see cref="https://www.yworks.com/products/yfiles/doc/developers-guide/uidevguide/styledev/simpleabstractlabelstyle.htm"/>
    /// </summary>
    public class MyXamlLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        #region Fields

        /// <summary>
        /// The inner label style wrapped by this style.
        /// </summary>
        private readonly LabelControlLabelStyle innerLabelStyle;
        #endregion Fields
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MyXamlLabelStyle"/> class.
        /// </summary>
        /// <param name="templateName">Name of the style in XAML-file.</param>
        public MyXamlLabelStyle(string templateName)
        {
            // instantiate the style with default properties
            this.innerLabelStyle = new LabelControlLabelStyle();
            // The key names a style resource looked up by the inner style; a key that is not found
            // only shows up when the label is drawn.
            this.innerLabelStyle.StyleResourceKey = templateName;
        }
        #endregion Constructors
        #region Protected methods

        /// <summary>
        /// This is a helper method that can be used by implementers to create a visual.
        /// </summary>
        /// <returns> Returns the created visual.</returns>
        /// <param name="label">The label instance to which the style instance is assigned to.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            var newCanvasContainer = new CanvasContainer();
            RenderDataCache renderDataCache = this.CreateRenderDataCache(renderContext, label);
            this.Render(renderContext, label, newCanvasContainer, renderDataCache);

            return(newCanvasContainer);
        }

        /// <summary>
        /// Updates the visual previously created by the <see cref="CreateVisual(yWorks.yFiles.UI.Model.ILabel,yWorks.Canvas.Drawing.IRenderContext)"/>
        /// method.
        /// This method will be called on a regular basis. So make sure
        /// that it is as fast as possible.
        /// </summary>
        /// <returns>
        /// Returns the visual to be used for the label.
        /// This can either be the same visual object as passed in as
        /// the <paramref name="oldVisual"/>
        /// parameter or a new instance with the old
        /// visual being discarded.
        /// </returns>
        /// <param name="label">The label instance to which the style instance is assigned to.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        /// <param name="oldVisual">The visual instance previously been created in
        /// the <see cref="CreateVisual(yWorks.yFiles.UI.Model.ILabel,yWorks.Canvas.Drawing.IRenderContext)"/>
        /// method. </param>
        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // The cache was stored in the container by Render; the new cache is built from the
            // current tag and compared with it to decide whether to rebuild.
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache renderDataCache = this.CreateRenderDataCache(renderContext, label);

            // A cache that was never stored comes back as the default struct with a null
            // LabelText, so the comparison is made on the newly built cache, whose text is never
            // null.
            if (!renderDataCache.Equals(cache))
            {
                // just remove old children
                oldVisual.Children.Clear();
                // The same container is refilled, so the visual handed to the canvas keeps its
                // identity.
                this.Render(renderContext, label, oldVisual, renderDataCache);
            }

            return(oldVisual);
        }

        /// <summary>
        /// This method is called to create an instance of RenderDataCache.
        /// </summary>
        /// <param name="context">The render context.</param>
        /// <param name="label">The label.</param>
        /// <returns>
        /// An instance that has <c>Equals</c> and <c>GetHashCode</c> overridden. This instance will be used to cache the relevant
        /// aspects of the label so that an unchanged visual may be reused with little effort.
        /// </returns>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // Labels without a TextLabelTag get a fixed cache with text "0" and a white brush, so
            // their (empty) visual is reused on every update.
            var tag = label.Tag as TextLabelTag;
            if (tag == null)
            {
                return(new RenderDataCache("0", Brushes.White, false, false));
            }

            // The brush is always Red for tagged labels, so in practice only the text, the enabled
            // state and the rerender request can cause a rebuild.
            return(new RenderDataCache(tag.Text, Brushes.Red, tag.IsEnabled, tag.ReRenderElement));
        }

        /// <summary>
        ///     Creates the default visual in a specific style.
        /// </summary>
        /// <param name="label"> The label to create the visualization for. </param>
        /// <param name="renderContext"> The context to use for creating the visualization. </param>
        /// <param name="container"> The container to put the visual into. </param>
        /// <param name="cache"> The cached data to use instead of the tag instance. </param>
        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            // The stored cache always carries Rerender false; if the tag still has ReRenderElement
            // true on the next update, the caches differ and the label is rebuilt once.
            cache.Rerender = false;
            container.SetRenderDataCache(cache);

            // show text label if it is unit vertex label
            var tag = label.Tag as TextLabelTag;
            if (tag != null)
            {
                // Clearing the tag flag after drawing means the rebuild requested by the tag is
                // consumed here, and a later update with an unchanged tag reuses the visual.
                tag.ReRenderElement = false;
                // The inner template style draws the actual text; this wrapper only decides when
                // that drawing is rebuilt.
                Visual v = this.innerLabelStyle.Renderer.GetVisualCreator(label, this.innerLabelStyle).CreateVisual(renderContext);
                container.Add(v);
            }
        }

        /// <summary>
        ///     Implementation of <see cref="SimpleAbstractLabelStyle{V}.GetPreferredSize(yWorks.yFiles.UI.Model.ILabel)" />
        ///     that calls the underlying label style to obtain the preferred size.
        /// </summary>
        /// <param name="label"> The label. </param>
        /// <returns> The preferred size. </returns>
        protected override SizeD GetPreferredSize(ILabel label)
        {
            return(this.innerLabelStyle.Renderer.GetPreferredSize(label, this.innerLabelStyle));
        }
        #endregion Protected methods
        #region Types

        /// <summary>
        ///     An internal storage for the actual rendering data of the label.
        /// </summary>
        protected struct RenderDataCache
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="RenderDataCache"/> struct.
            /// </summary>
            /// <param name="label">Is this a name label for a vertex. </param>
            /// <param name="rectBrush">The desired rect brush.</param>
            /// <param name="labelVisible">The desired actual content state.</param>
            /// <param name="rerender">If the label should be rendered again.</param>
            public RenderDataCache(string label, Brush rectBrush, bool labelVisible, bool rerender)
                : this()
            {
                // A null text becomes an empty string so Equals can call LabelText.Equals without
                // a null check.
                this.LabelText = string.IsNullOrEmpty(label) ? string.Empty : label;
                this.LabelVisible = labelVisible;
                this.RectBrush = rectBrush;
                this.Rerender = rerender;
            }

            /// <summary>
            /// Gets a value indicating whether [label visible].
            /// </summary>
            /// <value>
            /// <c>true</c> if [label visible]; otherwise, <c>false</c>.
            /// </value>
            public bool LabelVisible { get; private set; }

            /// <summary>
            /// Gets the label text.
            /// </summary>
            /// <value>
            /// The label text.
            /// </value>
            public string LabelText { get; private set; }

            /// <summary>
            /// Gets the rect brush.
            /// </summary>
            /// <value>
            /// The rect brush.
            /// </value>
            public Brush RectBrush { get; private set; }

            /// <summary>
            /// Gets or sets a value indicating whether [rerender].
            /// </summary>
            /// <value>
            ///     <c>true</c> if [rerender]; otherwise, <c>false</c>.
            /// </value>
            public bool Rerender { get; set; }

            /// <summary>
            ///     Determines whether the specified <paramref name="other"/> is equal to this instance.
            /// </summary>
            /// <returns>
            ///     Crude comparison of render data caches.
            /// </returns>
            /// <param name="other">The other.</param>
            public bool Equals(RenderDataCache other)
            {
                // RectBrush is compared by Equals, and both brushes used come from Brushes, so
                // equal colors compare equal here.
                return(other.LabelText.Equals(this.LabelText) && other.LabelVisible.Equals(this.LabelVisible) && other.RectBrush.Equals(this.RectBrush)
                    && other.Rerender.Equals(this.Rerender));
            }

            /// <summary>
            ///     Determines whether the specified <paramref name="obj"/> is equal to this instance.
            /// </summary>
            /// <returns>
            ///     <c>true</c> if the specified <paramref name="obj"/> is equal to this instance; otherwise, <c>false</c>.
            /// </returns>
            /// <param name="obj">The object.</param>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return(false);
                }

                // Only a boxed cache of this exact struct type can be equal; the struct of another
                // style class with the same name is a different type.
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return(false);
                }

                return(this.Equals((RenderDataCache)obj));
            }

            /// <summary>
            ///     Returns a hash code for this instance.
            /// </summary>
            /// <returns>
            ///     A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
            /// </returns>
            public override int GetHashCode()
            {
                // The hash comes from the default struct implementation, not from the fields
                // compared in Equals; equality here is only used for the update check, not as a
                // dictionary key.
                return(base.GetHashCode());
            }
        }
        #endregion Types
    }

    /// <summary>
    /// Creates a label style that can wrap a yFiles-Style.
    /// This is needed due to the yFiles-Design.
    /// See <see cref="https://www.yworks.com/products/yfiles/doc/developers-guide/uidevguide/styledev/simpleabstractlabelstyle.htm"/>
    /// </summary>
    public class MyInvLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        #region Fields

        /// <summary>
        /// The inner label style wrapped by this style.
        /// </summary>
        private readonly ILabelStyle innerLabelStyle;
        #endregion Fields
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MyInvLabelStyle"/> class.
        /// </summary>
        /// <param name="innerLabelStyle">The inner label style.</param>
        public MyInvLabelStyle(ILabelStyle innerLabelStyle)
        {
            this.innerLabelStyle = innerLabelStyle;
        }
        #endregion Constructors
        #region Protected methods

        /// <summary>
        /// This is a helper method that can be used by implementers to create a visual.
        /// </summary>
        /// <returns> Returns the created visual.</returns>
        /// <param name="label">The label instance to which the style instance is assigned to.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            var newCanvasContainer = new CanvasContainer();
            RenderDataCache renderDataCache = this.CreateRenderDataCache(renderContext, label);
            this.Render(renderContext, label, newCanvasContainer, renderDataCache);

            return(newCanvasContainer);
        }

        /// <summary>
        /// Updates the visual previously created by the <see cref="CreateVisual(yWorks.yFiles.UI.Model.ILabel,yWorks.Canvas.Drawing.IRenderContext)"/>
        /// method.
        /// This method will be called on a regular basis. So make sure
        /// that it is as fast as possible.
        /// </summary>
        /// <returns>
        /// Returns the visual to be used for the label.
        /// This can either be the same visual object as passed in as
        /// the <paramref name="oldVisual"/>
        /// parameter or a new instance with the old
        /// visual being discarded.
        /// </returns>
        /// <param name="label">The label instance to which the style instance is assigned to.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        /// <param name="oldVisual">The visual instance previously been created in
        /// the <see cref="CreateVisual(yWorks.yFiles.UI.Model.ILabel,yWorks.Canvas.Drawing.IRenderContext)"/>
        /// method. </param>
        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache renderDataCache = this.CreateRenderDataCache(renderContext, label);

            // Only a change in the highlight flag rebuilds the container; text or style changes of
            // the inner style alone are not detected here.
            if (!renderDataCache.Equals(cache))
            {
                // just remove old children
                oldVisual.Children.Clear();
                this.Render(renderContext, label, oldVisual, renderDataCache);
            }

            return(oldVisual);
        }

        /// <summary>
        /// This method is called to create an instance of RenderDataCache.
        /// </summary>
        /// <param name="context">The render context.</param>
        /// <param name="label">The label.</param>
        /// <returns>
        /// An instance that has <c>Equals</c> and <c>GetHashCode</c> overridden. This instance will be used to cache the relevant
        /// aspects of the label so that an unchanged visual may be reused with little effort.
        /// </returns>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            var tag = label.Tag as ModelItemTag;
            if (tag == null)
            {
                // Without a ModelItemTag the label is treated as not highlighted, so nothing is
                // drawn.
                return(new RenderDataCache(false));
            }

            return(new RenderDataCache(tag.ElementExtraHighlight));
        }

        /// <summary>
        ///     Creates the default visual in a specific style.
        /// </summary>
        /// <param name="label"> The label to create the visualization for. </param>
        /// <param name="renderContext"> The context to use for creating the visualization. </param>
        /// <param name="container"> The container to put the visual into. </param>
        /// <param name="cache"> The cached data to use instead of the tag instance. </param>
        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            container.SetRenderDataCache(cache);

            // show text label if it is unit vertex label
            var tag = label.Tag as ModelItemTag;
            // The inner style is drawn only while ElementExtraHighlight is set; otherwise the
            // container stays empty but the cache is still stored so the next update can tell when
            // the highlight turns on.
            if (tag != null && tag.ElementExtraHighlight)
            {
                Visual v = this.innerLabelStyle.Renderer.GetVisualCreator(label, this.innerLabelStyle).CreateVisual(renderContext);
                container.Add(v);
            }
        }

        /// <summary>
        ///     Implementation of <see cref="SimpleAbstractLabelStyle{V}.GetPreferredSize(yWorks.yFiles.UI.Model.ILabel)" />
        ///     that calls the underlying label style to obtain the preferred size.
        /// </summary>
        /// <param name="label"> The label. </param>
        /// <returns> The preferred size. </returns>
        protected override SizeD GetPreferredSize(ILabel label)
        {
            // The preferred size comes from the inner style even when nothing is drawn, so the
            // label keeps its space whether highlighted or not.
            return(this.innerLabelStyle.Renderer.GetPreferredSize(label, this.innerLabelStyle));
        }
        #endregion Protected methods
        #region Types

        /// <summary>
        ///     An internal storage for the actual rendering data of the label.
        /// </summary>
        protected struct RenderDataCache
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="RenderDataCache"/> struct.
            /// </summary>
            /// <param name="labelVisible">The desired actual content state.</param>
            public RenderDataCache(bool labelVisible)
                : this()
            {
                this.LabelVisible = labelVisible;
            }

            /// <summary>
            /// Gets a value indicating whether [label visible].
            /// </summary>
            /// <value>
            /// <c>true</c> if [label visible]; otherwise, <c>false</c>.
            /// </value>
            public bool LabelVisible { get; private set; }

            /// <summary>
            ///     Determines whether the specified <paramref name="other"/> is equal to this instance.
            /// </summary>
            /// <returns>
            ///     Crude comparison of render data caches that ignores the actual colors used.
            /// </returns>
            /// <param name="other">The other.</param>
            public bool Equals(RenderDataCache other)
            {
                return(other.LabelVisible.Equals(this.LabelVisible));
            }

            /// <summary>
            ///     Determines whether the specified <paramref name="obj"/> is equal to this instance.
            /// </summary>
            /// <returns>
            ///     <c>true</c> if the specified <paramref name="obj"/> is equal to this instance; otherwise, <c>false</c>.
            /// </returns>
            /// <param name="obj">The object.</param>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return(false);
                }

                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return(false);
                }

                return(this.Equals((RenderDataCache)obj));
            }

            /// <summary>
            ///     Returns a hash code for this instance.
            /// </summary>
            /// <returns>
            ///     A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
            /// </returns>
            public override int GetHashCode()
            {
                return(base.GetHashCode());
            }
        }
        #endregion Types
    }

    /// <summary>
    /// Creates a label style that can wrap a yFiles-Style.
    /// This is needed due to the yFiles-Design.
    /// See <see cref="https://www.yworks.com/products/yfiles/doc/developers-guide/uidevguide/styledev/simpleabstractlabelstyle.htm"/>
    /// </summary>
    public class MyToolbarLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        #region Fields

        /// <summary>
        /// The inner label style wrapped by this style.
        /// </summary>
        private readonly SimpleLabelStyle innerLabelStyle;

        /// <summary>
        /// The follow command.
        /// </summary>
        private readonly ICommand followCommand;

        /// <summary>
        /// The navigate command.
        /// </summary>
        private readonly ICommand navigateCommand;
        #endregion Fields
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MyToolbarLabelStyle"/> class.
        /// </summary>
        /// <param name="followCommand">The follow command.</param>
        /// <param name="navigateCommand">The navigate command.</param>
        /// <param name="innerLabelStyle">The inner label style.</param>
        public MyToolbarLabelStyle(ICommand followCommand, ICommand navigateCommand, SimpleLabelStyle innerLabelStyle)
        {
            this.innerLabelStyle = innerLabelStyle;

            this.followCommand = followCommand;
            this.navigateCommand = navigateCommand;
        }
        #endregion Constructors
        #region Protected methods

        /// <summary>
        /// This is a helper method that can be used by implementers to create a visual.
        /// </summary>
        /// <returns> Returns the created visual.</returns>
        /// <param name="label">The label instance to which the style instance is assigned to.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            var newCanvasContainer = new CanvasContainer();
            RenderDataCache renderDataCache = this.CreateRenderDataCache(renderContext, label);
            this.Render(renderContext, label, newCanvasContainer, renderDataCache);
            // The visual is placed 10 units above the label layout; for example, an AnchorY of 0
            // gives an arranged AnchorY of -10.
            ArrangeByLayout(
                newCanvasContainer,
                new OrientedRectangle(label.Layout.AnchorX, label.Layout.AnchorY - 10.0, label.Layout.Width,
                    label.Layout.Height),
                true);
            return(newCanvasContainer);
        }

        /// <summary>
        /// Updates the visual previously created by the <see cref="CreateVisual(yWorks.yFiles.UI.Model.ILabel,yWorks.Canvas.Drawing.IRenderContext)"/>
        /// method.
        /// This method will be called on a regular basis. So make sure
        /// that it is as fast as possible.
        /// </summary>
        /// <returns>
        /// Returns the visual to be used for the label.
        /// This can either be the same visual object as passed in as
        /// the <paramref name="oldVisual"/>
        /// parameter or a new instance with the old
        /// visual being discarded.
        /// </returns>
        /// <param name="label">The label instance to which the style instance is assigned to.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        /// <param name="oldVisual">The visual instance previously been created in
        /// the <see cref="CreateVisual(yWorks.yFiles.UI.Model.ILabel,yWorks.Canvas.Drawing.IRenderContext)"/>
        /// method. </param>
        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            RenderDataCache cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache renderDataCache = this.CreateRenderDataCache(renderContext, label);

            if (!renderDataCache.Equals(cache))
            {
                // just remove old children
                oldVisual.Children.Clear();
                // The handlers are detached before Render attaches them again, so a rebuilt
                // toolbar never runs the hover handlers twice for one mouse event.
                oldVisual.MouseEnter -= this.Grid_MouseEnter;
                oldVisual.MouseLeave -= this.Grid_MouseLeave;
                this.Render(renderContext, label, oldVisual, renderDataCache);
            }

            // The update path arranges by the unshifted label layout, while creation shifts the
            // box 10 units up, so the first and later placements can differ by that offset.
            ArrangeByLayout(oldVisual, label.Layout, true);
            return(oldVisual);
        }

        /// <summary>
        /// This method is called to create an instance of RenderDataCache.
        /// </summary>
        /// <param name="context">The render context.</param>
        /// <param name="label">The label.</param>
        /// <returns>
        /// An instance that has <c>Equals</c> and <c>GetHashCode</c> overridden. This instance will be used to cache the relevant
        /// aspects of the label so that an unchanged visual may be reused with little effort.
        /// </returns>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            var tag = label.Tag as ModelItemTag;
            if (tag != null)
            {
                // The cache holds only the highlight state and the rerender request; a change to
                // the element name alone does not rebuild the toolbar.
                return new RenderDataCache(tag.ElementExtraHighlight, tag.ReRenderElement);
            }

            // A label without a ModelItemTag gets a fixed cache, so its visual is built once and
            // then reused.
            return new RenderDataCache(false, false);
        }

        /// <summary>
        ///     Creates the default visual in a specific style
        ///     using a <see cref="System.Windows.Data.Binding" />.
        /// </summary>
        /// <param name="label"> The label to create the visualization for. </param>
        /// <param name="renderContext"> The context to use for creating the visualization. </param>
        /// <param name="container"> The container to put the visual into. </param>
        /// <param name="cache"> The cached data to use instead of the tag instance. </param>
        private void Render(IRenderContext renderContext, ILabel label, CanvasContainer container, RenderDataCache cache)
        {
            // Rerender is cleared on the cache stored in the container, so the next update only
            // differs from it when the tag raises ReRenderElement again; a tag that keeps the flag
            // set forces a rebuild on every update.
            cache.Rerender = false;
            container.SetRenderDataCache(cache);
            DetailLinkTag tag = label.Tag as DetailLinkTag;

            // Labels whose tag is not a DetailLinkTag get an empty container, but the cache is
            // already stored, so later updates compare against it and do not retry until the tag
            // data changes.
            if (tag == null)
            {
                return;
            }

            // The flag on the tag is reset here, after the cache was built from it, so one request
            // from the tag causes exactly one rebuild.
            tag.ReRenderElement = false;

            // A new bar manager, theme and bar items are created on every rebuild; the cache
            // comparison keeps this from happening on updates where nothing changed.
            var barManager = new BarManager();
            // The theme is set on this bar manager so the toolbar gets the theme's look no matter
            // where the canvas sits in the window.
            var newTheme = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            newTheme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            DevExpress.Xpf.Core.ThemeManager.SetTheme(barManager, newTheme);

            var followBarItem = new BarCheckItem();
            followBarItem.Command = this.followCommand;
            // Both commands receive the label itself as their parameter, not the tag.
            followBarItem.CommandParameter = label;
            followBarItem.Hint = GuiTranslation.Translate("NWDetailGraphShowButton", ModuleType.MainApp);

            System.Windows.Data.Binding bindingShowElement = new System.Windows.Data.Binding("ShowElement");
            bindingShowElement.Source = tag;
            // IsChecked follows ShowElement on the tag through this binding, with the tag as the
            // source.
            followBarItem.SetBinding(BarCheckItem.IsCheckedProperty, bindingShowElement);
            followBarItem.Glyph = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/EvveLia;component/Icons/viewlayout.png"));
            followBarItem.GlyphSize = GlyphSize.Large;

            var navigateBarItem = new BarButtonItem();
            navigateBarItem.Command = this.navigateCommand;
            navigateBarItem.CommandParameter = label;
            navigateBarItem.Hint = GuiTranslation.Translate("NWDetailGraphNavigateButton", ModuleType.MainApp);
            navigateBarItem.Glyph = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/EvveLia;component/Icons/viewlayout.png"));
            navigateBarItem.GlyphSize = GlyphSize.Large;

            var mainBar = new Bar();
            barManager.Bars.Add(mainBar);

            mainBar.Items.Add(followBarItem);
            mainBar.Items.Add(navigateBarItem);

            var grid = new System.Windows.Controls.Grid();
            grid.Name = "Mygrid";
            // The label is kept in the grid's Tag so the hover code can reach it from the sender.
            grid.Tag = label;
            grid.Background = MyBrushes.TransparentLabelBrush();
            grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            // The grid is the content of the bar manager, and the bar manager is what is added to
            // the canvas container, so the theme set on the manager applies to the whole toolbar.
            barManager.Child = grid;

            // visual element to display
            string elementShortName = string.Empty;
            // Without an element the name text stays empty, but the toolbar is still built.
            if (tag.ItsElement != null)
            {
                elementShortName = tag.ItsElement.GetElementName();
            }

            var label1 = new System.Windows.Controls.TextBlock
            {
                Text = elementShortName,
                Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
                Margin = new Thickness(0.0, 0.0, 0.0, 0.0),
                FontSize = this.innerLabelStyle.TypefaceFormat.Size,
                Foreground = this.innerLabelStyle.TextBrush,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Background = followBarItem.IsChecked == true ? MyBrushes.FollowMeLabelBrush() : MyBrushes.TransparentLabelBrush()
            };
            System.Windows.Controls.Grid.SetRow(label1, 0);
            grid.Children.Add(label1);

            var barContainer = new BarContainerControl
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Background = Brushes.Transparent,
                DrawBorder = false
            };
            barManager.AddBarToContainer(mainBar, barContainer);
            // The toolbar starts hidden and is only shown while the mouse is over the grid; Hidden
            // keeps its space in the second row, so the grid size does not jump on hover.
            barContainer.Visibility = Visibility.Hidden;
            System.Windows.Controls.Grid.SetRow(barContainer, 1);
            grid.Children.Add(barContainer);

            grid.MouseEnter += this.Grid_MouseEnter;
            grid.MouseLeave += this.Grid_MouseLeave;
            // A minimum width of 100 keeps room for the two toolbar buttons when the element name
            // is short or empty.
            grid.MinWidth = 100.0;
            container.Add(barManager);
        }

        /// <summary>
        /// Implementation of <see cref="M:yWorks.yFiles.UI.Drawing.SimpleAbstractLabelStyle`1.GetPreferredSize(yWorks.yFiles.UI.Model.ILabel)" />
        /// that calls the underlying label style to obtain the preferred size.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <returns>
        /// The preferred size.
        /// </returns>
        protected override SizeD GetPreferredSize(ILabel label)
        {
            // The size is measured through the inner SimpleLabelStyle, not from the toolbar grid
            // that is drawn, so the drawn toolbar may be larger than the label layout.
            return this.innerLabelStyle.Renderer.GetPreferredSize(label, innerLabelStyle);
        }

        /// <summary>
        /// Handles the MouseLeave event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs" /> instance containing the event data.</param>
        private void Grid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Controls.Grid grid = sender as System.Windows.Controls.Grid;

            if (grid == null)
            {
                return;
            }

            BarContainerControl barContainer = null;
            System.Windows.Controls.TextBlock elementLabel = null;

            // The hover handlers find the name text and the toolbar by child position: index 0 is
            // the TextBlock and index 1 is the bar container, matching the order in which Render
            // adds them.
            if (grid.Children.Count == 2)
            {
                elementLabel = grid.Children[0] as System.Windows.Controls.TextBlock;
                barContainer = grid.Children[1] as BarContainerControl;
            }
            else if (grid.Children.Count == 1)
            {
                elementLabel = grid.Children[0] as System.Windows.Controls.TextBlock;
            }

            if (elementLabel != null)
            {
                elementLabel.FontWeight = FontWeights.Normal;
            }

            if (barContainer != null)
            {
                barContainer.Visibility = Visibility.Hidden;
            }

            GenericLabelStyles.StartMouseLeaveAnimation(grid);
            // Setting the override to null returns control of the cursor to the elements under the
            // mouse, undoing the hidden cursor set on enter.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Handles the MouseEnter event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs" /> instance containing the event data.</param>
        private void Grid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Controls.Grid grid = sender as System.Windows.Controls.Grid;

            if (grid == null)
            {
                return;
            }

            BarContainerControl barContainer = null;
            System.Windows.Controls.TextBlock elementLabel = null;

            if (grid.Children.Count == 2)
            {
                elementLabel = grid.Children[0] as System.Windows.Controls.TextBlock;
                barContainer = grid.Children[1] as BarContainerControl;
            }
            else if (grid.Children.Count == 1)
            {
                elementLabel = grid.Children[0] as System.Windows.Controls.TextBlock;
            }

            if (elementLabel != null)
            {
                elementLabel.FontWeight = FontWeights.Bold;
            }

            if (barContainer != null)
            {
                barContainer.Visibility = Visibility.Visible;
            }

            GenericLabelStyles.StartMouseEnterAnimation(grid);

            // Without a toolbar the cursor is hidden while the pointer is over the grid;
            // MouseLeave resets the override to null.
            if (barContainer == null)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.None;
            }
        }
        #endregion Protected methods
        #region Types

        /// <summary>
        ///     An internal storage for the actual rendering data of the label.
        /// </summary>
        protected struct RenderDataCache
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="RenderDataCache"/> struct.
            /// </summary>
            /// <param name="ischecked">Checked.</param>
            /// <param name="rerender">Rerender.</param>
            public RenderDataCache(bool ischecked, bool rerender)
                : this()
            {
                this.Checked = ischecked;
                this.Rerender = rerender;
            }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="RenderDataCache" /> is checked.
            /// </summary>
            /// <value>
            ///   <c>true</c> if checked; otherwise, <c>false</c>.
            /// </value>
            public bool Checked { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [rerender].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [rerender]; otherwise, <c>false</c>.
            /// </value>
            public bool Rerender { get; set; }

            /// <summary>
            ///     Determines whether the specified <paramref name="other"/> is equal to this instance.
            /// </summary>
            /// <returns>
            ///     Crude comparison of render data caches that ignores the actual colors used.
            /// </returns>
            /// <param name="other">The other.</param>
            public bool Equals(RenderDataCache other)
            {
                // Two caches count as equal when the checked state and the rerender request match;
                // the name text is not compared.
                return(other.Checked.Equals(this.Checked) && other.Rerender.Equals(this.Rerender));
            }

            /// <summary>
            ///     Determines whether the specified <paramref name="obj"/> is equal to this instance.
            /// </summary>
            /// <returns>
            ///     <c>true</c> if the specified <paramref name="obj"/> is equal to this instance; otherwise, <c>false</c>.
            /// </returns>
            /// <param name="obj">The object.</param>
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

                return this.Equals((RenderDataCache)obj);
            }

            /// <summary>
            ///     Returns a hash code for this instance.
            /// </summary>
            /// <returns>
            ///     A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
            /// </returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        #endregion Types
    }
}
