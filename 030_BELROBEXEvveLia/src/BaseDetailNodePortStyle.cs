/*
 * Lays out the card slots of a node's detail drawing, turns per-card port tables into port and
 * label positions, and renders the node's overlay graphics. The constructor fills SlotPositions
 * once from the slot container, placing slots left to right. Port and label calculations then
 * combine those positions with the slot sizes, the first-card offset, and either the filled image
 * size or its scale. CreateVisual and UpdateVisual share a RenderDataCache stored on the
 * container, and UpdateVisual redraws only when the new cache does not equal the stored one.
 * Derived styles supply the sizes, offsets and per-card X and Y model tables.
 */
namespace BELROBEX.EvveLia
{
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using static BELROBEX.GUIModel.Statics;
    using BELROBEX.GuiRD;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using yWorks.Canvas;
    using yWorks.Canvas.Drawing;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Support;
    using yWorks.Support.Extensions;
    using yWorks.Support.Windows;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.LabelModels;
    using yWorks.yFiles.UI.Model;

    /// <summary>
    /// Specifies a detail style which supports arbitrarily positioned ports and localized element and custom foreground rendering.
    /// </summary>
    public abstract class BaseDetailNodePortStyle : SimpleAbstractNodeStyle<CanvasContainer>, IDetailNodePortStyle, IDefaultNodeStyle
    {
        /// <summary>
        /// Horizontal gap added after each slot when slot positions are laid out; it is also part
        /// of L3SlotSize's width.
        /// </summary>
        private const double DefaultXSpaceBetweenSlots = 0.5;

        /// <summary>
        /// Slot sizes are in unscaled filled-image units. Rendering and label placement multiply
        /// them by FilledImageScale, while port placement divides by FilledImageSize.
        /// </summary>
        protected static readonly SizeD CsmSlotSize = new SizeD(357, 745);
        protected static readonly SizeD IfcSlotSize = new SizeD(120, 745);
        protected static readonly SizeD PsuSlotSize = new SizeD(239, 745);
        /// <summary>
        /// Spans two default-size slots plus the gap between them: 120 * 2 + 0.5 = 240.5 wide and
        /// 745 high.
        /// </summary>
        protected static readonly SizeD L3SlotSize = new SizeD(IfcSlotSize.Width * 2 + DefaultXSpaceBetweenSlots, IfcSlotSize.Height);

        /// <summary>
        /// Each model table maps a port number to an offset from the card centre, as a fraction of
        /// the slot size, so -0.5 is the left or top edge and 0.5 the right or bottom edge. Here
        /// ports 1 to 8 sit in a left column and ports 9 to 16 in a right column.
        /// </summary>
        protected static readonly Dictionary<int, double> XModelSixteenPorts = new Dictionary<int, double>() { { 1, -0.25 }, { 2, -0.25 }, { 3, -0.25 }, { 4, -0.25 }, { 5, -0.25 }, { 6, -0.25 }, { 7, -0.25 }, { 8, -0.25 }, { 9, 0.25 }, { 10, 0.25 }, { 11, 0.25 }, { 12, 0.25 }, { 13, 0.25 }, { 14, 0.25 }, { 15, 0.25 }, { 16, 0.25 } };

        /// <summary>
        /// X values of 0 and 1 alternate. Port placement adds 0.5 and multiplies by the slot width,
        /// so for a slot of default width 120 an X of 1 lands at 180: beyond one slot, but inside
        /// the 240.5 of L3SlotSize.
        /// </summary>
        protected static readonly Dictionary<int, double> XModelDoubleSlotPorts = new Dictionary<int, double>() { { 1, 0 }, { 2, 1 }, { 3, 0 }, { 4, 1 }, { 5, 0 }, { 6, 1 }, { 7, 0 }, { 8, 1 }, { 9, 0 }, { 10, 0.38 } };

        protected static readonly Dictionary<int, double> YModelFourPortsLarge = new Dictionary<int, double>() { { 1, -0.3 }, { 2, -0.1 }, { 3, 0.1 }, { 4, 0.3 } };

        protected static readonly Dictionary<int, double> YModelEightPorts = new Dictionary<int, double>() { { 1, -0.34 }, { 2, -0.26 }, { 3, -0.14 }, { 4, -0.06 }, { 5, 0.06 }, { 6, 0.14 }, { 7, 0.26 }, { 8, 0.34 } };

