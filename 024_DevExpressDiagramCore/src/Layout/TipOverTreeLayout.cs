/*
 * Holds tip-over tree layout settings and the graph-level tree settings bundle.
 * TipOverTreeLayoutSettings implements ITreeLayoutSettings explicitly: each member forwards to a
 * same-named method on the struct, and LayoutTree hands the tree and these settings to
 * TreeLayout.LayoutTipOverTree. GraphTreeLayoutSettings combines any ITreeLayoutSettings with page
 * info and a connected-component split mode.
 */
namespace DevExpress.Diagram.Core.Layout {
    using System;
    using System.Windows;
    using DevExpress.Diagram.Core.Layout.Native;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Internal;

    public struct TipOverTreeLayoutSettings : ITreeLayoutSettings {
        public readonly TipOverDirection Direction;
        public readonly double Offset;
        public readonly TipOverOffsetMode OffsetMode;
        public readonly double VerticalSpacing;
        /// <summary>
        /// Offset and vertical spacing default to 0.0; the direction and the offset mode must
        /// always be given.
        /// </summary>
        public TipOverTreeLayoutSettings(TipOverDirection direction, TipOverOffsetMode offsetMode, double offset = 0.0, double verticalSpacing = 0.0) {
            Direction = direction;
            Offset = offset;
            OffsetMode = offsetMode;
            VerticalSpacing = verticalSpacing;
        }
        double ITreeLayoutSettings.GetStartTotalDepth(PageInfo pageInfo) {
            // Explicit interface members can't be reached through the struct type, so this call
            // binds to another GetStartTotalDepth rather than recursing; the three members below
            // follow the same pattern.
            return this.GetStartTotalDepth(pageInfo);
        }
        double ITreeLayoutSettings.GetBreadth(Size size) {
            return this.GetBreadth(size);
        }
        double ITreeLayoutSettings.GetPageOffset(PageInfo pageInfo, Size size, double totalBreadth) {
            return this.GetPageOffset(pageInfo, size, totalBreadth);
        }
        Tuple<double, Point> ITreeLayoutSettings.GetOffsetAndAdvanceDepth(Size size, double totalDepth, double pageOffset) {
            return this.GetOffsetAndAdvanceDepth(size, totalDepth, pageOffset);
        }
        LayoutInfo<T> ITreeLayoutSettings.LayoutTree<T>(Tree<T> tree, Func<T, Size> getSize) {
            // Passes this struct itself as the settings argument.
            return TreeLayout.LayoutTipOverTree<T>(tree, getSize, this);
        }
    }
}
namespace DevExpress.Diagram.Core.Layout.Native {
    using System.Windows;

    public struct GraphTreeLayoutSettings { 
        public readonly ITreeLayoutSettings TreeLayoutSettings;
        public readonly PageInfo PageInfo;
        public readonly SplitToConnectedComponentsMode SplitMode;
        public GraphTreeLayoutSettings(ITreeLayoutSettings treeLayoutSettings, PageInfo pageInfo, SplitToConnectedComponentsMode splitMode) {
            TreeLayoutSettings = treeLayoutSettings;
            PageInfo = pageInfo;
            SplitMode = splitMode;
        }
    }
}
