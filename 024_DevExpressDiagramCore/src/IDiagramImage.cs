/*
 * Declares the members of a diagram image item: the image object, how it is stretched and flipped,
 * its source size and placeholder geometry, and methods to redraw it, refresh it, export it as
 * bytes and build an image from a stream.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils.Serializing;
using System.ComponentModel;
using System.IO;
using System.Windows;
namespace DevExpress.Diagram.Core {
	public interface IDiagramImage : IDiagramItem {
		/// <summary>
		/// Image is typed as object and has no serialization attribute, unlike StretchMode and
		/// FlipMode below.
		/// </summary>
		[DiagramCategory(DiagramCategory.Common)]
		object Image { get; set; }
		[TypeConverter(typeof(TypeConverters.StretchModeTypeConverter))]
		[XtraSerializableProperty()]
		[DefaultValue(StretchMode.Uniform)]
		[DiagramCategory(DiagramCategory.Behavior)]
		StretchMode StretchMode { get; set; }
		[DefaultValue(ImageFlipMode.None)]
		[TypeConverter(typeof(TypeConverters.FlipModeTypeConverter))]
		[XtraSerializableProperty()]
		[DiagramCategory(DiagramCategory.Behavior)]
		ImageFlipMode FlipMode { get; set; }
		Size SourceImageSize { get; }
		ShapeGeometry PlaceholderGeometry { get; set; }
		void InvalidateVisual();
		void UpdateImage();
		byte[] GetImageAsByteArray();
		object CreateImage(Stream stream);
	}
}