        protected static readonly Dictionary<int, double> YModelFourPortsSmall = new Dictionary<int, double>() { { 1, -0.4 }, { 2, -0.3 }, { 3, -0.2 }, { 4, -0.1 } };

        protected static readonly Dictionary<int, double> YModelOnePortBottom = new Dictionary<int, double>() { { 1, 0.3 } };

        protected static readonly Dictionary<int, double> ModelOnePortMiddle = new Dictionary<int, double>() { { 1, 0 } };

        protected static readonly Dictionary<int, double> YModelSerialPortSpecial = new Dictionary<int, double>() { { 1, -0.3 }, { 2, -0.14 }, { 3, -0.06 }, { 4, 0.06 }, { 5, 0.14 }, { 6, 0.26 }, { 7, 0.34 } };

        /// <summary>
        /// Ports 9 to 16 repeat the rows of ports 1 to 8, so together with XModelSixteenPorts they
        /// form two columns of eight.
        /// </summary>
        protected static readonly Dictionary<int, double> YModelSixteenPorts = new Dictionary<int, double>() { { 1, -0.35 }, { 2, -0.25 }, { 3, -0.15 }, { 4, -0.05 }, { 5, 0.05 }, { 6, 0.15 }, { 7, 0.25 }, { 8, 0.35 }, { 9, -0.35 }, { 10, -0.25 }, { 11, -0.15 }, { 12, -0.05 }, { 13, 0.05 }, { 14, 0.15 }, { 15, 0.25 }, { 16, 0.35 } };

        /// <summary>
        /// Consecutive ports share a Y value, so an X table that alternates between two values, as
        /// XModelDoubleSlotPorts does, puts each pair side by side.
        /// </summary>
        protected static readonly Dictionary<int, double> YModelL3FrontEndPorts = new Dictionary<int, double>() { { 1, -0.3 }, { 2, -0.3 },{ 3, -0.16 }, { 4, -0.16 }, { 5, -0.02 },{ 6, -0.02 }, { 7, 0.12 },{ 8, 0.12 }, { 9, 0.3 }, { 10, -0.43 } };

        protected static readonly Dictionary<int, double> YModelSixPorts = new Dictionary<int, double>() { { 1, -0.3 }, { 2, -0.19 }, { 3, -0.08 }, { 4, 0.03 }, { 5, 0.14 }, { 6, 0.25 } };

        /// <summary>
        /// We need to cache data in visuals using the IVisualCreator implementation
        /// that we need to consider when rendering ourselves. This way we can get
        /// the rendering time here if the information is the same as used to create
        /// the visual to avoid the creation of new visuals for better performance.
        /// </summary>
        protected struct RenderDataCache
        {
            /// <summary>
            /// Equality compares only this value; NodeBorderStatus and ReRenderNode are carried
            /// along but do not decide whether UpdateVisual redraws.
            /// </summary>
            public bool NodeEnabledStatus { get; private set; }
            public NetworkNodeTag.EnumNodeStatus NodeBorderStatus { get; private set; }
            public bool ReRenderNode { get; set; }

            public RenderDataCache(bool nodeEnableStatus)
                : this()
            {
                this.NodeEnabledStatus = nodeEnableStatus;
            }

            /// <summary>
            /// Two caches are equal when their enabled statuses match, and UpdateVisual uses this
            /// as its only test for a redraw.
            /// </summary>
            public bool Equals(RenderDataCache other)
            {
                var obj1 = other.NodeEnabledStatus.Equals(this.NodeEnabledStatus);
                return obj1;
            }

            /// <summary>
            /// Returns false for null or for any other runtime type before comparing as a
            /// RenderDataCache.
            /// </summary>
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

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Gets current node x size needed to look like a 16-slot node.
        /// </summary>
        public abstract SizeD NodeCreationSize { get; }

        /// <summary>
        /// Gets the offset to the first card.
        /// </summary>
        /// <returns></returns>
        public abstract PointD OffsetCard { get; }

        /// <summary>
        /// Gets the x size of node and other with filled visual images.
        /// </summary>
        protected abstract SizeD FilledImageSize { get; }

        /// <summary>
        /// Gets the scale used by filled visual images.
        /// </summary>
        protected virtual double FilledImageScale { get { return 0.2; } }

        /// <summary>
        /// Gets the offset to the first card on used by all styles (0,0) by default
        /// </summary>
        protected virtual PointD FilledImageFirstCardOffset { get { return PointD.Origin; } }

