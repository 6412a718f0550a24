/*
 * Describes a ribbon UI as a tree of plain objects that can be written in XAML. A Ribbon holds
 * pages, toolbar items, a menu and a status bar; pages hold groups, groups hold bar items, and
 * composite bar items hold further bar items through Items properties marked as ContentProperty.
 * BarItem carries the command, caption, key tip and glyph settings shared by bar items, and it
 * resolves glyph resource paths through RibbonHelper for PNG or SVG. ProcessProperties walks an
 * item's property values by reflection, and NullableExtension lets markup name a nullable type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native.Generation;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native.Ribbon {
    /// <summary>
    /// Markup extension that resolves a type the way TypeExtension does and wraps it in
    /// Nullable&lt;T&gt;, so a type resolving to Int32 yields Nullable&lt;Int32&gt;.
    /// </summary>
    public class NullableExtension : TypeExtension {
        public NullableExtension() { }
        public NullableExtension(string type) : base(type) { }
        public NullableExtension(Type type) : base(type) { }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // MakeGenericType throws if the resolved type is not a non-nullable value type,
            // because Nullable<T> requires a struct.
            var baseType = (Type)base.ProvideValue(serviceProvider);
            return typeof(Nullable<>).MakeGenericType(new Type[] { baseType });
        }
    }
    public abstract class Item {
        public string ItemName { get; set; }
    }
    public abstract class ItemWithCaption : Item {
        public DiagramControlStringId? Caption { get; set; }
    }
    public abstract class BarItem : ItemWithCaption {
        /// <summary>
        /// Defaults are the default style, all glyph types, near alignment and every generation
        /// platform. Item types without an image reset GlyphType to None.
        /// </summary>
        public BarItem() {
            ItemStyle = ItemStyle.Default;
            GlyphType = GlyphType.All;
            Alignment = Alignment.Near;
            GenerationPlatform = Platform.All;
        }
        /// <summary>
        /// The DefaultValue matches the constructor's assignment, so serializers that honour the
        /// attribute can omit an unchanged value.
        /// </summary>
        [DefaultValue(Alignment.Near)]
        public Alignment Alignment { get; set; }
        public string CommandName { get; set; }
        public GlyphType GlyphType { get; set; }
        public string GlyphPath { get; set; }
        public string KeyTip { get; set; }
        [DefaultValue(ItemStyle.Default)]
        public ItemStyle ItemStyle { get; set; }
        public string ThemeKeyName { get; set; }
        public string CaptionId { get; set; }
        public Platform GenerationPlatform { get; set; }
        /// <summary>
        /// When GlyphPath is blank, builds the small glyph name from CommandName and
        /// CommandParameter. It returns that name only if the resource exists, otherwise an empty
        /// string. An explicit GlyphPath is returned unchanged for PNG. For SVG, its size suffix
        /// and .png extension become .svg and the PNG resource prefix becomes the SVG folder, so
        /// DevExpress.Diagram.Core.Images.Menu.Copy_16x16.png becomes Images/Svg/Copy.svg.
        /// </summary>
        public string GetGlyphPath(GlyphFormat glyphFormat = GlyphFormat.Png) {
            var glyphFileName = string.Empty;
            if (string.IsNullOrWhiteSpace(GlyphPath)) {
                glyphFileName = RibbonHelper.GetGlyphSourceString(CommandName, GlyphType.Small, CommandParameter, glyphFormat);
                return RibbonHelper.IsResourceExist(glyphFileName, glyphFormat) ? glyphFileName : string.Empty;
            }
            return glyphFormat == GlyphFormat.Png ? GlyphPath : new Regex(@"_[0-9]+x[0-9]+.png", RegexOptions.IgnoreCase)
                .Replace(GlyphPath, ".svg")
                .Replace("DevExpress.Diagram.Core.Images.Menu.", "Images/Svg/");

        }
        public object CommandParameter { get; set; }
        public object GroupId { get; set; }
        /// <summary>
        /// Reads every public property of the runtime type by reflection, except CommandName and
        /// GlyphType. It hands each name and value to processProperty through MayBe.Do, so subclass
        /// properties such as Items or ContentType are included.
        /// </summary>
        public void ProcessProperties(Action<string, object> processProperty) {
            var properties = GetType().GetProperties();
            properties.Where(p => !p.Name.Equals("CommandName") && !p.Name.Equals("GlyphType")).ForEach(property => {
                var val = property.GetValue(this, null);
                MayBe.Do(val, val2 => processProperty(property.Name, val2));
            });
        }
        /// <summary>
        /// Small goes through GetGlyphPath, so a GlyphPath override and the resource check apply.
        /// Large is built straight from CommandName with no override and no existence check. Any
        /// other glyph type gives an empty string.
        /// </summary>
        public string ActualGlyph(GlyphType glyphType, GlyphFormat glyphFormat = GlyphFormat.Png) {
            if (glyphType == GlyphType.Small) {
                return GetGlyphPath(glyphFormat);
            }
            if (glyphType == GlyphType.Large) {
                return RibbonHelper.GetGlyphSourceString(CommandName, glyphType, CommandParameter, glyphFormat);
            }
            return string.Empty;
        }
    }
    public class BarButtonItem : BarItem {
        public BarButtonItem() { }
    }
    public class BarCheckItem : BarButtonItem {
        public BarCheckItem() { }
    }
    public class BarItemSeparator : BarItem {
        public BarItemSeparator() {
            // A separator shows no image, so the GlyphType.All default from BarItem is replaced.
            GlyphType = GlyphType.None;
        }
    }
    /// <summary>
    /// ContentProperty lets child elements written inside this item in XAML fill Items directly.
    /// </summary>
    [ContentProperty("Items")]
    public abstract class ComplexBarItem : BarItem {
        public List<BarItem> Items { get; set; }
        public ComplexBarItem() {
            Items = new List<BarItem>();
        }
    }
    public class BarSplitButtonItem : ComplexBarItem, IItemWithContentType {
        /// <summary>
        /// Drop-down defaults to a popup; ContentType is exposed through IItemWithContentType.
        /// </summary>
        public BarSplitButtonItem() {
            DropDownType = DropDownType.Popup;
        }
        public DropDownType DropDownType { get; set; }
        public Type ContentType { get; set; }
    }
    public class BarColorSplitButtonItem : BarSplitButtonItem {
        public BarColorSplitButtonItem() { }
    }
    public abstract class ItemWithContentType : BarItem, IItemWithContentType {
        public Type ContentType { get; set; }
    }
    public class RibbonGalleryBarItem : ItemWithContentType {
        public RibbonGalleryBarItem() { }
    }
    /// <summary>
    /// Composite item that can take entries from ItemsSource, typed by ItemsSourceItemType,
    /// alongside the static Items list.
    /// </summary>
    public abstract class ItemWithItemsSource : ComplexBarItem {
        public Type ItemsSourceItemType { get; set; }
        public object ItemsSource { get; set; }
    }
    public class BarSubItem : ItemWithItemsSource {
        public BarSubItem() { }
    }
    public class BarCheckDropDownItem : BarSubItem {
        public BarCheckDropDownItem() { }
    }
    public class BarEditItem : ItemWithContentType {
        public BarEditItem() { }
    }
    public class BarStaticItem : BarItem {
        public BarStaticItem() {
            GlyphType = GlyphType.None;
        }
    }
    public class BarHeaderItem : BarItem {
        public BarHeaderItem() {
            GlyphType = GlyphType.None;
        }
    }
    [ContentProperty("Items")]
    public abstract class GroupItem : ItemWithCaption {
        public List<BarItem> Items { get; set; }
    }
    public class PageGroup : GroupItem {
        public PageGroup() {
            Items = new List<BarItem>();
        }
        public string CommandName { get; set; }
        public object CommandParameter { get; set; }
        public string KeyTip { get; set; }
    }
    [ContentProperty("Items")]
    public abstract class RibbonItem : ItemWithCaption {
        public List<GroupItem> Items { get; set; }
    }
    public class Page : RibbonItem {
        public Page() {
            // Each page starts in a default category; IsCustomCategoryPage reads this object, so
            // it relies on PageCategory being set.
            PageCategory = new PageCategory() { Type = PageCategoryType.Default };
            Items = new List<GroupItem>();
        }
        public string KeyTip { get; set; }
        public PageCategory PageCategory { get; set; }
        public bool IsCustomCategoryPage { get { return PageCategory.Type == PageCategoryType.Custom; } }
    }
    public class PageCategory : ItemWithCaption {
        public string Color { get; set; }
        public PageCategoryType Type { get; set; }
    }
    [ContentProperty("Items")]
    public class Ribbon : Item {
        /// <summary>
        /// Pages and toolbar items start as empty lists, while Menu and StatusBar stay null until
        /// assigned.
        /// </summary>
        public Ribbon() {
            Items = new List<RibbonItem>();
            ToolbarItems = new List<BarItem>();
        }
        public List<RibbonItem> Items { get; set; }
        public List<BarItem> ToolbarItems { get; set; }
        public RibbonMenu Menu { get; set; }
        public StatusBar StatusBar { get; set; }
    }
    [ContentProperty("Items")]
    public class RibbonMenu : ComplexBarItem {
        public RibbonMenu() {
        }
    }
    [ContentProperty("Items")]
    public class StatusBar : ComplexBarItem {
        public StatusBar() { }
    }
}
