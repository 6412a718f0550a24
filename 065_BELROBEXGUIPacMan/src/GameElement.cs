using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// The game's surface in GameWindow: holds the game controller's visuals, runs a frame on
    /// every WPF render (update, then draw) and hands key presses to the controller.
    /// </summary>
    public class GameElement : FrameworkElement, IDisposable
    {
        private readonly VisualCollection visuals;
        private readonly GameController gameController = new GameController();
        private TimeSpan? lastRenderingTime;

        /// <summary>
        /// Draws the segments, intersections and bounds the game works with.
        /// </summary>
        public bool DrawDebugVisuals { get; set; }

        public GameElement()
        {
            visuals = new VisualCollection(this);
            Focusable = true;

            gameController.Init(visuals);

            Loaded += OnLoaded;
        }

        protected override int VisualChildrenCount => visuals.Count;

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            CompositionTarget.Rendering += OnRendering;
            Keyboard.Focus(this);
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Rendering may be raised more than once a frame; the frame time tells them apart
            TimeSpan renderingTime = ((RenderingEventArgs)e).RenderingTime;
            if (lastRenderingTime == renderingTime)
            {
                return;
            }

            double frameIntervalInSeconds = lastRenderingTime == null ? 0.0 : (renderingTime - lastRenderingTime.Value).TotalSeconds;
            lastRenderingTime = renderingTime;

            gameController.Update(frameIntervalInSeconds);
            gameController.Draw(frameIntervalInSeconds, DrawDebugVisuals);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            gameController.OnKeyDown(this, e);
        }

        public void Dispose()
        {
            CompositionTarget.Rendering -= OnRendering;
            Loaded -= OnLoaded;
            gameController.Dispose();
        }
    }
}