        /// <summary>
        /// Gets the size of the composite node.
        /// </summary>
        public abstract SizeD NodeSize { get; }

        /// <summary>
        /// Gets the slot container.
        /// </summary>
        public ISlotContainer SlotContainer { get; private set; }

        /// <summary>
        /// Gets the slot positions.
        /// </summary>
        public Dictionary<string, PointD> SlotPositions { get; } = new Dictionary<string, PointD>();

        /// <summary>
        /// Gets the label positions.
        /// </summary>
        public Dictionary<string, ILabelModelParameter> LabelPositions { get; } = new Dictionary<string, ILabelModelParameter>();

        /// <summary>
        /// Returns the style instance itself, so callers going through IDefaultNodeStyle get this
        /// detail style for rendering.
        /// </summary>
        public virtual INodeStyle ItsStyle
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the horizontal space between two slots.
        /// </summary>
        public virtual double XSpaceBetweenSlots
        {
            get
            {
                return DefaultXSpaceBetweenSlots;
            }
        }

        /// <summary>
        /// Gets or sets the slots holding double slot cards.
        /// </summary>
        public virtual List<string> L3CardSlots { get; set; }

        /// <summary>
        /// Y-coordinate for each card port
        /// </summary>
        protected Dictionary<string, Dictionary<int, double>> YModelPerCard { get; } = new Dictionary<string, Dictionary<int, double>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// X-coordinate for each card port
        /// </summary>
        protected Dictionary<string, Dictionary<int, double>> XModelPerCard { get; } = new Dictionary<string, Dictionary<int, double>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDetailNodePortStyle"/> class.
        /// </summary>
        protected BaseDetailNodePortStyle(ISlotContainer slotContainer)
        {
            // The container must be assigned before CalculateSlotPositions, which reads it;
            // positions are calculated only from here.
            this.SlotContainer = slotContainer;
            this.CalculateSlotPositions();
        }

        /// <summary>
        /// Calculates the relative port location parameters for the given port.
        /// </summary>
        public virtual bool XYParamForPortLocationModel(IElement port, ref double portLocationX, ref double portLocationY)
        {
            // The port's card is either its direct parent or its grandparent; if neither level is
            // a ConfiguredCard, no location is produced.
            var card = port.Parent as ConfiguredCard ?? port.Parent.Parent as ConfiguredCard;
            if (card == null)
            {
                return false;
            }

            // An extension port on a card with an extension child is placed in the child's slot,
            // but GetRelativePoint below still picks its model tables from the port's own parent
            // card.
            if (port is IExtensionPort && card is IExtensionParentCard)
            {
                var extensionChild = ((IExtensionParentCard)card).ExtensionChild;
                if (extensionChild != null)
                {
                    card = extensionChild;
                }
            }

            PointD relativePoint = default(PointD);
            // Fails when no Y value exists for this card type and port number.
            if (!this.GetRelativePoint(port, ref relativePoint))
            {
                return false;
            }

            MethodResult mr = MethodResult.OK;
            // A null SlotContainer yields a null slot and therefore false.
            var slot = this.SlotContainer?.GetSlot(card.ElementAddress.Name, ref mr);
            if (slot == null || !mr.Success)
            {
                return false;
            }

            // Slot origin in unscaled filled-image units, shifted by the first-card offset.
            PointD slotOrigin = this.FilledImageFirstCardOffset + this.SlotPosition(card.ElementAddress.Name);
            SizeD slotSize = this.SlotSize(slot.Type);

            // shift from centered coordinates to coordinates relative to the slot's upper left corner
            relativePoint += new PointD(0.5, 0.5);
            // Example: a Y offset of -0.3 becomes 0.2, so a 745-high slot at Y 0 puts the port 149
            // units down the slot.
            PointD portPoint = new PointD(slotOrigin.X + slotSize.Width * relativePoint.X, slotOrigin.Y + slotSize.Height * relativePoint.Y);

            // Converts to a fraction of the filled image size centred on the node, the same
            // convention as the model tables; for example, 149 / 745 - 0.5 = -0.3 if the image
            // were exactly one slot high.
            portLocationX = portPoint.X / this.FilledImageSize.Width - 0.5;
            portLocationY = portPoint.Y / this.FilledImageSize.Height - 0.5;
            return true;
        }

