/*
 * Small immutable value types used by layout: page geometry and an item paired with its computed
 * position.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using System;
using System.Windows;

namespace DevExpress.Diagram.Core.Layout {
    public struct PageInfo {
        public readonly Size PageSize;
        public readonly Rect Canvas;
        public readonly ThicknessInfo PageMargin;

        /// <summary>
        /// Rejects NaN-like or empty sizes and rectangles with InvalidOperationException, so a
        /// constructed PageInfo always has a usable page and canvas.
        /// </summary>
        public PageInfo(Size pageSize, Rect canvas, ThicknessInfo pageMargin = default(ThicknessInfo)) {
            if(MathHelper.IsNotaSize(pageSize) || MathHelper.IsNotaRect(canvas) || pageSize.IsEmpty || canvas.IsEmpty)
                throw new InvalidOperationException();
            this.PageSize = pageSize;
            this.Canvas = canvas;
            this.PageMargin = pageMargin;
        }

        /// <summary>
        /// The canvas defaults to a rectangle at the origin with the page's own size.
        /// </summary>
        public PageInfo(Size pageSize, ThicknessInfo pageMargin) : this(pageSize, new Rect(pageSize), pageMargin) { }
        public PageInfo(Size pageSize) : this(pageSize, new Rect(pageSize), default(ThicknessInfo)) { }
    }

    public struct PositionInfo<T> {
        public readonly T Item;
        public readonly Point Position;
        public PositionInfo(T item, Point position) {
            this.Item = item;
            this.Position = position;
        }
        /// <summary>
        /// Returns a shifted copy and leaves this value unchanged, which keeps the readonly fields
        /// consistent.
        /// </summary>
        public PositionInfo<T> Offset(Point offset) {
            return new PositionInfo<T>(Item, MathHelper.OffsetPoint(Position, offset));
        }
        public override string ToString() {
            return Position.ToString() + ": " + Item.ToString();
        }
    }
}
