// Stand-in for the value types of DevExpress.Diagram.Core that 023/024 use but do not hold: brushes,
// themes, item styles and their ids, point and number collections, stencils, connector types, form
// traits, ribbon item infos, hit info, lockers and subscriptions. Plain: each keeps what it is given.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Themes;

namespace DevExpress.Diagram.Core {
    public class BrushInfo {
    }
    public sealed class SolidColorBrushInfo : BrushInfo {
        public SolidColorBrushInfo(System.Drawing.Color color) {
            Color = color;
        }
        public System.Drawing.Color Color { get; }
    }
    public class DiagramFontSettings {
        public DiagramFontSettings(double fontSize) {
            FontSize = fontSize;
        }
        public double FontSize { get; }
        public DiagramFontSettings Update(double fontSize) { return new DiagramFontSettings(fontSize); }
    }
    public class DiagramTheme {
        public DiagramTheme(string id, ColorPalette colorPalette, DiagramFontSettings fontSettings, DiagramFontSettings containerFontSettings) {
            Id = id;
            ColorPalette = colorPalette;
            FontSettings = fontSettings;
            ContainerFontSettings = containerFontSettings;
        }
        public string Id { get; }
        public ColorPalette ColorPalette { get; }
        public DiagramFontSettings FontSettings { get; }
        public DiagramFontSettings ContainerFontSettings { get; }
        public override string ToString() { return Id; }
    }
    public sealed class DiagramItemBrush {
        public DiagramItemBrush(System.Drawing.Color foreground, System.Drawing.Color background, System.Drawing.Color stroke) {
            Foreground = foreground;
            Background = background;
            Stroke = stroke;
        }
        public System.Drawing.Color Foreground { get; }
        public System.Drawing.Color Background { get; }
        public System.Drawing.Color Stroke { get; }
        public DiagramItemBrush Update(System.Drawing.Color? foreground = null, System.Drawing.Color? background = null, System.Drawing.Color? stroke = null) {
            return new DiagramItemBrush(foreground ?? Foreground, background ?? Background, stroke ?? Stroke);
        }
    }
    public class DiagramItemStyle {
        public DiagramItemStyle(DiagramItemBrush brush, DiagramFontSettings fontSettings) {
            Brush = brush;
            FontSettings = fontSettings;
        }
        public DiagramItemBrush Brush { get; }
        public DiagramFontSettings FontSettings { get; }
        public DiagramItemStyle Update(DiagramItemBrush brush, DiagramFontSettings fontSettings = null) { return new DiagramItemStyle(brush ?? Brush, fontSettings ?? FontSettings); }
    }
    public class DiagramItemStyleId {
        public static readonly DiagramItemStyleId DefaultStyleId = new DiagramItemStyleId("Default");
        public DiagramItemStyleId(string id) {
            Id = id;
        }
        public string Id { get; }
        public override string ToString() { return Id; }
    }
    public static class DiagramShapeStyleId {
        public static readonly DiagramItemStyleId Subtle1 = new DiagramItemStyleId("Subtle1");
        public static readonly ReadOnlyCollection<DiagramItemStyleId> Styles = new ReadOnlyCollection<DiagramItemStyleId>(new[] { DiagramItemStyleId.DefaultStyleId, Subtle1 });
    }
    public partial class FontTraits {
        public FontTraits(IDiagramItem item) {
            Item = item;
        }
        public IDiagramItem Item { get; }
    }
    public class FontFamilyInfo {
        public FontFamilyInfo(string name) {
            Name = name;
        }
        public string Name { get; }
    }
    public class EffectCollection : List<object> {
    }
    public class DiagramPointCollection : ReadOnlyCollection<Point> {
        public DiagramPointCollection(IEnumerable<Point> points) : base(points.ToList()) { }
        public static string Format(IEnumerable<Point> points) {
            return string.Join(" ", points.Select(p => p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture)));
        }
    }
    public class DiagramDoubleCollection : ReadOnlyCollection<double> {
        public DiagramDoubleCollection(IEnumerable<double> values) : base(values.ToList()) { }
    }
    public class DiagramStencilCollection : List<object> {
    }
    public class StencilCollection : List<string> {
    }
    // The kinds of connector routes; callers compare them by reference.
    public sealed class ConnectorType {
        public static readonly ConnectorType Straight = new ConnectorType("Straight");
        public static readonly ConnectorType RightAngle = new ConnectorType("RightAngle");
        public static readonly ConnectorType Curved = new ConnectorType("Curved");
        ConnectorType(string id) {
            Id = id;
        }
        public string Id { get; }
        public override string ToString() { return Id; }
    }
    // Unsubscribes a handler when disposed.
    public sealed class Subscription : IDisposable {
        readonly Action unsubscribe;
        public Subscription(Action unsubscribe) {
            this.unsubscribe = unsubscribe;
        }
        public void Dispose() { unsubscribe?.Invoke(); }
    }
    // A counter: while locked, DoIfNotLocked skips its action.
    public sealed class DiagramLocker {
        int lockCount;
        public bool IsLocked { get { return lockCount > 0; } }
        public void Lock() { lockCount++; }
        public void Unlock() { lockCount--; }
        public void DoIfNotLocked(Action action) {
            if(!IsLocked)
                action();
        }
        public void DoLockedAction(Action action) {
            Lock();
            try { action(); } finally { Unlock(); }
        }
    }
    // How the shared designer code drives one platform's forms: each member hands on to the delegate
    // given for it.
    public sealed class FormTraits<TControl, TForm, TClosingHandler> {
        readonly Func<Func<bool>, TClosingHandler> createClosingHandler;
        readonly Action<TForm, TClosingHandler> subscribeClosing, unsubscribeClosing;
        readonly Action<TForm, Action> subscribeShown;
        readonly Action<TForm> close;
        readonly Action<TForm, IntPtr> showDialog;
        readonly Func<TControl, TForm> findForm;
        readonly Action<TForm, TControl, string, string> setFormBinding;
        readonly Action<TForm, string> clearFormBinding;
        readonly Func<TForm, string> getTitlePropertyName;

        public FormTraits(Func<Func<bool>, TClosingHandler> createClosingHandler, Action<TForm, TClosingHandler> subscribeClosing, Action<TForm, TClosingHandler> unsubscribeClosing,
            Action<TForm, Action> subscribeShown, Action<TForm> close, Action<TForm, IntPtr> showDialog, Func<TControl, TForm> findForm,
            Action<TForm, TControl, string, string> setFormBinding, Action<TForm, string> clearFormBinding, Func<TForm, string> getTitlePropertyName) {
            this.createClosingHandler = createClosingHandler;
            this.subscribeClosing = subscribeClosing;
            this.unsubscribeClosing = unsubscribeClosing;
            this.subscribeShown = subscribeShown;
            this.close = close;
            this.showDialog = showDialog;
            this.findForm = findForm;
            this.setFormBinding = setFormBinding;
            this.clearFormBinding = clearFormBinding;
            this.getTitlePropertyName = getTitlePropertyName;
        }
        public TClosingHandler CreateClosingHandler(Func<bool> cancel) { return createClosingHandler(cancel); }
        public void SubscribeClosing(TForm form, TClosingHandler handler) { subscribeClosing(form, handler); }
        public void UnsubscribeClosing(TForm form, TClosingHandler handler) { unsubscribeClosing(form, handler); }
        public void SubscribeShown(TForm form, Action action) { subscribeShown(form, action); }
        public void Close(TForm form) { close(form); }
        public void ShowDialog(TForm form, IntPtr ownerHandle) { showDialog(form, ownerHandle); }
        public TForm FindForm(TControl control) { return findForm(control); }
        public void SetFormBinding(TForm form, TControl control, string formPropertyName, string controlPropertyName) { setFormBinding(form, control, formPropertyName, controlPropertyName); }
        public void ClearFormBinding(TForm form, string formPropertyName) { clearFormBinding(form, formPropertyName); }
        public string GetTitlePropertyName(TForm form) { return getTitlePropertyName(form); }
    }
    // Where deserialized diagram content goes: clearing the items, adding an item, setting and
    // resetting a diagram property (each tells whether it was done).
    public class RootDeserializationContext {
        public RootDeserializationContext(Func<bool> clearItems, Func<object, bool> addItem, Func<PropertyDescriptor, object, bool> setProperty, Func<PropertyDescriptor, object, bool> resetProperty) {
            ClearItems = clearItems;
            AddItem = addItem;
            SetProperty = setProperty;
            ResetProperty = resetProperty;
        }
        public Func<bool> ClearItems { get; }
        public Func<object, bool> AddItem { get; }
        public Func<PropertyDescriptor, object, bool> SetProperty { get; }
        public Func<PropertyDescriptor, object, bool> ResetProperty { get; }
    }
    public class CustomRibbonGroupInfo {
        public string Name { get; set; }
        public string ContainerName { get; set; }
        public string Caption { get; set; }
    }
    public class CustomRibbonItemInfo {
        public string Name { get; set; }
        public string ContainerName { get; set; }
        public string Caption { get; set; }
        public string ToolTipCaption { get; set; }
        public string ToolTipDescription { get; set; }
        public string GlyphPath { get; set; }
        public string RibbonItemStyle { get; set; }
        public Action Command { get; set; }
    }
    public class CustomRibbonItemsInfo {
        public CustomRibbonGroupInfo[] GroupInfo { get; set; }
        public CustomRibbonItemInfo[] ItemInfo { get; set; }
    }
    // What a point of the diagram hits: the visitor calls the callback that names it.
    public class HitInfoCallbacks {
        public virtual void Item(IDiagramItem item) { }
        public virtual void SelectionAdorner(IDiagramItem item) { }
        public virtual void MultipleSelectionAdorner() { }
        public virtual void Document() { }
        public virtual void EmptyArea() { }
        public virtual void ResizeGrip(Native.ResizeMode mode) { }
        public virtual void RotationGrip() { }
        public virtual void ShapeParameter(IDiagramShape shape, ParameterDescription parameter) { }
    }
    public class DiagramHitInfoCore<TItem, TShape, TConnector> where TItem : class where TShape : class where TConnector : class {
        protected DiagramHitInfoCore(Action<HitInfoCallbacks> visitor) {
            Visitor = visitor;
        }
        protected Action<HitInfoCallbacks> Visitor { get; }
    }
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DiagramCategoryAttribute : CategoryAttribute {
        public DiagramCategoryAttribute(DiagramCategory category) : base(category.ToString()) {
            CategoryId = category;
        }
        public DiagramCategory CategoryId { get; }
    }
    [AttributeUsage(AttributeTargets.All)]
    public sealed class APIAttribute : Attribute {
    }
}