        /// <summary>
        /// Gets the port location relative to the center of its card.
        /// </summary>
        protected virtual bool GetRelativePoint(IElement port, ref PointD relativePortLocation)
        {
            var card = port.Parent as ConfiguredCard ?? port.Parent.Parent as ConfiguredCard;
            if (card == null)
            {
                return false;
            }

            // Tables are keyed first by card ElementType, compared case-insensitively, and then by
            // the port number from the port's address.
            string cardType = card.ElementType;
            int portNumber = port.ElementAddress.Number;
            Dictionary<int, double> yModel;
            double y;
            if (!this.YModelPerCard.TryGetValue(cardType, out yModel) || !yModel.TryGetValue(portNumber, out y))
            {
                return false;
            }

            // Y is written before X is looked up. If there is no X entry, relativePortLocation
            // keeps whatever X the caller passed in, which for XYParamForPortLocationModel is
            // default(PointD), the card centre.
            relativePortLocation.Y = y;

            Dictionary<int, double> xModel;
            double x;
            if (this.XModelPerCard.TryGetValue(cardType, out xModel) && xModel.TryGetValue(portNumber, out x))
            {
                relativePortLocation.X = x;
            }
            return true;
        }

        /// <summary>
        /// Calculates the location of the label of the given card.
        /// </summary>
        public virtual bool XYParamForCardLabelLocation(IElement element, ref double cardLocationX, ref double cardLocationY)
        {
            // Only cards get label locations; any other element returns false.
            var card = element as ConfiguredCard;
            if (card == null)
            {
                return false;
            }

            MethodResult mr = MethodResult.OK;
            var slot = this.SlotContainer?.GetSlot(card.ElementAddress.Name, ref mr);
            if (slot == null || !mr.Success)
            {
                return false;
            }

            PointD slotPosition = this.SlotPosition(card.ElementAddress.Name);
            SizeD slotSize = this.SlotSize(slot.Type);
            // On nodes that are not high-capacity, a card that occupies a double slot is measured
            // with L3SlotSize, so its label centres over both slots.
            if (!this.SlotContainer.IsHighCapacityNode)
            {
                var configuredNode = BELROBEX.GUIModel.Extensions.GetNode(card) as ConfiguredNode;
                if (card.CardImplementationCommon.UsesDoubleSlot(configuredNode?.ElementType))
                {
                    slotSize = L3SlotSize;
                }
            }

            // Chooses the anchor on the label's side: the left edge middle for West, the right
            // edge middle for East, bottom centre for South, and top centre for North or any other
            // parameter.
            ILabelModelParameter labelPosition = this.LabelPosition(card.ElementAddress.Name);
            double x;
            double y;
            if (labelPosition == ExteriorLabelModel.West)
            {
                x = slotPosition.X;
                y = slotPosition.Y + slotSize.Height * 0.5;
            }
            else if (labelPosition == ExteriorLabelModel.East)
            {
                x = slotPosition.X + slotSize.Width;
                y = slotPosition.Y + slotSize.Height * 0.5;
            }
            else if (labelPosition == ExteriorLabelModel.South)
            {
                x = slotPosition.X + slotSize.Width * 0.5;
                y = slotPosition.Y + slotSize.Height;
            }
            else
            {
                x = slotPosition.X + slotSize.Width * 0.5;
                y = slotPosition.Y;
            }

            // Unlike port locations, the result is an absolute offset in scaled image units.
            // Example: a North label on a 120-wide slot at X 239.5 with no first-card offset gives
            // (239.5 + 60) * 0.2 = 59.9, with Y 0.
            cardLocationX = (this.FilledImageFirstCardOffset.X + x) * this.FilledImageScale;
            cardLocationY = (this.FilledImageFirstCardOffset.Y + y) * this.FilledImageScale;
            return true;
        }

        /// <summary>
        /// Gets the label model parameter for the label of the given card.
        /// </summary>
        public virtual bool ModelParamForCardLabelLocation(IElement card, ref ILabelModelParameter labelModelParameter)
        {
            // Always North here; derived styles may override this.
            labelModelParameter = ExteriorLabelModel.North;
            return true;
        }

        /// <summary>
        /// Gets the position of the given slot, or the origin when the slot is unknown.
        /// </summary>
        public virtual PointD SlotPosition(string slotName)
        {
            PointD position;
            if (!this.SlotPositions.TryGetValue(slotName, out position))
            {
                // High-capacity nodes get no calculated positions, so all their slots resolve to
                // the origin unless entries are added to SlotPositions.
                return PointD.Origin;
            }
            return position;
        }

