/*
 * Keeps a report control's font, foreground color and text alignment in step with the WPF look of
 * the diagram item that draws it, in both directions. When a WPF font, foreground or alignment
 * property changes, OnPropertyChanged rebuilds the report-style Font, ForeColor and
 * XRTextAlignment dependency properties. Those three are bound OneWayToSource into XRObject by
 * InitializeCore, so the new values reach the report control. Setting one of them directly runs
 * its change callback, which writes the matching WPF properties back. Two Locker fields stop each
 * direction from echoing into the other, and GetEditableProperties exposes the related descriptors
 * to the property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Utils;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using WinColor = System.Drawing.Color;
using WinContentAlignment = System.Drawing.ContentAlignment;
using WinFont = System.Drawing.Font;
using WinFontFamily = System.Drawing.FontFamily;
using WinTextAlignment = System.Drawing.StringAlignment;
using WpfFontFamily = System.Windows.Media.FontFamily;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public abstract class XRControlDiagramItem : XRComponentDiagramItemBase {
		/// <summary>
		/// Wraps a property descriptor with Browsable(false), so the property stays in the editable
		/// set but the property grid does not show it.
		/// </summary>
		class NonBrowsablePropertyDescriptor : PropertyDescriptorWrapper {
			public NonBrowsablePropertyDescriptor(PropertyDescriptor baseDescriptor) : base(baseDescriptor, new Attribute[] { new BrowsableAttribute(false) }) { }
		}
		/// <summary>
		/// Exposes the item's font size as a float in points, while the wrapped property holds a
		/// double in pixels; the conversion runs on every read and write.
		/// </summary>
		class FontSizePropertyDescriptor : PropertyDescriptorWrapper {
			public FontSizePropertyDescriptor() : base(XRDiagramItemProperties.FontSizeProperty, new Attribute[] { new BrowsableAttribute(false) }) { }
			public override Type PropertyType { get { return typeof(float); } }
			public override object GetValue(object component) {
				return WinFontHelper.FontSizeInPixelsToPoints((double)base.GetValue(component));
			}
			public override void SetValue(object component, object value) {
				base.SetValue(component, WinFontHelper.FontSizeInPointsToPixels((float)value));
			}
		}
		/// <summary>
		/// Presents one boolean side of a font property under its own name, reading and writing it
		/// through the given delegates.
		/// </summary>
		class FontFlagPropertyDescriptor : PropertyDescriptorWrapper {
			readonly string name;
			readonly Func<XRControlDiagramItem, bool> getter;
			readonly Action<XRControlDiagramItem, bool> setter;
			public FontFlagPropertyDescriptor(PropertyDescriptor baseDescriptor,
				string name, Func<XRControlDiagramItem, bool> getter, Action<XRControlDiagramItem, bool> setter)
				: base(baseDescriptor, new Attribute[] { new BrowsableAttribute(false) }) {
				this.name = name;
				this.getter = getter;
				this.setter = setter;
			}
			public override string Name { get { return name; } }
			/// <summary>
			/// The name takes part in equality because two descriptors wrap the same base property
			/// (TextDecorations, for underline and strikethrough); without it they would compare
			/// equal.
			/// </summary>
			public override bool Equals(object obj) {
				var other = obj as FontFlagPropertyDescriptor;
				return other != null && base.Equals(obj) && string.Equals(name, other.name, StringComparison.Ordinal);
			}
			public override int GetHashCode() { return base.GetHashCode() ^ name.GetHashCode(); }
			public override Type PropertyType { get { return typeof(bool); } }
			public override object GetValue(object component) {
				return getter((XRControlDiagramItem)component);
			}
			public override void SetValue(object component, object value) {
				setter((XRControlDiagramItem)component, (bool)value);
			}
		}
		/// <summary>
		/// Taken from the XRLabel defaults and exposed through DefaultSize.
		/// </summary>
		static readonly Size defaultSize = XRDefaults<XRLabel>.Size;
		public static readonly DependencyProperty FontProperty;
		public static readonly DependencyProperty ForeColorProperty;
		public static readonly DependencyProperty XRTextAlignmentProperty;
		/// <summary>
		/// Held while report-side values are written into the WPF font, foreground and alignment
		/// properties, so OnPropertyChanged does not turn them straight back into report values.
		/// </summary>
		readonly Locker fontPropertiesLocker = new Locker();
		/// <summary>
		/// Held while the WPF side writes Font, ForeColor or XRTextAlignment, so their change
		/// callbacks do not write back into the WPF properties.
		/// </summary>
		readonly Locker fontLocker = new Locker();
		DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions.XRControlInvalidator xrObjectInvalidator;
		readonly bool supportInplaceEditing;
		Lazy<XRPropertyModel<string>> text;
		protected DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions.XRControlDesignSite DesignSite { get { return (DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions.XRControlDesignSite)XRObject.Site; } }
		/// <summary>
		/// The three Update calls derive the report-side values from the item's current WPF values,
		/// under fontLocker, so nothing is pushed back.
		/// </summary>
		public XRControlDiagramItem(bool supportInplaceEditing) {
			this.supportInplaceEditing = supportInplaceEditing;
			UpdateFont();
			UpdateXRTextAlignment();
			UpdateForeColor();
		}
		/// <summary>
		/// Each property's change callback carries a value from the report side to the WPF side.
		/// </summary>
		static XRControlDiagramItem() {
			var registrator = DependencyPropertyRegistrator<XRControlDiagramItem>.New();
			registrator
				.Register(d => d.Font, out FontProperty, null, d => d.OnFontChanged())
				.Register(d => d.ForeColor, out ForeColorProperty, default(Color), d => d.OnForeColorChanged())
				.Register(d => d.XRTextAlignment, out XRTextAlignmentProperty, default(DevExpress.XtraPrinting.TextAlignment), d => d.OnXRTextAlignmentChanged());
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// Skipped while fontPropertiesLocker is held, that is, while the WPF properties are
			// being set from the report side.
			fontPropertiesLocker.DoIfNotLocked(() => {
				if (
					e.Property == Control.FontFamilyProperty ||
					e.Property == Control.FontSizeProperty ||
					e.Property == Control.FontStyleProperty ||
					e.Property == Control.FontWeightProperty ||
					e.Property == DiagramItem.TextDecorationsProperty) {
					UpdateFont();
					return;
				}
				if (e.Property == DiagramItem.TextAlignmentProperty || e.Property == Control.VerticalContentAlignmentProperty) {
					UpdateXRTextAlignment();
					return;
				}
				if (e.Property == Control.ForegroundProperty) {
					UpdateForeColor();
				}
			});
		}
		/// <summary>
		/// Builds a point-sized WinFont from the first family name, the style taken from the font
		/// traits and the traits' size.
		/// </summary>
		void UpdateFont() {
			var traits = Controller.GetFontTraits();
			var family = FontFamily.FamilyNames.First().Value;
			var style = WinFontHelper.GetFontStyle(traits);
			var size = (float)traits.FontSize;
			fontLocker.DoLockedAction(() => Font = new WinFont(family, size, style, System.Drawing.GraphicsUnit.Point));
		}
		void OnFontChanged() {
			// A null Font leaves the WPF font properties as they are.
			fontLocker.DoIfNotLocked(() => {
				if(Font == null)
					return;
				var traits = Controller.GetFontTraits();
				WinFontHelper.FontToFontFamily(Font);
				var size = Font.SizeInPoints;
				fontPropertiesLocker.DoLockedAction(() => {
					FontFamily = new WpfFontFamily(Font.FontFamily.Name);
					// The size goes back into the traits in points, the same unit UpdateFont reads
					// from them.
					traits.FontSize = size;
					WinFontHelper.SetFontStyle(traits, Font.Style);
				});
			});
		}
		void UpdateForeColor() {
			fontLocker.DoLockedAction(() => {
				var brush = Foreground as SolidColorBrush;
				// Any brush that is not a SolidColorBrush, null included, is mapped to
				// Transparent.
				ForeColor = brush == null ? Colors.Transparent : brush.Color;
			});
		}
		void OnForeColorChanged() {
			fontLocker.DoIfNotLocked(() => {
				var color = ForeColor;
				fontPropertiesLocker.DoLockedAction(() => Foreground = new SolidColorBrush(color));
			});
		}
		void UpdateXRTextAlignment() {
			// Folds the horizontal TextAlignment and VerticalContentAlignment into one report
			// alignment value; OnXRTextAlignmentChanged splits it back into the two WPF
			// properties.
			fontLocker.DoLockedAction(() => XRTextAlignment = WinFontHelper.ConvertToXtraTextAlignment(TextAlignment, VerticalContentAlignment));
		}
		void OnXRTextAlignmentChanged() {
			fontLocker.DoIfNotLocked(() => {
				var alignment = XRTextAlignment;
				fontPropertiesLocker.DoLockedAction(() => {
					TextAlignment = WinFontHelper.ConvertToTextAlignment(alignment);
					VerticalContentAlignment = WinFontHelper.ConvertToVerticalAlignment(alignment);
				});
			});
		}
		public System.Drawing.Font Font {
			get { return (System.Drawing.Font)GetValue(FontProperty); }
			set { SetValue(FontProperty, value); }
		}
		public Color ForeColor {
			get { return (Color)GetValue(ForeColorProperty); }
			set { SetValue(ForeColorProperty, value); }
		}
		public DevExpress.XtraPrinting.TextAlignment XRTextAlignment {
			get { return (DevExpress.XtraPrinting.TextAlignment)GetValue(XRTextAlignmentProperty); }
			set { SetValue(XRTextAlignmentProperty, value); }
		}
		protected override void InitializeCore() {
			base.InitializeCore();
			// The control's values and their IsSet flags are read before any binding exists,
			// because the bindings and the assignments below write values into XRObject.
			var dpi = XRObject.Dpi;
			var font = XRObject.Font;
			var isSetFont = XRObject.InnerStyle.IsSetFont;
			var textAlignment = XRObject.TextAlignment;
			var isSetTextAlignment = XRObject.InnerStyle.IsSetTextAlignment;
			var foreColor = XRObject.ForeColor;
			var isSetForeColor = XRObject.InnerStyle.IsSetForeColor;
			// OneWayToSource makes the diagram item the side that drives these XRObject properties
			// from here on.
			SetBinding(DpiProperty, new Binding(BindableBase.GetPropertyName(() => XRObject.Dpi)) { Source = XRObject, Mode = BindingMode.OneWayToSource });
			SetBinding(FontProperty, new Binding(BindableBase.GetPropertyName(() => XRObject.Font)) { Source = XRObject, Mode = BindingMode.OneWayToSource, Converter = IncorrectValuePreventer.Create(() => XRObject.Font) });
			SetBinding(XRTextAlignmentProperty, new Binding(BindableBase.GetPropertyName(() => XRObject.TextAlignment)) { Source = XRObject, Mode = BindingMode.OneWayToSource, Converter = IncorrectValuePreventer.Create(() => XRObject.TextAlignment) });
			SetBinding(ForeColorProperty, new Binding(BindableBase.GetPropertyName(() => XRObject.ForeColor)) { Source = XRObject, Mode = BindingMode.OneWayToSource, Converter = new DrawingColorToMediaColorConverter() });
			// Writing the snapshot into the item pushes it through the new bindings, so the WPF
			// side and XRObject start out equal.
			SetDpi(this, dpi);
			Font = font;
			XRTextAlignment = textAlignment;
			ForeColor = WinFontHelper.ColorToColor(foreColor);
			// Values that were not set on the control itself before the bindings pushed them are
			// reset, so the control keeps its earlier unset state.
			if(!isSetFont) {
				XRObject.ResetFont();
			}
			if(!isSetTextAlignment) {
				XRObject.ResetTextAlignment();
			}
			if(!isSetForeColor) {
				XRObject.ResetForeColor();
			}
			// Each time the control's data bindings change, the binding icon and HasDataBindings
			// are refreshed.
			DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions.XRControlInvalidator.GetInvalidator(XRObject, out xrObjectInvalidator);
			xrObjectInvalidator.DataBindingsInvalidated += (s, e) => OnDataBindingInvalidated();
			// Built on first access to Text; it stays null when the item does not support in-place
			// editing.
			text = new Lazy<XRPropertyModel<string>>(() => {
				if(!supportInplaceEditing)
					return null;
				return CreateTextPropertyModel();
			});
			// A cellular label always shows its diagram borders. Any other item shows them only
			// while the control's Borders is not All and the control is not an XRCrossBandLine,
			// and this is checked again whenever Borders changes.
			if(!(this is XRCellularLabelDiagramItem)) {
				BindDiagramItemToXRObject(
					() => SetShowBorders(this, XRObject.Borders != DevExpress.XtraPrinting.BorderSide.All && !(XRObject is XRCrossBandLine)), 
					() => XRObject.Borders);
			} else {
				SetShowBorders(this, true);
			}
			BindDiagramItem(ShowBindingIconProperty, () => HasDataBindings);
			BindAnchorsProperty();
			// Only in-place editable items are marked as text items and get a two-way binding
			// between their text and the Text model.
			if(supportInplaceEditing) {
				TextItemAspect.SetIsTextItem(this, true);
				BindDiagramItem(TextItemAspect.TextProperty, () => Text.Value, Text, BindingMode.TwoWay);
			}
		}
		/// <summary>
		/// Updates the attached icon flag and raises the change notification for any listener bound
		/// to HasDataBindings.
		/// </summary>
		void OnDataBindingInvalidated() {
			SetShowBindingIcon(this, HasDataBindings);
			RaisePropertyChanged(() => HasDataBindings);
		}
		public new DevExpress.XtraReports.UI.XRControl XRObject {
			get { return (DevExpress.XtraReports.UI.XRControl)base.XRObject; }
		}
		public static Size DefaultSize {
			get { return defaultSize; }
		}
		public override bool HasDataBindings {
			// True when the control has at least one data binding.
			get { return XRObject.DataBindings.Any(); }
		}
		protected virtual XRPropertyModel<string> CreateTextPropertyModel() {
			// Reads come straight from XRObject.Text; edits go through Tracker.Set instead of
			// setting the property directly.
			return XRPropertyModel.Create(XRObject, () => this, () => XRObject.Text, () => XRObject.Text, text =>  Tracker.Set(XRObject, x => x.Text, text));
		}
		/// <summary>
		/// Null when in-place editing is off. It must not be read before InitializeCore has run,
		/// because the lazy field is created there.
		/// </summary>
		public XRPropertyModel<string> Text { get { return text.Value; } }
		/// <summary>
		/// Hook that does nothing here.
		/// </summary>
		protected virtual void BindAnchorsProperty() {
		}
		protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
			// The WPF-side font, foreground and alignment properties are kept hidden, so the grid
			// edits the report-style Font, TextAlignment and ForeColor. The font size and the
			// bold, italic, underline and strikethrough flags are also hidden, each reached by its
			// own descriptor.
			return base.GetEditableProperties()
				.InjectProperty(XRDiagramItemProperties.FontProperty)
				.InjectProperty(XRDiagramItemProperties.TextAlignmentProperty)
				.InjectProperty(XRDiagramItemProperties.ForeColorProperty)
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.ForegroundProperty).Yield())
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.FontFamilyProperty).Yield())
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.FontStyleProperty).Yield())
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.FontWeightProperty).Yield())
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.TextHorizontalAlignmentProperty).Yield())
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.VerticalContentAlignmentProperty).Yield())
				.Concat(new NonBrowsablePropertyDescriptor(XRDiagramItemProperties.TextDecorationsProperty).Yield())
				.Concat(new FontSizePropertyDescriptor().Yield())
				.Concat(new FontFlagPropertyDescriptor(XRDiagramItemProperties.FontWeightProperty, "IsFontBold", item =>
					FontHelper.FontWeightToIsBold(item.FontWeight.ToCoreFontWeight()), (item, value) =>
						item.FontWeight = FontHelper.IsBoldToFontWeight(value).ToPlatformFontWeight()).Yield())
				.Concat(new FontFlagPropertyDescriptor(XRDiagramItemProperties.FontStyleProperty, "IsFontItalic", item =>
					FontHelper.FontStyleToIsItalic(item.FontStyle.ToCoreFontStyle()), (item, value) =>
						item.FontStyle = FontHelper.IsItalicToFontStyle(value).ToPlatformFontStyle()).Yield())
				.Concat(new FontFlagPropertyDescriptor(XRDiagramItemProperties.TextDecorationsProperty, "IsFontUnderline", item =>
					FontHelper.TextDecorationsToIsUnderline(item.TextDecorations.ToCoreTextDecoration()), (item, value) =>
						item.TextDecorations = FontHelper.IsUnderlineToTextDecorations(value, item.TextDecorations.ToCoreTextDecoration()).ToPlatformTextDecoration()).Yield())
				.Concat(new FontFlagPropertyDescriptor(XRDiagramItemProperties.TextDecorationsProperty, "IsFontStrikethrough", item =>
					FontHelper.TextDecorationsToIsStrikethrough(item.TextDecorations.ToCoreTextDecoration()), (item, value) =>
						item.TextDecorations = FontHelper.IsStrikethroughToTextDecorations(value, item.TextDecorations.ToCoreTextDecoration()).ToPlatformTextDecoration()).Yield())
				.InjectProperty(XRDiagramItemProperties.BackColorProperty)
				.InjectProperty(XRDiagramItemProperties.BorderColorProperty)
				.InjectProperty(XRDiagramItemProperties.BordersProperty)
				.InjectProperty(XRDiagramItemProperties.BorderDashStyleProperty)
				.InjectProperty(XRDiagramItemProperties.BorderWidthProperty)
				.InjectProperty(XRDiagramItemProperties.PaddingProperty);
		}
		/// <summary>
		/// Sealed, so subclasses hook in only through InitializeNewXRControl. That hook runs just
		/// for a control that has no parent yet and that the report factory reports as new.
		/// </summary>
		protected sealed override void InitializeXRObjectIfNeeded() {
			base.InitializeXRObjectIfNeeded();
			if(XRObject.Parent == null && Report.Factory.IsNew(XRObject))
				InitializeNewXRControl();
		}
		/// <summary>
		/// Empty by default.
		/// </summary>
		protected virtual void InitializeNewXRControl() { }
	}
}
