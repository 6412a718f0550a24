using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// A node of the level: a rectangle on screen; the links that start or end at it register
    /// themselves in Links.
    /// </summary>
    internal class GameGraphNode
    {
        public Point TopLeftPosition { get; }

        public Size Size { get; }

        public Point CenterPosition => new Point(TopLeftPosition.X + Size.Width * 0.5, TopLeftPosition.Y + Size.Height * 0.5);

        /// <summary>
        /// Links starting or ending at this node, owned by it
        /// </summary>
        public List<GameGraphLink> Links { get; } = new List<GameGraphLink>();

        public GameGraphNode(Point topLeftPosition, Size size)
        {
            TopLeftPosition = topLeftPosition;
            Size = size;
        }

        #region IDisposable Support

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // A disposed link takes itself out of Links, so a copy is walked
                    foreach (GameGraphLink l in Links.ToList())
                    {
                        l.Dispose();
                    }
                    Links.Clear();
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