        /// <summary>
        /// Gets the label position of the given slot.
        /// </summary>
        public virtual ILabelModelParameter LabelPosition(string slotName)
        {
            return ExteriorLabelModel.North;
        }

        /// <summary>
        /// Gets the size of a slot of the given type.
        /// </summary>
        public virtual SizeD SlotSize(SlotType slotType)
        {
            // Psu slots use PsuSlotSize, Nsm slots use CsmSlotSize, and every other type falls
            // back to IfcSlotSize.
            switch (slotType)
            {
                case SlotType.Psu:
                    return PsuSlotSize;
                case SlotType.Nsm:
                    return CsmSlotSize;
                default:
                    return IfcSlotSize;
            }
        }

        /// <summary>
        /// Calculates the slot positions
        /// </summary>
        private void CalculateSlotPositions()
        {
            if (this.SlotContainer == null)
            {
                return;
            }

            // High-capacity nodes leave SlotPositions empty.
            if (this.SlotContainer.IsHighCapacityNode) // Slotcontainer have no use with L3, we use Extension Item method
            {
                return;
            }

            // The running value named Y is used as the X coordinate. Slots go left to right on one
            // row, each starting where the previous slot's width plus XSpaceBetweenSlots ended: a
            // Psu slot at 0 moves the next slot to 239.5, and an Ifc slot there moves the
            // following one to 360.
            double Y = 0;
            foreach (var slotName in this.SlotContainer.GetAllSlots())
            {
                // Add throws on a duplicate slot name, which would abort the constructor.
                this.SlotPositions.Add(slotName, new PointD(Y, 0));
                MethodResult mr = MethodResult.OK;
                var slot = this.SlotContainer.GetSlot(slotName, ref mr);
                // SlotSize and XSpaceBetweenSlots are virtual and called from the base
                // constructor, so overrides run before a derived constructor body and must not
                // depend on fields that body sets.
                Y += this.SlotSize(slot.Type).Width + XSpaceBetweenSlots;
            }
        }

        /// <inheritdoc/>
        protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
        {
            // create a container
            var container = new CanvasContainer() { AllowDrop = false };
            // The cache is built before rendering so that Render can store it on the container for
            // the later comparison in UpdateVisual.
            var cache = this.CreateRenderDataCache(renderContext, node);

            // render into it using a RenderContext
            this.Render(renderContext, node, container, cache);

            // set bounds for the visual
            container.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());

            // return the container
            return container;
        }

        /// <inheritdoc/>
        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext,
            CanvasContainer oldVisual)
        {
            // get data cached in the visual object
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            // Only the enabled status is compared, so changes to labels or other tag data keep the
            // old drawing until that status changes or a new visual is created.
            var newCache = this.CreateRenderDataCache(renderContext, node);
            if (!newCache.Equals(oldCache))
            {
                // Children are cleared first because Render appends the name template and the
                // drawing rather than replacing them.
                oldVisual.Children.Clear();
                this.Render(renderContext, node, oldVisual, newCache);
            }

            // update bounds for the visual
            oldVisual.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());

