/*
 * Scales a WPF Grid about its centre with short storyboard animations, one growing it and one
 * shrinking it. Each call installs a new ScaleTransform as the grid's RenderTransform and then
 * animates its ScaleX and ScaleY together over 200 ms. The two methods share no state, so either
 * can be called at any time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.Support.Structs;
using yWorks.yFiles.Styles;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Labeling.Geometry;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Provides style for labels
    /// </summary>
    public static class GenericLabelStyles
    {        
        /// <summary>
        /// Animates the transition of the given Grid such that its scale downs.
        /// </summary>
        public static void StartMouseLeaveAnimation(Grid grid)
        {
            Storyboard story = new Storyboard();
            // The new ScaleTransform replaces the grid's current RenderTransform, so the
            // "RenderTransform.ScaleX/ScaleY" paths below resolve to this transform. The origin
            // (.5, .5) keeps the scaling centred on the grid.
            var scale = new ScaleTransform(1, 1);
            grid.RenderTransformOrigin = new Point(.5, .5);
            grid.RenderTransform = scale;

            // From is fixed at 1.5, so the shrink always starts at 1.5 times normal size, whatever
            // scale the grid showed before, and ends at normal size after 200 ms.
            var animation1 =
                new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(200),
                    From =1.5,
                    To = 1
                };
            Storyboard.SetTargetProperty(animation1, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(animation1, grid);


            // ScaleX and ScaleY get identical animations in one storyboard, so width and height
            // change in step and the aspect ratio is kept.
            story.Children.Add(animation1);

            var animation2 =
                new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(200),
                    From = 1.5,
                    To = 1
                };
            Storyboard.SetTargetProperty(animation2, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(animation2, grid);


            story.Children.Add(animation2);
            // Start animation.
            story.Begin();
        }

        /// <summary>
        /// Animates the transition of the given Grid such that its scale increases.
        /// </summary>
        public static void StartMouseEnterAnimation(Grid grid)
        {
            Storyboard story = new Storyboard();
            var scale = new ScaleTransform(1, 1);
            grid.RenderTransformOrigin = new Point(.5, .5);
            grid.RenderTransform = scale;

            // Grows from normal to double size. Under WPF's default fill behaviour the grid holds
            // scale 2 after the 200 ms, until a later call replaces the transform.
            var animation1 =
                new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(200),
                    From = 1,
                    To = 2
                };
            Storyboard.SetTargetProperty(animation1, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(animation1, grid);


            story.Children.Add(animation1);

            var animation2 =
                new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(200),
                    From = 1,
                    To = 2
                };
            Storyboard.SetTargetProperty(animation2, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(animation2, grid);


            story.Children.Add(animation2);
            // Start animation.
            story.Begin();
        }
    }
}
