/*
 * Holds DPI-aware dependency properties for diagram items, with band height as the main case. Each
 * band keeps a float height, in report units, tied to a double height that the diagram uses
 * through a DPI binding. When the float height changes, it is raised to at least the band's
 * minimum resizing height. For top and bottom margin bands, the float height is also written back
 * into the root report's page margins. The diagram calls UpdateDpi through the interface, which
 * rebuilds the bindings and refreshes the height for a new resolution.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout {
    using System;
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.Windows;
    using System.Windows.Data;
    using DevExpress.Diagram.Core;
    using DevExpress.Diagram.Core.InteractiveLayout;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.XtraReports.UI;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Utils;
    using DevExpress.Xpf.Diagram;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Reports.UserDesigner.Native;
    /// <summary>
    /// Stores the diagram item the properties belong to. It routes the interface's DPI update to
    /// the subclass implementation.
    /// </summary>
    public abstract class LayoutProperties<TDiagramItem> : DependencyObject, ILayoutProperties where TDiagramItem : DiagramItem {
        protected readonly TDiagramItem Item;
        public LayoutProperties(TDiagramItem item) {
            Item = item;
        }
        void ILayoutProperties.UpdateDpi(float oldDpi, float newDpi) {
            UpdateDpi(oldDpi, newDpi);
        }
        protected abstract void UpdateDpi(float oldDpi, float newDpi);
    }
    public sealed class BandLayoutProperties : LayoutProperties<BandDiagramItemBase> {
        /// <summary>
        /// Lists the band kinds that this set treats as leveled.
        /// </summary>
        internal static readonly IEnumerable<BandKind> LeveledBandKinds = new[] { BandKind.GroupHeader, BandKind.GroupFooter, BandKind.DetailReport };
        public static readonly DependencyProperty BandHeightFProperty;
        public static readonly DependencyProperty BandHeightProperty;
        static readonly Locker locker = new Locker();
        /// <summary>
        /// Registers BandHeightF (float, default 0), which validates itself through
        /// OnBandHeightFChanged. It also registers BandHeight (double, default 0), and a change to
        /// it asks the band to relayout unless the band is a detail report.
        /// </summary>
        static BandLayoutProperties() {
            DependencyPropertyRegistrator<BandLayoutProperties>.New()
                .Register(d => d.BandHeightF, out BandHeightFProperty, 0f, (d, o, e) => d.OnBandHeightFChanged(o, e))
                .Register(d => d.BandHeight, out BandHeightProperty, 0d, d => {
                    if(d.Item.BandKind != BandKind.DetailReport)
                        d.Item.NotifyLayoutChanged();
                });
        }
        public BandLayoutProperties(BandDiagramItemBase item) : base(item) { }
        /// <summary>
        /// Rebuilds the BandHeight-to-BandHeightF binding at the new DPI. Then, when the item has a
        /// report object, it copies the object's HeightF into BandHeightF.
        /// </summary>
        protected override void UpdateDpi(float oldDpi, float newDpi) {
            DpiBinder.BindFloat(this, BandHeightProperty, BandHeightFProperty, newDpi);
            Item.XRObject.Do(x => BandHeightF = x.HeightF);
        }
        /// <summary>
        /// This does nothing until the band belongs to a diagram with a root report item. The
        /// corrected height is the larger of the requested height and the bottom-resizing minimum,
        /// converted at the item's DPI. Example: a minimum of 40 and a request of 25 give 40.
        /// </summary>
        void OnBandHeightFChanged(float old, float newValue) {
            var reportItem = Item.GetDiagram().With(x => x as XRDiagramControl).With(x => x.RootItem);
            if(reportItem == null) return;
            var correct = Math.Max(reportItem.Return(x =>
                Item.Controller.Layout.GetMinResizingSize(DevExpress.Diagram.Core.Sides.Bottom,
                    new DesiredDiagram((IDiagramControl)x.Diagram)).GetValueOrDefault().Height.ToFloat(XRDiagramItemBase.GetDpi(Item)), () => 0f), BandHeightF);
            // In margin bands, the corrected height is rounded to whole units and replaces only
            // the matching top or bottom page margin. Example: 24.6 becomes 25. The margins are
            // rewritten only when they actually differ. The PageMargin binding is removed while
            // PageMarginF is assigned and then rebuilt at the item's DPI.
            if(Item.BandKind == BandKind.TopMargin || Item.BandKind == BandKind.BottomMargin) {
                var margin = new Margins() {
                    Left = reportItem.LayoutProperties.PageMarginF.Left,
                    Top = Item.BandKind == BandKind.TopMargin ? (int)Math.Round(correct) : reportItem.LayoutProperties.PageMarginF.Top,
                    Right = reportItem.LayoutProperties.PageMarginF.Right,
                    Bottom = Item.BandKind == BandKind.BottomMargin ? (int)Math.Round(correct) : reportItem.LayoutProperties.PageMarginF.Bottom,
                };
                if(!reportItem.LayoutProperties.PageMarginF.Equals(margin)) {
                    BindingOperations.ClearBinding(reportItem.LayoutProperties, RootLayoutProperties.PageMarginProperty);
                    reportItem.LayoutProperties.PageMarginF = new Margins() {
                        Left = reportItem.LayoutProperties.PageMarginF.Left,
                        Top = Item.BandKind == BandKind.TopMargin ? (int)Math.Round(correct) : reportItem.LayoutProperties.PageMarginF.Top,
                        Right = reportItem.LayoutProperties.PageMarginF.Right,
                        Bottom = Item.BandKind == BandKind.BottomMargin ? (int)Math.Round(correct) : reportItem.LayoutProperties.PageMarginF.Bottom,
                    };
                    DpiBinder.BindMargins(reportItem.LayoutProperties, RootLayoutProperties.PageMarginProperty, RootLayoutProperties.PageMarginFProperty,
                        XRDiagramItemBase.GetDpi(Item));
                }
            }
            // Assigning BandHeightF here re-enters this callback. On that pass the value already
            // equals its corrected value, so no further change happens and the recursion stops.
            // The BandHeight binding is removed during the assignment and then restored.
            if(BandHeightF != correct) {
                BindingOperations.ClearBinding(this, BandHeightProperty);
                BandHeightF = correct;
                DpiBinder.BindFloat(this, BandHeightProperty, BandHeightFProperty, XRDiagramItemBase.GetDpi(Item));
            }
        }
        public float BandHeightF {
            get { return (float)GetValue(BandHeightFProperty); }
            set { SetValue(BandHeightFProperty, value); }
        }
        public double BandHeight {
            get { return (double)GetValue(BandHeightProperty); }
            set { SetValue(BandHeightProperty, value); }
        }
    }
}