            // reuse
            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            // A null tag, or one that is not a DefaultElementTag, counts as disabled.
            return new RenderDataCache((node.Tag as DefaultElementTag)?.NodeEnabledStatus ?? false);
        }

        protected virtual void Render(IRenderContext renderContext, INode node, CanvasContainer container,
            RenderDataCache cache)
        {
            // Stored first so the container carries the data that UpdateVisual reads back.
            container.SetRenderDataCache(cache);
            // highCapacity is true when a slot container exists and is not a high-capacity node;
            // it gates the double-slot backgrounds below.
            bool highCapacity = this.SlotContainer != null && !this.SlotContainer.IsHighCapacityNode;
            // Top margin for the name template: -20 on high-capacity nodes, and -10 otherwise,
            // including when there is no slot container.
            int yDistanceComponentName = this.SlotContainer != null && this.SlotContainer.IsHighCapacityNode ? -20 : -10;

            // use a resource to add custom UI elements
            var template = Application.Current.Resources["NodeNameTag"] as DataTemplate;
            // If the NodeNameTag resource is missing or its root is not a Grid, the node is drawn
            // without the name element.
            if (template != null)
            {
                var itemsControl = template.LoadContent() as Grid;
                if (itemsControl != null)
                {
                    itemsControl.DataContext = node.Tag;
                    itemsControl.Margin = (Thickness)new InsetsD(0, yDistanceComponentName, 0, 0);
                    container.Children.Add(itemsControl);
                }
            }
            var drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                // Draws one DoubleSlot image per listed slot, placed at the slot position plus the
                // first-card offset and then scaled; L3CardSlots must not be null when this branch
                // is reached.
                if (highCapacity && this.L3CardSlots.Count > 0)
                {
                    ImageBrush l3SlotBrush = new ImageBrush();
                    l3SlotBrush.ImageSource = ImageHelpMethods.LoadImage(Brand.GetImageUri("DoubleSlot.png"));
                    foreach (var slotName in this.L3CardSlots)
                    {
                        PointD p = ((this.FilledImageFirstCardOffset + this.SlotPosition(slotName)) * this.FilledImageScale);
                        // Example: at the default scale of 0.2, the 240.5 x 745 double slot is
                        // drawn 48.1 x 149.
                        SizeD s = L3SlotSize * this.FilledImageScale;
                        dc.DrawRectangle(l3SlotBrush, null, new Rect(p, s));
                    }
                }
                var tag = node.Tag as DefaultElementTag;
                // Disabled nodes get an overlay the size of NodeSize, which is not multiplied by
                // FilledImageScale.
                if (tag != null && tag.NodeEnabledStatus == false)
                {
                    dc.DrawRoundedRectangle(MyBrushes.DisabledNodeBrush(), Pens.Transparent, new Rect(0, 0, NodeSize.Width, NodeSize.Height), 3, 3);
                }
                foreach (var label in node.Labels)
                {
                    TwoStylesLabelTag ts = label.Tag as TwoStylesLabelTag;
                    // Only labels whose tag is a TwoStylesLabelTag marked visible are drawn here.
                    if (ts != null && ts.LabelIsVisible == true)
                    {
                        // Text starts 40 units right of the anchor by default, 110 units left for
                        // West, and 35 units along the rotated axis for North and South.
                        double offset = 40;
                        FlowDirection fd = FlowDirection.LeftToRight;
                        int rotation = 0;
                        if (ts.LabelModelParameter == ExteriorLabelModel.West)
                        {
                            offset = -110;
                        }
                        else if (ts.LabelModelParameter == ExteriorLabelModel.North)
                        {
                            offset = 35;
                            rotation = 270;
                        }
                        else if (ts.LabelModelParameter == ExteriorLabelModel.South)
                        {
                            offset = 35;
                            rotation = 90;
                        }

                        var typeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

                        FormattedText formattedText = new FormattedText(label.Text, System.Globalization.CultureInfo.CurrentCulture, fd, typeface, 10, Brushes.Black);

                        // Centres the text vertically on the anchor by moving it up half its
                        // height.
                        Point point = new Point(ts.RelativePointInDetailStyle.X + offset, ts.RelativePointInDetailStyle.Y - (formattedText.Height / 2));
                        // Rotation is about the anchor, so the X offset turns with it: 270 degrees
                        // sends North text upward, and 90 degrees sends South text downward.
                        if (rotation != 0)
                        {
                            // Start using the matrix
                            var rot90 = new RotateTransform(rotation);
                            rot90.CenterX = ts.RelativePointInDetailStyle.X;
                            rot90.CenterY = ts.RelativePointInDetailStyle.Y;
                            dc.PushTransform(rot90);
                        }
                        dc.DrawText(formattedText, point);
                        // Pop must match the PushTransform above, or later labels would inherit
                        // the rotation.
                        if (rotation != 0)
                        {
                            // Stop using the matrix
                            dc.Pop();
                        }
                    }
                }
            }
            container.Children.Add(drawingVisual);
        }

        protected override RectD GetBounds(INode node, ICanvasContext canvasContext)
        {
            // Bounds cover only the node layout; labels drawn outside it are handled in IsVisible.
            return node.Layout.ToRectD();
        }

        /// <inheritdoc/>
        protected override bool IsVisible(INode node, RectD clip, ICanvasContext canvasContext)
        {
            if (base.IsVisible(node, clip, canvasContext))
            {
                return true;
            }

            // while we draw node labels outside the node own bounds this visibility fix is needed
            clip = clip.GetEnlarged(10);
            foreach (ILabel label in node.Labels)
            {
                if (clip.IntersectsLine(node.Layout.GetCenter(), label.Layout.GetCenter()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
