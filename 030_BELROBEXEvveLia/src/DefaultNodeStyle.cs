/*
 * Wraps an image node style as an IDefaultNodeStyle, taking NodeSize once from the image's width
 * and height at construction.
 */
namespace BELROBEX.EvveLia
{
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.yFiles.UI.Drawing;

    public class DefaultNodeStyle : IDefaultNodeStyle
    {
        public SizeD NodeSize { get; }

        public INodeStyle ItsStyle { get; set; }

        public DefaultNodeStyle(ImageNodeStyle imageStyle)
        {
            this.ItsStyle = imageStyle;
            this.NodeSize = new SizeD(imageStyle.Image.Width, imageStyle.Image.Height);
        }
    }
}
