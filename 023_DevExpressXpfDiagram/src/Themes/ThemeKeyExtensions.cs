/*
 * Declares markup extensions, one per theme key type, so XAML can reference diagram theme
 * resources by key, and each adds nothing to ThemeKeyExtensionBase beyond fixing its key type.
 */
using System.Windows.Markup;
using DevExpress.Diagram.Core;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Utils.Themes;

namespace DevExpress.Xpf.Diagram.Themes {
	public class DiagramToolboxControlThemeKeyExtension : ThemeKeyExtensionBase<DiagramToolboxControlThemeKeys> { }
	public class RulerThemeKeyExtension : ThemeKeyExtensionBase<RulerThemeKeys> { }
	public class ControlsThemeKeysExtension : ThemeKeyExtensionBase<ControlsThemeKeys> { }
	public class DiagramControlThemeKeysExtension : ThemeKeyExtensionBase<DiagramControlThemeKeys> { }
	public class DiagramDesignerControlThemeKeysExtension : ThemeKeyExtensionBase<DiagramDesignerControlThemeKeys> { }
	public class AdornersThemeKeysExtension : ThemeKeyExtensionBase<AdornersThemeKeys> { }
	public class PrintPreviewControlThemeKeysExtension : ThemeKeyExtensionBase<PrintPreviewControlThemeKeys> { }
}
namespace DevExpress.Xpf.Diagram.Native {
	/// <summary>
	/// These two share the same base but sit in the Native namespace, so XAML must map that
	/// namespace to use them.
	/// </summary>
	public class PropertyGridEditorThemeKeysExtension : ThemeKeyExtensionBase<PropertyGridEditorThemeKeys> { }
	public class BindingEditorThemeKeysExtension : ThemeKeyExtensionBase<BindingEditorThemeKeys> { }
}
