/*
 * Bundles a font's family, color, size, style and weight as WPF values that only the constructor
 * sets, turning the given font name into a FontFamily so views can bind to ready font objects.
 */
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages.Common {
	public class FontOptionsViewModel {
		public FontWeight FontWeight { get; private set; }
		public FontStyle FontStyle { get; private set; }
		public FontFamily FontFamily { get; private set; }
		public double FontSize { get; private set; }
		public Color FontColor { get; private set; }

		public FontOptionsViewModel(string fontName, Color color, double fontSize, FontStyle style, FontWeight weight) {
			FontFamily = new FontFamily(fontName);
			FontColor = color;
			FontSize = fontSize;
			FontStyle = style;
			FontWeight = weight;
		}
	}
}
