/*
 * Wraps a RotatedShape for display in a shape list. Built from a ShapeId, it also keeps that id as
 * its display name and a WPF icon made from the factory's sample images. Built from an existing
 * ShapeBase, it carries only the rotated shape and leaves name and icon unset.
 */
using System.Linq;
using System.IO;
using DevExpress.XtraPrinting.Shape;
using Image = System.Windows.Media.ImageSource;
using DevExpress.XtraPrinting.Shape.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
	public class WrappedRotatedShape
	{
		private readonly ShapeId displayName;
		private readonly RotatedShape rotatedShape;
		private readonly Image icon;
		public WrappedRotatedShape(ShapeBase shapeBase) {
			rotatedShape = new RotatedShape(shapeBase);
		}
		public WrappedRotatedShape(ShapeId shapeId) {
			displayName = shapeId;
			icon = GetIcon(shapeId);
			rotatedShape = ShapeFactory.Create(shapeId);
		}
		public ShapeId DisplayName {
			get {
				return displayName;
			}
		}
		public RotatedShape RotatedShape {
			get {
				return rotatedShape;
			}
		}
		public Image Icon {
			get {
				return icon;
			}
		}
		public override string ToString() {
			return rotatedShape.Shape.ShapeName;
		}
		/// <summary>
		/// Takes the sample image at the same position as shapeId in ShapeNamesIds, so both lists
		/// rely on sharing one order.
		/// </summary>
		static Image GetIcon(ShapeId shapeId) {
			int index = ShapeFactory.ShapeNamesIds.ToList().IndexOf(shapeId);
			System.Drawing.Image icon = ShapeFactory.SampleImages.Images[index];
			System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
			using(MemoryStream memoryStream = new MemoryStream()) {
				icon.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
				memoryStream.Position = 0;
				bitmapImage.BeginInit();
				bitmapImage.StreamSource = memoryStream;
				// OnLoad makes EndInit read all pixels at once, so the bitmap stays usable after
				// the using block disposes the stream.
				bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
				bitmapImage.EndInit();
			}
			return bitmapImage;
		}
	}
}
