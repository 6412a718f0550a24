/*
 * Exposes a set of named diagram themes as static properties. Each read asks ThemeRegistrator for
 * the theme registered under a fixed name, and nothing is cached here.
 */
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core {
	/// <summary>
	/// The class holds no state of its own, so the registry alone decides which theme object each
	/// name resolves to at the moment of the call.
	/// </summary>
	public static class DiagramThemes {
		public static DiagramTheme Office { get { return ThemeRegistrator.GetTheme("Office"); } }
		public static DiagramTheme Linear { get { return ThemeRegistrator.GetTheme("Linear"); } }
		public static DiagramTheme Integral { get { return ThemeRegistrator.GetTheme("Integral"); } }
		public static DiagramTheme Daybreak { get { return ThemeRegistrator.GetTheme("Daybreak"); } }
		public static DiagramTheme Parallel { get { return ThemeRegistrator.GetTheme("Parallel"); } }
		public static DiagramTheme Sequence { get { return ThemeRegistrator.GetTheme("Sequence"); } }
		public static DiagramTheme Lines { get { return ThemeRegistrator.GetTheme("Lines"); } }
		public static DiagramTheme NoTheme { get { return ThemeRegistrator.GetTheme("NoTheme"); } }
	}
}
