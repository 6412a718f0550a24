/*
 * Label style that renders a label as a clickable WPF Button showing a given bitmap, wired to a
 * command and positioned by the label's layout. It extends the icon label style and passes the
 * image and label model parameter to it, but draws a button in place of the plain icon. When the
 * owner carries a ModelItemTag, that tag is the command parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using yWorks.Canvas;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Provides style that shows icons that correspond to buggtons/shortcuts to be applied on elements in the GL
    /// </summary>
    public class MyIconButtonStyle : MyIconLabelStyle
    {
        private readonly ICommand iconCommandButton;
        private readonly ImageBrush brush;

        public MyIconButtonStyle(ICommand commandButton, BitmapImage image, ILabelModelParameter modelParameter)
            : base(image, modelParameter)
        {
            iconCommandButton = commandButton;
            brush = new ImageBrush(image);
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
            Button button = new Button();

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

            if (brush.ImageSource != null)
            {
                image.Source = brush.ImageSource;
            }

            button.Command = iconCommandButton;
            ModelItemTag tag = label.Owner.Tag as ModelItemTag;
            if (tag != null)
            {
                button.CommandParameter = tag;
            }

            // Without an image the button keeps its default size and gets no content.
            if (image.Source != null)
            {
                // Below zoom 1 the size is divided by the zoom, so the button keeps its on-screen
                // size. For example, an image 16 wide at zoom 0.5 gives a width of 32 world units.
                // At zoom 1 or above it stays 16.
                button.Width = image.Source.Width / (context.Zoom < 1 ? context.Zoom : 1);
                button.Height = image.Source.Height / (context.Zoom < 1 ? context.Zoom : 1);
                button.Content = image;
            }
            container.Add(button);
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            // Falls back to 16 by 16 without an image. This size ignores zoom, unlike the button
            // drawn in Render.
            double width = brush.ImageSource != null ? brush.ImageSource.Width : 16;
            double height = brush.ImageSource != null ? brush.ImageSource.Height : 16;
            return new SizeD(width, height);
        }
    }
}
