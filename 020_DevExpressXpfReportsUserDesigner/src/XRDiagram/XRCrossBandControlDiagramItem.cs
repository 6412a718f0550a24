/*
 * Diagram item for a report control that spans bands. It ties the item's position to a start band,
 * an end band, two points and a width. The constructor creates layout properties and attaches them
 * to the item, and InitializeCore binds them to the XRCrossBandControl and mirrors its border
 * width. A nested controller works in two directions. Its layout adjustments write bands, points
 * and width back from the item's diagram bounds, and UpdateLayout places the item from those
 * band-relative values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.InteractiveLayout.Native;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public abstract class XRCrossBandControlDiagramItem : XRControlDiagramItem {
        /// <summary>
        /// Created in the constructor, so it already exists when InitializeCore binds it to the
        /// report object.
        /// </summary>
        public readonly CrossBandControlLayoutProperties LayoutProperties;
        protected override void InitializeCore() {
            base.InitializeCore();
            CrossBandControlLayoutPropertiesBinder.Bind(LayoutProperties, XRObject);
            // The single BorderWidth value becomes a uniform thickness on all four sides.
            this.BindDiagramItemToXRObject(() => {
                BorderThickness = new Thickness(XRObject.BorderWidth);
            }, () => XRObject.BorderWidth);
        }
        /// <summary>
        /// Left empty so the base anchor binding never runs for cross-band items.
        /// </summary>
        protected override void BindAnchorsProperty() {
        }
        protected XRCrossBandControlDiagramItem() : base(false) {
            LayoutProperties = new CrossBandControlLayoutProperties(this);
            XRDiagramItemBase.SetLayoutProperties(this, LayoutProperties);
        }
        protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
            // Property names come from expressions, so renaming an XRCrossBandControl member
            // breaks compilation instead of silently unmapping the property.
            return base.GetEditableProperties().InjectProperty(XRDiagramItemProperties.StartPointFProperty, ExpressionHelper.GetPropertyName<XRCrossBandControl, PointFloat>(x => x.StartPointFloat))
                .InjectProperty(XRDiagramItemProperties.EndPointFProperty, ExpressionHelper.GetPropertyName<XRCrossBandControl, PointFloat>(x => x.EndPointFloat))
                .InjectProperty(XRDiagramItemProperties.WidthFProperty, ExpressionHelper.GetPropertyName<XRCrossBandControl, float>(x => x.WidthF));
        }

        /// <summary>
        /// Bands the control starts and ends in. Either may be null, and the adjustments then fall
        /// back to a null band or the origin point.
        /// </summary>
        BandDiagramItem startBand;
        BandDiagramItem endBand;

        internal BandDiagramItem StartBand {
            get { return startBand; }
            set { startBand = value; }
        }
        internal BandDiagramItem EndBand {
            get { return endBand; }
            set { endBand = value; }

        }
        protected override XRDiagramItemControllerBase CreateXRItemController() {
            return new XRCrossBandControlDiagramItemController(this);
        }
        protected class XRCrossBandControlDiagramItemController : XRDiagramItemControllerBase {
            public XRCrossBandControlDiagramItemController(IDiagramItem item)
                : base(item) {
            }

            public new XRCrossBandControlDiagramItem Item { get { return (XRCrossBandControlDiagramItem)base.Item; } }
            /// <summary>
            /// Turns the item's diagram bounds into band-relative property values, followed by the
            /// base adjustments.
            /// </summary>
            internal override IAdjustment CreateLayoutAdjustment(Rect_Angle_Sides diagramBounds, IActualPaddingInfo actualPadding, IMeasuredDiagram measuredDiagram) {
                // The start point is clamped to the top when the bounds sit above the diagram: a
                // top of -5 at X 10 gives (10, 0). Otherwise it is relative to the start band, or
                // the origin when there is no start band. Width is taken from the bounds relative
                // to the parent item.
                return new CombinedAdjustment(new IAdjustment[]{
                    new BandAdjustment(Item, XRDiagramItemProperties.StartBandProperty, () => Item.StartBand.MayBeReturn(x => x.With(m => m.XRObject as Band), () => null)),
                    new BandAdjustment(Item, XRDiagramItemProperties.EndBandProperty, () => Item.EndBand.MayBeReturn(x => x.With(m => m.XRObject as Band), () => null)),
                    new PointAdjustment(Item, XRDiagramItemProperties.StartPointProperty, () => diagramBounds.Rect.Top < 0 ? new Point(diagramBounds.Rect.X, 0) : Item.StartBand == null ? new Point() : Item.StartBand.GetItemRelativeRect(diagramBounds.Rect).Location),
                    new PointAdjustment(Item, XRDiagramItemProperties.EndPointProperty, () => {
                        Rect diagramItemRelativeBounds = diagramBounds.Rect;
                        // The end point is the bottom-left corner of the bounds, expressed in
                        // end-band coordinates.
                        return TranslatePoint(diagramItemRelativeBounds.BottomLeft, Item.EndBand);
                    }),
                    new DoubleAdjustment(Item, XRDiagramItemProperties.WidthProperty, () => { return Item.ParentItem().GetItemRelativeRect(diagramBounds.Rect).Width; }),
                    base.CreateLayoutAdjustment(diagramBounds, actualPadding, measuredDiagram)
                });
            }
            /// <summary>
            /// Writes one band property of the item from the band that getBand reports.
            /// </summary>
            public sealed class BandAdjustment : IAdjustment {
                readonly XRCrossBandControlDiagramItem item;
                readonly PropertyDescriptor property;
                readonly Func<Band> getBand;
                public BandAdjustment(XRCrossBandControlDiagramItem item, PropertyDescriptor property, Func<Band> getBand) {
                    this.item = item;
                    this.property = property;
                    this.getBand = getBand;
                }
                /// <summary>
                /// The check compares references, so two nulls count as no change.
                /// </summary>
                bool IAdjustment.HasChanges { get { return !object.ReferenceEquals(getBand(), property.GetValue(item)); } }
                /// <summary>
                /// Each Execute gets a pair of opposite actions, suspend/resume and then
                /// resume/suspend. This brackets the property change with a suspend and a matching
                /// resume in either direction.
                /// </summary>
                void IAdjustment.Apply(ITransaction transaction) {
                    transaction.Execute(new DiagramItemFinder(item), finder => {
                        GetXRControl(finder).Do(x => x.SuspendLayout());
                        return finder;
                    }, finder => {
                        GetXRControl(finder).Do(x => x.ResumeLayout());
                        return finder;
                    });

                    DiagramPropertyActions.SetItemProperty(transaction, item, getBand(), property);

                    transaction.Execute(new DiagramItemFinder(item), finder => {
                        GetXRControl(finder).Do(x => x.ResumeLayout());
                        return finder;
                    }, finder => {
                        GetXRControl(finder).Do(x => x.SuspendLayout());
                        return finder;
                    });
                }

                IEnumerable<IDiagramItem> IAdjustment.Items { get { yield return item; } }
                /// <summary>
                /// With yields null when the found item is not an IXRDiagramItem, and the Do calls
                /// then do nothing.
                /// </summary>
                static XRControl GetXRControl(DiagramItemFinder finder) {
                    var xrItem = finder.FindItem() as IXRDiagramItem;
                    return xrItem.With(x => (XRControl)x.XRObject);
                }
            }

            /// <summary>
            /// There are three cases. Without a parent, only the width is applied. If either band
            /// is missing, the current diagram bounds are kept. Otherwise the start point and end
            /// point are translated into root coordinates: a start Y of 110 and an end Y of 340
            /// give a height of 230. A non-positive width or height keeps the current size.
            /// </summary>
            protected override void UpdateLayout() {
                if(this.Item.ParentItem() == null) {
                    Item.Width = Item.LayoutProperties.Width;
                } else if(Item.LayoutProperties.StartBand == null || Item.LayoutProperties.EndBand == null) {
                    Item.SetBounds(Item.ActualDiagramBounds());
                } else {
                    var startBandItem = CrossBandControlHelper.FindBandDiagramItemByBand((XRDiagramRoot)Item.GetDiagram().RootItem(), Item.LayoutProperties.StartBand);
                    var endBandItem = CrossBandControlHelper.FindBandDiagramItemByBand((XRDiagramRoot)Item.GetDiagram().RootItem(), Item.LayoutProperties.EndBand);

                    var startPoint = startBandItem.TranslatePoint(Item.LayoutProperties.StartPoint, (XRDiagramRoot)Item.GetDiagram().RootItem());
                    var width = Item.LayoutProperties.Width;
                    var height = endBandItem.TranslatePoint(Item.LayoutProperties.EndPoint, (XRDiagramRoot)Item.GetDiagram().RootItem()).Y - startPoint.Y;
                    var itemBounds = width > 0 && height > 0 ? new Size(width, height) : Item.ActualDiagramBounds().Size;

                    Item.SetBounds(new Rect(startPoint, itemBounds));
                }

                base.UpdateLayout();
            }

            /// <summary>
            /// Maps a point in root-diagram coordinates into the band's coordinates. Without a
            /// band, the result is the origin.
            /// </summary>
            static Point TranslatePoint(Point diagramPoint, BandDiagramItem relativeTo) {
                if(relativeTo == null) return new Point();

                XRDiagramRoot root = (XRDiagramRoot)relativeTo.GetRootDiagram().RootItem();
                return root.TranslatePoint(diagramPoint, relativeTo);
            }

            internal override void OnDeleting(IDesiredDiagram desiredDiagram) {
                base.OnDeleting(desiredDiagram);
            }
        }

        /// <summary>
        /// The cast throws if the underlying report object is not an XRCrossBandControl.
        /// </summary>
        public new XRCrossBandControl XRObject { get { return (XRCrossBandControl)base.XRObject; } }
    }
}
