/*
 * Holds immutable settings for the layered (Sugiyama) layout: spacing between columns and between
 * layers, plus a layout direction. Direction and the depth and breadth orientations are not
 * stored; they are derived from LayoutDirection on each read. Page size and margin remain only for
 * the obsolete constructors and properties, and the current constructor leaves them at their
 * defaults.
 */
namespace DevExpress.Diagram.Core.Layout {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using DevExpress.Diagram.Core.Native;
    public struct SugiyamaLayoutSettings {
        public readonly double ColumnSpacing;
        public readonly double LayerSpacing;
        public readonly LayoutDirection LayoutDirection;
        /// <summary>
        /// Converts the stored LayoutDirection each time it is read.
        /// </summary>
        public Direction Direction {
            get { return LayoutDirection.ToDirection(); }
        }
        readonly Size pageSize;
        readonly Point margin;
        public OrientationKind DepthOrientation {
            get { return Direction.GetOrientation(); }
        }
        /// <summary>
        /// Breadth runs across depth, so it is the depth orientation rotated.
        /// </summary>
        public OrientationKind BreadthOrientation {
            get { return Direction.GetOrientation().Rotate(); }
        }
        public LogicalDirectionKind LogicalDirection {
            get { return Direction.GetLogicalDirection(); }
        }
        /// <summary>
        /// A struct constructor must assign every field before it returns, so the two fields this
        /// constructor doesn't take are set to their defaults.
        /// </summary>
        public SugiyamaLayoutSettings(double columnSpacing, double layerSpacing, LayoutDirection layoutDirection = LayoutDirection.TopToBottom) {
            ColumnSpacing = columnSpacing;
            LayerSpacing = layerSpacing;
            LayoutDirection = layoutDirection;
            this.margin = new Point();
            this.pageSize = new Size();
        }
        [Obsolete("This constructor is obsolete. Use the SugiyamaLayoutSettings(double columnSpacing, double layerSpacing, LayoutDirection layoutDirection = LayoutDirection.TopToBottom) constructor instead"), EditorBrowsable(EditorBrowsableState.Never)]
        public SugiyamaLayoutSettings(double columnSpacing, double layerSpacing, Size pageSize, Direction direction = Direction.Down, Point margin = default(Point)) 
            : this(columnSpacing, layerSpacing, direction.ToLayoutDirection()) {
            // Chains to the current constructor, which turns the Direction into a LayoutDirection,
            // then overwrites the defaults it left in pageSize and margin.
            this.pageSize = pageSize;
            this.margin = margin;
        }
        [Obsolete("This constructor is obsolete. Use the SugiyamaLayoutSettings(double columnSpacing, double layerSpacing, LayoutDirection layoutDirection = LayoutDirection.TopToBottom) constructor instead"), EditorBrowsable(EditorBrowsableState.Never)]
        public SugiyamaLayoutSettings(double columnSpacing, double layerSpacing, Size pageSize, Direction direction, ThicknessInfo margin) 
            : this(columnSpacing, layerSpacing, direction.ToLayoutDirection()) {
            this.pageSize = pageSize;
            // The thickness margin is reduced to a single point offset, chosen by direction
            // through GetOffset.
            this.margin = direction.GetOffset(margin);
        }
        /// <summary>
        /// Only these obsolete accessors expose pageSize and margin; after the current constructor
        /// they read as an empty Size and the origin point.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use the GraphSugiyamaLayoutSettings.PageInfo property instead")]
        public Size PageSize { get { return pageSize; } }
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use the GraphSugiyamaLayoutSettings.PageInfo property instead")]
        public Point Margin { get { return margin; } }
    }
}
