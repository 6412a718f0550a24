/*
 * Label style that draws a fixed-size icon as a Rectangle filled with an ImageBrush of the given
 * bitmap. It also exposes the bitmap, a label model parameter and a sort string as read-only
 * properties. When the brush has no image source, the rectangle gets only a red stroke of
 * thickness 1 and no width or height. When zoomed out, the icon is enlarged so that it keeps a
 * constant on-screen size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using yWorks.Canvas;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Provides Label Style to render an icon.
    /// </summary>
    public class MyIconLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        private readonly double iconSize = 20;
        private readonly ImageBrush brush;
        private ILabelStyle innerLabelStyle;


        public string IconSortString { get; private set; }

        public BitmapImage MyIcon { get; private set; }

        public ILabelModelParameter MyIconLabelModelParameter { get; private set; }

        public MyIconLabelStyle(BitmapImage image, ILabelModelParameter modelParameter, string sortString="")
        {
            brush = new ImageBrush(image);
            MyIcon = image;
            IconSortString = sortString;
            MyIconLabelModelParameter = modelParameter;
            innerLabelStyle = new SimpleLabelStyle(new Typeface("Arial"), 10,  Brushes.White);

        }

        //Create the visual object that will be rendered for the given label
        protected override CanvasContainer CreateVisual(ILabel label, yWorks.Canvas.Drawing.IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            Render(label, container, label.Layout, renderContext);
            ArrangeByLayout(container, label.Layout);
            return container;
        }

        private void Render(ILabel label, CanvasContainer container, IOrientedRectangle labelLayout, yWorks.Canvas.Drawing.IRenderContext context)
        {
            Rectangle image = new Rectangle();
            if (brush.ImageSource != null)
            {
                // Dividing by a zoom below 1 keeps the icon at 20 units on screen. For example, at
                // zoom 0.25 it becomes 80 world units, while at zoom 2 it stays 20.
                image.Width = iconSize / (context.Zoom < 1 ? context.Zoom : 1);
                image.Height = iconSize / (context.Zoom < 1 ? context.Zoom : 1);
                image.Fill = brush;
            }
            else
            {
                image.Stroke = System.Windows.Media.Brushes.Red;
                image.StrokeThickness = 1;
            }
            container.Add(image);
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            // The preferred size is the unscaled 20, so layout plans for 20 by 20 at every zoom,
            // even when Render enlarges the rectangle.
            double width = iconSize;
            double height = iconSize;
            return new SizeD(width, height);
        }
    }
}
