/*
 * Applies automatic tree, tip-over tree, Sugiyama and circular layouts to diagram items. The
 * shorter public overloads fill in missing settings from the diagram's own layout properties and
 * forward to the overload that takes a settings object. That overload builds a graph of the given
 * items, or of all diagram items when none are given. It runs the layout algorithm, measuring each
 * item by the bounding rectangle of its rotated bounds and using the diagram's page info. The
 * resulting positions go to RelayoutDiagramItems, which moves the items and raises the
 * relayout-completed event.
 */
using DevExpress.Diagram.Core.Layout.Native;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core.Layout;
using System.Windows;
using DevExpress.Diagram.Core.Native.Generation;
using System.ComponentModel;
namespace DevExpress.Diagram.Core.Native {
    static class DiagramLayoutExtensionsCore {
        /// <summary>
        /// Returns a delegate the caller can invoke later. Tree and tip-over tree are fixed to
        /// split all connected components instead of using the diagram's split-mode setting. Any
        /// other kind throws InvalidOperationException.
        /// </summary>
        internal static Action<IDiagramControl, IEnumerable<IDiagramItem>> GetApplyAutoLayoutMethod(DiagramLayoutKind layoutKind) {
            switch (layoutKind) {
                case DiagramLayoutKind.Sugiyama:
                    return ApplySugiyamaLayout;
                case DiagramLayoutKind.Tree:
                    return (diagram, items) => ApplyTreeLayout(diagram, items, SplitToConnectedComponentsMode.AllComponents);
                case DiagramLayoutKind.TipOverTree:
                    return (diagram, items) => ApplyTipOverTreeLayout(diagram, items, SplitToConnectedComponentsMode.AllComponents);
                case DiagramLayoutKind.Circular:
                    return ApplyCircularLayout;
                default:
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Combines page size, actual page bounds and a margin. A supplied margin overrides the
        /// diagram's PageMargin.
        /// </summary>
        static PageInfo GetDiagramPageInfo(this IDiagramControl diagram, ThicknessInfo? pageMargin = null) {
            return new PageInfo(diagram.PageSize, diagram.Controller.ActualPageBounds, pageMargin ?? diagram.PageMargin);
        }
        /// <summary>
        /// Layout positions refer to the bounding box of each rotated item, but moves use the
        /// item's unrotated bounds. Each position is therefore shifted by the actual location minus
        /// the bounding-box location. Example: actual location (10,10), bounding box at (5,8),
        /// layout position (100,50) gives (100+10-5, 50+10-8) = (105,52). The rotation angle is
        /// kept.
        /// </summary>
        internal static void RelayoutDiagramItems(this IDiagramControl diagram, IEnumerable<PositionInfo<IDiagramItem>> positions, DiagramLayoutKind? layoutKind) {
            var moveInfos = positions.Select(position => {
                var itemPoint = MathHelper.OffsetPoint(position.Position, MathHelper.OffsetPoint(position.Item.ActualBounds().Location, MathHelper.InvertPoint(MathHelper.BoundedRect(position.Item.RotatedBounds()).Location)));
                return DevExpress.Diagram.Core.InteractiveLayout.ItemMoveInfo.Move(position.Item, position.Item.ParentItem(), new Rect_Angle(MathHelper.SetLocation(position.Item.ActualBounds(), itemPoint), position.Item.RotatedDiagramBounds().Angle), Sides.All);
            }).ToArray();
            DiagramControlActions.MoveItemsCore(diagram, moveInfos);
            // The positions sequence is enumerated again here to report which items were laid out,
            // together with the layout kind, which may be null.
            diagram.RaiseRelayoutItemsCompleted(positions.Select(x => x.Item), layoutKind);
        }
        [API]
        public static void ApplyTreeLayout(this IDiagramControl diagram, IEnumerable<IDiagramItem> items = null, SplitToConnectedComponentsMode? splitMode = null) {
            diagram.ApplyTreeLayout(diagram.TreeLayoutDirection, items, splitMode);
        }
        [EditorBrowsable(EditorBrowsableState.Never), API]
        public static void ApplyTreeLayout(this IDiagramControl diagram, Direction direction, IEnumerable<IDiagramItem> items = null) {
            diagram.ApplyTreeLayout(new TreeLayoutSettings(diagram.TreeLayoutHorizontalSpacing, diagram.TreeLayoutVerticalSpacing, direction.ToLayoutDirection() , diagram.TreeLayoutIsCompact, diagram.TreeLayoutAlignment), diagram.TreeLayoutSplitMode, items);
        }
        [API]
        public static void ApplyTreeLayout(this IDiagramControl diagram, LayoutDirection direction, IEnumerable<IDiagramItem> items = null, SplitToConnectedComponentsMode? splitMode = null) {
            diagram.ApplyTreeLayout(new TreeLayoutSettings(diagram.TreeLayoutHorizontalSpacing, diagram.TreeLayoutVerticalSpacing, direction , diagram.TreeLayoutIsCompact, diagram.TreeLayoutAlignment), splitMode ?? diagram.TreeLayoutSplitMode, items);
        }
        [API]
        public static void ApplyTreeLayout(this IDiagramControl diagram, TreeLayoutSettings settings, SplitToConnectedComponentsMode splitMode, IEnumerable<IDiagramItem> items = null) {
            diagram.ApplyTreeLayoutCore(settings, splitMode, null, items);
        }
        /// <summary>
        /// This is the only layout path that accepts a page-margin override. Null items means every
        /// diagram item is laid out.
        /// </summary>
        internal static void ApplyTreeLayoutCore(this IDiagramControl diagram, TreeLayoutSettings settings, SplitToConnectedComponentsMode splitMode, ThicknessInfo? pageMargin = null, IEnumerable<IDiagramItem> items = null) {
            diagram.RelayoutDiagramItems(TreeLayout.LayoutGraph(GraphOperations.GetItemsGraph(items ?? diagram.Items(), false), x => MathHelper.BoundedRect(x.RotatedBounds()).Size, new GraphTreeLayoutSettings(settings, diagram.GetDiagramPageInfo(pageMargin), splitMode)), DiagramLayoutKind.Tree);
        }
        [API]
        public static void ApplyTipOverTreeLayout(this IDiagramControl diagram, IEnumerable<IDiagramItem> items = null, SplitToConnectedComponentsMode? splitMode = null) {
            // Uses TipOverTreeLayoutDirection, and a null splitMode falls back in the next
            // overload.
            diagram.ApplyTipOverTreeLayout(diagram.TipOverTreeLayoutDirection, items, splitMode);
        }
        [API]
        public static void ApplyTipOverTreeLayout(this IDiagramControl diagram, TipOverDirection direction, IEnumerable<IDiagramItem> items = null, SplitToConnectedComponentsMode? splitMode = null) {
            // Offset mode, offset and vertical spacing come from the diagram. A null splitMode
            // falls back to TipOverTreeLayoutSplitMode.
            diagram.ApplyTipOverTreeLayout(new TipOverTreeLayoutSettings(direction, diagram.TipOverTreeLayoutOffsetMode, diagram.TipOverTreeLayoutOffset, diagram.TipOverTreeLayoutVerticalSpacing), splitMode ?? diagram.TipOverTreeLayoutSplitMode, items);
        }
        [API]
        public static void ApplyTipOverTreeLayout(this IDiagramControl diagram, TipOverTreeLayoutSettings settings, SplitToConnectedComponentsMode splitMode, IEnumerable<IDiagramItem> items = null) {
            // Runs the same TreeLayout algorithm as the tree layout but with tip-over settings,
            // and always uses the diagram's own page margin.
            diagram.RelayoutDiagramItems(TreeLayout.LayoutGraph(GraphOperations.GetItemsGraph(items ?? diagram.Items(), false), x => MathHelper.BoundedRect(x.RotatedBounds()).Size, new GraphTreeLayoutSettings(settings, diagram.GetDiagramPageInfo(), splitMode)), DiagramLayoutKind.TipOverTree);
        }
        [API]
        public static void ApplySugiyamaLayout(this IDiagramControl diagram, IEnumerable<IDiagramItem> items = null) {
            diagram.ApplySugiyamaLayout(diagram.SugiyamaLayoutDirection, items);
        }
        [EditorBrowsable(EditorBrowsableState.Never), API]
        public static void ApplySugiyamaLayout(this IDiagramControl diagram, Direction direction, IEnumerable<IDiagramItem> items = null) {
            // Sugiyama takes no split mode. The column and layer spacing come from the diagram,
            // and the Direction value is converted to LayoutDirection.
            diagram.ApplySugiyamaLayout(new SugiyamaLayoutSettings(diagram.SugiyamaLayoutColumnSpacing, diagram.SugiyamaLayoutLayerSpacing, direction.ToLayoutDirection()), items);
        }
        [API]
        public static void ApplySugiyamaLayout(this IDiagramControl diagram, LayoutDirection direction, IEnumerable<IDiagramItem> items = null) {
            diagram.ApplySugiyamaLayout(new SugiyamaLayoutSettings(diagram.SugiyamaLayoutColumnSpacing, diagram.SugiyamaLayoutLayerSpacing, direction), items);
        }
        [API]
        public static void ApplySugiyamaLayout(this IDiagramControl diagram, SugiyamaLayoutSettings settings, IEnumerable<IDiagramItem> items = null) {
            // Unlike the other layouts, the size function and settings are wrapped into
            // DefaultSugiyamaSteps rather than passed straight to LayoutGraph.
            diagram.RelayoutDiagramItems(SugiyamaLayout.LayoutGraph(GraphOperations.GetItemsGraph(items ?? diagram.Items(), false), SugiyamaLayoutAlgorithm<IDiagramItem>.DefaultSugiyamaSteps(x => MathHelper.BoundedRect(x.RotatedBounds()).Size, new GraphSugiyamaLayoutSettings(settings, diagram.GetDiagramPageInfo()))), DiagramLayoutKind.Sugiyama);
        }
        [API]
        public static void ApplyCircularLayout(this IDiagramControl diagram, IEnumerable<IDiagramItem> items = null) {
            // Spacing, order and start angle come from the diagram's circular-layout properties.
            diagram.ApplyCircularLayout(new CircularLayoutSettings(diagram.CircularLayoutNodesSpacing, diagram.CircularLayoutOrder, diagram.CircularLayoutStartAngle), items);
        }
        [API]
        public static void ApplyCircularLayout(this IDiagramControl diagram, CircularLayoutSettings settings, IEnumerable<IDiagramItem> items = null) {
            diagram.RelayoutDiagramItems(CircularLayout.LayoutGraph(GraphOperations.GetItemsGraph(items ?? diagram.Items(), false), x => MathHelper.BoundedRect(x.RotatedBounds()).Size, new GraphCircularLayoutSettings(settings, diagram.GetDiagramPageInfo())), DiagramLayoutKind.Circular);
        }
    }
}
