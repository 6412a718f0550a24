/*
 * Exposes TypeSpecificsToImageSourceConverter as a XAML markup extension.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class TypeSpecificsToImageSourceConverterExtension : MarkupExtension<TypeSpecificsToImageSourceConverter> {
	}
}
