/*
 * Label style that renders a label as a 20 by 20 WPF Button showing the checked icon, bound to a
 * command supplied at construction. The constructor wraps the icon in an ImageBrush once. Each
 * CreateVisual builds a new container, renders the button into it and positions it by the label's
 * layout. When the label's owner carries a GroupPortsTag, that tag becomes the command parameter,
 * so the command receives it when the button is pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Structs;
using yWorks.yFiles.Graph;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Provides style that shows icons that correspond to buttons/shortcuts to be applied on elements in the GL
    /// </summary>
    public class MyExpandIconButtonStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        private readonly ICommand iconCommandButton;
        private readonly ImageBrush expandBrush;

        public MyExpandIconButtonStyle(ICommand commandButton)
        {
            iconCommandButton = commandButton;
            expandBrush = new ImageBrush(MyIcons.CheckedIcon());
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
            Button myButton = new Button();

            myButton.Width = 20;
            myButton.Height = 20;
            Image image = new Image();
            // Without an image source the Image stays empty, and the button is then left without
            // content further down.
            if (expandBrush.ImageSource != null)
            {
                image.Source = expandBrush.ImageSource;
            }

            myButton.Command = iconCommandButton;
            // Owner tags of any other type leave CommandParameter unset.
            GroupPortsTag tag = label.Owner.Tag as GroupPortsTag;
            if (tag != null)
            {
                myButton.CommandParameter = tag;              
            }

            if (image.Source != null)
            {
                myButton.Content = image;
            }
            container.Add(myButton);

          
        }

        /// <summary>
        /// Fixed at 20 by 20 to match the button's size, independent of zoom.
        /// </summary>
        protected override SizeD GetPreferredSize(ILabel label)
        {
            return new SizeD(20, 20);
        }
    }
}
