/*
 * Indexes objects by their rectangles for point and rectangle queries. Bounds come from the
 * supplied function and are kept in a BoundsCache, so later lookups and removals use the recorded
 * rectangle rather than recomputing it. Items live in a tree of square nodes that split lazily
 * into four quadrants. An item is pushed down to the deepest node whose bounds fully contain it
 * and otherwise stays in the node it straddles. When a new item falls outside the root, the root
 * is rebuilt larger and every existing item is reinserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Internal;
namespace DevExpress.Diagram.Core.Native {
    public sealed class QuadTree<T> where T : class {
        private readonly Func<T, Rect> getBoundsFunc;
        private readonly BoundsCache<T> boundsCache;
        /// <summary>
        /// True when no root exists yet or when no node in the tree holds an item.
        /// </summary>
        public bool IsEmpty {
            get {
                return Root.Return(x => !x.HasItems, () => true);
            }
        }
        IEnumerable<T> AllItems {
            get {
                return Root.Return(r => r.AllItems(), Enumerable.Empty<T>);
            }
        }
        public Rect Bounds {
            get {
                return Root.Return(r => r.Bounds, () => Rect.Empty);
            }
        }
        public Rect ItemsBounds {
            get {
                return boundsCache.ItemsBounds;
            }
        }
        public QuadTree(Func<T, Rect> getBounds) {
            getBoundsFunc = getBounds;
            boundsCache = new BoundsCache<T>(getBoundsFunc);
        }
        public Rect GetItemBounds(T item) {
            return boundsCache.GetItemBounds(item);
        }
        /// <summary>
        /// Root is null until the first item is added. Clear empties it but keeps it.
        /// </summary>
        QuadNode Root { get; set; }
        public void AddItem(T item) {
            // A null result from the cache skips insertion entirely.
            var itemBoundsResult = boundsCache.Add(item);
            if(itemBoundsResult != null)
                AddItemCore(item, itemBoundsResult.Value);
        }
        void AddItemCore(T item, Rect itemBounds) {
            if(Root == null)
                CreateRoot(itemBounds);
            else {
                var currentRootBounds = Root.Bounds;
                // Old items are captured before CreateRoot replaces Root, then reinserted with
                // their cached bounds into the larger root. The new item is added afterwards.
                if(!currentRootBounds.Contains(itemBounds)) {
                    var oldItems = AllItems.ToArray();
                    CreateRoot(itemBounds);
                    oldItems.ForEach(x => Root.AddItem(x, GetItemBounds(x)));
                }
            }
            Root.AddItem(item, itemBounds);
        }
        void CreateRoot(Rect itemBounds) {
            var newRootBounds = MathHelper.InflateRect(itemBounds, 1);
            // Union mutates the captured local, so the new root also covers the previous root's
            // area. On the first call Root is null and this does nothing.
            Root.Do(x => newRootBounds.Union(x.Bounds));
            // The area is squared on its longer side: a 6 by 4 area becomes 6 by 6, so quadrant
            // splits stay square.
            var size = Math.Max(newRootBounds.Width, newRootBounds.Height);
            var rootBounds = MathHelper.SetSize(newRootBounds, new Size(size, size));
            Root = QuadNode.CreateRoot(this, rootBounds);
        }
        public void Clear() {
            // The root is emptied but kept, so Bounds still reports its old extent and later items
            // are added under it.
            Root.Do(x => x.Clear());
            boundsCache.Clear();
        }
        public bool Contains(T item) {
            return boundsCache.Contains(item);
        }
        public IEnumerable<T> GetItems(Point point) {
            if(Root == null)
                return Enumerable.Empty<T>();
            return Root.GetItems(point);
        }
        public IEnumerable<T> GetIntersectionItems(Rect rect) {
            if(Root == null)
                return Enumerable.Empty<T>();
            return Root.GetIntersectionItems(rect);
        }
        public void OnItemBoundsChanged(T item) {
            var oldBoundsResult = boundsCache.BoundsChanged(item);
            if(oldBoundsResult != null) {
                // Removal uses the old rectangle returned by the cache, because RemoveItem
                // descends by bounds and the new bounds may lead to a different node.
                RemoveItemCore(item, oldBoundsResult.Value);
                AddItemCore(item, GetItemBounds(item));
            }
        }
        public void RemoveItem(T item) {
            var itemBoundsResult = boundsCache.Remove(item);
            if(itemBoundsResult != null)
                RemoveItemCore(item, itemBoundsResult.Value);
        }
        void RemoveItemCore(T item, Rect oldBounds) {
            Root.RemoveItem(item, oldBounds);
        }
        class QuadNode {
            /// <summary>
            /// Subdivision stops once a half-width would be this value or smaller.
            /// </summary>
            const double MinSideSize = 2;
            QuadNode[] childNodes;
            List<T> items;
            public readonly Rect Bounds;
            readonly QuadTree<T> Tree;
            QuadNode(QuadTree<T> tree, Rect bounds) {
                Bounds = bounds;
                Tree = tree;
                childNodes = new QuadNode[] { };
                InitializeItems();
            }
            void ClearChildNodes() {
                ChildNodes.Do(nodes => nodes.ForEach(x => x.Clear()));
                childNodes = new QuadNode[0];
            }
            QuadNode[] CreateChildNodes() {
                // Halves are rounded up and start at the truncated integer corner. A node at 0,0
                // of size 10 gets 5 by 5 children at 0,0, 5,0, 0,5 and 5,5. A size-4 node gets
                // none, since its half-width of 2 does not exceed MinSideSize.
                var halfSize = MathHelper.ScaleSize(Bounds.Size, 0.5);
                halfSize = new Size(Math.Ceiling(halfSize.Width), Math.Ceiling(halfSize.Height));
                if(halfSize.Width <= MinSideSize)
                    return new QuadNode[0];
                var rect = new Rect((int)Bounds.Left, (int)Bounds.Top, halfSize.Width, halfSize.Height);
                var shift = halfSize.ToPoint();
                var result = new QuadNode(Tree, rect);
                var topRightQuad = new QuadNode(Tree, rect.OffsetRect(shift.SetY(0)));
                var bottomLeftQuad = new QuadNode(Tree, rect.OffsetRect(shift.SetX(0)));
                var bottomRightQuad = new QuadNode(Tree, rect.OffsetRect(shift));
                return new[] { result, topRightQuad, bottomLeftQuad, bottomRightQuad };
            }
            QuadNode GetChildNode(Rect itemBounds) {
                // Returns the first quadrant that wholly contains the item. It returns null when
                // the item straddles a quadrant edge or when the node has no quadrants.
                var result = ChildNodes.Where(node => node.Bounds.Contains(itemBounds));
                if(result.Any()) return result.FirstOrDefault();
                return null;
            }
            void InitializeItems() {
                items = new List<T>();
            }
            public void AddItem(T item, Rect itemBounds) {
                // Quadrants are created on the first insertion. A node too small to split gets an
                // empty array and tries again on each later add.
                if(childNodes.Length == 0)
                    childNodes = CreateChildNodes();
                var child = GetChildNode(itemBounds);
                if(child == null)
                    items.Add(item);
                else
                    child.AddItem(item, itemBounds);
            }
            public IEnumerable<T> AllItems() {
                return Items.Concat(ChildNodes.SelectMany(child => child.AllItems()));
            }
            public void Clear() {
                InitializeItems();
                ClearChildNodes();
            }
            public static QuadNode CreateRoot(QuadTree<T> tree, Rect bounds) {
                return new QuadNode(tree, bounds);
            }
            public IEnumerable<T> GetItems(Point p) {
                // The node's own items are filtered by their cached bounds, and only quadrants
                // containing the point are searched. The result is evaluated lazily.
                var allItems = Items.Where(item => Tree.boundsCache.GetItemBounds(item).Contains(p));
                return allItems
                    .Concat(ChildNodes.Where(child => child.Bounds.Contains(p))
                        .SelectMany(child => child.GetItems(p)));
            }
            public IEnumerable<T> GetIntersectionItems(Rect rect) {
                var allItems = Items.Where(item => Tree.boundsCache.GetItemBounds(item).IntersectsWith(rect));
                return allItems
                    .Concat(ChildNodes.Where(child => child.Bounds.IntersectsWith(rect))
                        .SelectMany(child => child.GetIntersectionItems(rect)));
            }
            public void RemoveItem(T item, Rect itemBounds) {
                // Looks in this node first, then follows the same containment path by bounds that
                // was used when the item was added.
                if(items.Contains(item))
                    items.Remove(item);
                else
                    GetChildNode(itemBounds).RemoveItem(item, itemBounds);
            }
            public QuadNode[] ChildNodes {
                get {
                    return childNodes;
                }
            }
            public IEnumerable<T> Items {
                get {
                    return items;
                }
            }
            public bool HasItems {
                get {
                    return ChildNodes.Any(node => node.HasItems) || Items.Any();
                }
            }
            public override string ToString() {
                return String.Format("Bounds: {0}. Items count: {1}", Bounds, Items.Count());
            }
        }
    }
}
