using System;
using System.Windows;
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// Base of everything the game draws: its own visual and a debug visual, both children of the
    /// parent visual and placed by Scale, Rotation and Position (in that order). Draw redraws them
    /// only when RedrawNeeded is set or the debug choice changed.
    /// </summary>
    internal abstract class GameObject : IDisposable
    {
        private readonly DrawingVisual parentVisual;
        private readonly ScaleTransform scaleTransform = new ScaleTransform();
        private readonly RotateTransform rotateTransform = new RotateTransform();
        private readonly TranslateTransform translateTransform = new TranslateTransform();
        private bool? lastDrawDebugVisuals;

        /// <summary>
        /// Shared by all game objects (start positions, the ghosts' choices at intersections).
        /// </summary>
        protected static Random Random { get; } = new Random();

        protected DrawingVisual Visual { get; } = new DrawingVisual();

        protected DrawingVisual DebugVisual { get; } = new DrawingVisual();

        public Point Position { get; set; }

        public Vector Scale { get; set; } = new Vector(1.0, 1.0);

        /// <summary>
        /// In degrees, clockwise on screen.
        /// </summary>
        public double Rotation { get; set; }

        public bool RedrawNeeded { get; set; } = true;

        /// <summary>
        /// Bounds of the drawing in its own coordinates (for the graph, the level's bounds).
        /// </summary>
        public Rect Bounds => Visual.ContentBounds;

        /// <summary>
        /// Bounds of the drawing as placed in the parent visual.
        /// </summary>
        public Rect TransformedBounds => Visual.Transform.TransformBounds(Visual.ContentBounds);

        protected GameObject(DrawingVisual parentVisual)
        {
            this.parentVisual = parentVisual;

            TransformGroup transform = new TransformGroup();
            transform.Children.Add(scaleTransform);
            transform.Children.Add(rotateTransform);
            transform.Children.Add(translateTransform);
            Visual.Transform = transform;
            DebugVisual.Transform = transform;

            parentVisual.Children.Add(Visual);
            parentVisual.Children.Add(DebugVisual);
        }

        public void Draw(double frameIntervalInSeconds, bool drawDebugVisuals)
        {
            scaleTransform.ScaleX = Scale.X;
            scaleTransform.ScaleY = Scale.Y;
            rotateTransform.Angle = Rotation;
            translateTransform.X = Position.X;
            translateTransform.Y = Position.Y;

            if (RedrawNeeded || lastDrawDebugVisuals != drawDebugVisuals)
            {
                Redraw(drawDebugVisuals);
                RedrawNeeded = false;
                lastDrawDebugVisuals = drawDebugVisuals;
            }
        }

        protected abstract void Redraw(bool drawDebugVisuals);

        #region IDisposable Support

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Takes the drawings off the screen
                    parentVisual.Children.Remove(Visual);
                    parentVisual.Children.Remove(DebugVisual);
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
