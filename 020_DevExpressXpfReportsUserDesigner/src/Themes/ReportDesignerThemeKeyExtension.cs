/*
 * Declares markup extensions used as theme resource keys, where Equals and GetHashCode decide
 * which resource a key matches. The context-menu key compares by Type and returns itself as the
 * provided value. The property-grid editor key compares by a non-empty string. The field-list key
 * adds IsParameter to the base comparison. The other three extensions only bind the generic base
 * to a key type.
 */
using System;
using DevExpress.Data.Browsing.Design;
using DevExpress.Xpf.Utils.Themes;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.Themes {
	public class ReportDesignerThemeKeyExtension : ThemeKeyExtensionBase<ReportDesignerThemeKeys>
	{
	}
	public class ContextMenuTemplateKeyExtension : ThemeKeyExtensionGeneric {
		readonly Type type;
		public ContextMenuTemplateKeyExtension(Type type) {
			this.type = type;
		}
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// Returning the extension itself makes this object, not a looked-up value, the key
			// used in XAML.
			return this;
		}
		public override bool Equals(object obj) {
			var item = obj as ContextMenuTemplateKeyExtension;
			if(item == null) return false;
			return type.Equals(item.type);
		}
		public override int GetHashCode() {
			return base.GetHashCode() ^ type.GetHashCode();
		}
	}
	public class PropertyGridEditorThemeKeyExtension : ThemeKeyExtensionGeneric {
		readonly string key;
		public PropertyGridEditorThemeKeyExtension(string key) {
			// Null or empty keys are rejected here, so Equals and GetHashCode can call methods on
			// key without checks.
			Guard.ArgumentIsNotNullOrEmpty(key, "key");
			this.key = key;
		}
		public override bool Equals(object obj) {
			var item = obj as PropertyGridEditorThemeKeyExtension;
			return (item != null) && item.key.Equals(key);
		}
		public override int GetHashCode() {
			return base.GetHashCode() ^ key.GetHashCode();
		}
	}
	public class ReportDesignerFieldListThemeKeyExtension : ThemeKeyExtensionBase<TypeSpecifics> {
		public bool IsParameter{ get; set; }
		public override bool Equals(object obj) {
			var item = obj as ReportDesignerFieldListThemeKeyExtension;
			// Keys that pass the base comparison but differ in IsParameter remain distinct
			// resources.
			return (item != null) && (IsParameter == item.IsParameter) && base.Equals(obj);
		}
		public override int GetHashCode() {
			return IsParameter.GetHashCode() ^ base.GetHashCode();
		}
	}
	public class ReportDesignerParameterEditorKindThemeKeyExtension : ThemeKeyExtensionBase<ParameterEditorKind> {
	}
	public class ChartDesignerThemeKeysExtension : ThemeKeyExtensionBase<ChartDesignerThemeKeys> {
	}
}
