/*
 * Loads a bitmap from a manifest resource in the assembly that defines IDiagramControl, usable
 * from XAML through Source or directly through the static method.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native.Serialization;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Diagram {
	public class DiagramImageExtension : MarkupExtension {
		public string Source { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return GetDiagramImage(Source);
		}
		public static BitmapImage GetDiagramImage(string source) {
			BitmapImage image = null;
			Assembly coreAssembly = typeof(IDiagramControl).Assembly;
			// The resource name must match exactly, and the stream is disposed as soon as the
			// image has been created from it.
			using(Stream stream = coreAssembly.GetManifestResourceStream(source)) {
				image = ImageHelper.CreateImageFromStream(stream);
			}
			return image;
		}
	}
}
