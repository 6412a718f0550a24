/*
 * Queries the ribbon description and builds glyph resource names for it. GetRibbonItems starts
 * from the ribbon's pages or from a set the caller chooses, filters by type and predicate, and can
 * descend through each item's Items property level by level. It can also remove duplicates by a
 * selected key. The glyph helpers compose PNG manifest resource names or SVG paths from a command
 * name, an optional parameter and a size. They check that the resource exists in the assembly
 * defining IDiagramControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core.Native.Generation;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native.Ribbon {
    public static class RibbonHelper {
        const string GlyphPathTemplate = "{0}Images{1}{2}{3}{4}.{5}";

        public static TItem[] GetRibbonItems<TItem>(Ribbon ribbon, Func<TItem, bool> predicate = null, bool recursive = false, Func<TItem, object> uniqueSelector = null, Func<Ribbon, IEnumerable<TItem>> itemsSelector = null)
            where TItem : Item {
            // A null ribbon yields an empty array rather than an exception.
            if (ribbon == null)
                return new TItem[0];
            // Wraps the typed predicate so it can run on untyped items during recursion; items of
            // another type never match.
            var filter = predicate == null ? (Func<Item, bool>)null : i => { var t = i as TItem; return t != null && predicate(t); };
            // Without itemsSelector the start set is only the top-level ribbon entries that are
            // TItem; roots such as ToolbarItems need a selector.
            var items = itemsSelector == null ? ribbon.Items.OfType<TItem>() : itemsSelector(ribbon);
            var result = GetItems(items, filter, recursive).OfType<TItem>();
            // Distinct keeps the first item for each uniqueSelector key, in traversal order.
            return uniqueSelector == null ? result.ToArray() : result.Distinct(new Comparer<TItem>(uniqueSelector)).ToArray();
        }
        /// <summary>
        /// Command Copy with no parameter and Small size gives
        /// DevExpress.Diagram.Core.Images.Menu.Copy_16x16.png as PNG, and Images/Svg/Copy.svg as
        /// SVG, which has no size suffix.
        /// </summary>
        public static string GetGlyphSourceString(string commandName, GlyphType glyphType, object commandParameter = null, GlyphFormat glyphFormat = GlyphFormat.Png) {
            return string.Format(GlyphPathTemplate, glyphFormat == GlyphFormat.Png ? "DevExpress.Diagram.Core." : string.Empty,
                glyphFormat == GlyphFormat.Png ? ".Menu." : "/Svg/", commandName,
                commandParameter == null ? string.Empty : "_" + GetCommandParameterName(commandParameter),
                glyphFormat == GlyphFormat.Png ? "_" + GetGlyphSuffix(glyphType) : string.Empty, glyphFormat.ToString().ToLower());
        }
        public static bool IsResourceExist(string resourse, GlyphFormat glyphFormat = GlyphFormat.Png) {
            if (string.IsNullOrEmpty(resourse))
                return false;
            // SVG names are matched against the assembly's resource entries ignoring case; PNG
            // names must be manifest resources of that assembly.
            if (glyphFormat == GlyphFormat.Svg) {
                var resources = AssemblyHelper.GetResources(typeof(IDiagramControl).Assembly);
                return resources.Cast<System.Collections.DictionaryEntry>().Any(x => string.Equals(x.Key.ToString(), resourse, StringComparison.OrdinalIgnoreCase));
            }
            return typeof(IDiagramControl).Assembly.GetManifestResourceInfo(resourse) != null;
        }
        public static string GetGlyphSuffix(GlyphType glyphSize) {
            // Any size other than Large, including None or All, maps to the 16x16 suffix.
            return glyphSize == GlyphType.Large ? "32x32" : "16x16";
        }
        /// <summary>
        /// Enums use their member name and numeric values go through DiagramCommandsHelper. Other
        /// values lose their spaces and get "tool" capitalized, so "Pointer tool" becomes
        /// "PointerTool".
        /// </summary>
        static string GetCommandParameterName(object parameter) {
            if (parameter is Enum) return parameter.ToString();
            if (DiagramCommandsHelper.IsNumericType(parameter.GetType()))
                return DiagramCommandsHelper.GetParameterNameFromParameterValue(parameter);
            return parameter.ToString().Replace(" ", string.Empty).Replace("tool", "Tool");
        }
        /// <summary>
        /// Returns this level's matches followed by the matches of all deeper levels, breadth
        /// first. Children are gathered from every item of the level, not only from matching ones,
        /// so a match under a non-matching group is still found. Recursion ends at an empty level.
        /// Evaluation is lazy, so each enumeration walks the tree again.
        /// </summary>
        static IEnumerable<Item> GetItems(IEnumerable<Item> items, Func<Item, bool> predicate = null, bool recursive = false) {
            if (items == null || !items.Any()) return Enumerable.Empty<Item>();
            var filteredItems = items.Where(i => predicate == null || predicate(i));
            return recursive ? filteredItems.Concat(GetItems(items.SelectMany(i => GetChildItemsFromItem(i)), predicate, recursive)) : filteredItems;
        }
        static IEnumerable<Item> GetChildItemsFromItem(Item item, Func<Item, bool> predicate = null) {
            // Found by name through reflection, so any item whose Items property holds a sequence
            // of Item contributes children, such as Page, PageGroup or ComplexBarItem.
            var itemsProperty = item.GetType().GetProperty("Items");
            if (itemsProperty == null) return Enumerable.Empty<Item>();
            var items = itemsProperty.GetValue(item, null) as IEnumerable<Item>;
            return items == null ? Enumerable.Empty<Item>() : items.Where(i => predicate == null || predicate(i));
        }
        /// <summary>
        /// Compares items by their selected key. Two nulls are equal, and a null item or null key
        /// hashes to 0, which keeps hashing consistent with object.Equals on keys.
        /// </summary>
        class Comparer<T> : IEqualityComparer<T> {
            Func<T, object> selectorCore;
            public Comparer(Func<T, object> selector) {
                selectorCore = selector;
            }
            public bool Equals(T x, T y) {
                if (x == null && y == null) return true;
                if (x == null || y == null) return false;
                return object.Equals(selectorCore(x), selectorCore(y));
            }
            public int GetHashCode(T obj) {
                if (obj == null) return 0;
                var key = selectorCore(obj);
                return key == null ? 0 : key.GetHashCode();
            }
        }
    }
}
