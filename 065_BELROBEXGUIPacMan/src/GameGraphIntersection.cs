using System;
using System.Collections.Generic;
using System.Windows;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// Represents a point of intersection between link segments
    /// </summary>
    internal class GameGraphIntersection
    {
        /// <summary>
        /// Position on screen
        /// </summary>
        public Point Position { get; }

        /// <summary>
        /// Collection of link segments branching of (touching) this intersection
        /// </summary>
        public List<GameGraphLinkSegment> LinkSegments { get; } = new List<GameGraphLinkSegment>();


        public GameGraphIntersection(Point position)
        {
            Position = position;
        }

        #region IDisposable Support

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    LinkSegments.Clear();
                }

                // disposed state is set to true.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // do not change the code in this method
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Returns the link segment that is closest in direction to the given movement direction
        /// The reason for doing it this advanced style is because some directions match multiple link segments in order for ghosts to be able to do mirror/u-turns per se
        /// One example is calling it with UP will return either left->up or right->up
        /// </summary>
        /// <param name="movementDirection">Direction to return link segment closest to</param>
        /// <param name="maxAngle">Maximum angle to compare both link segment movement directions with (to filter didn't match up at all)</param>
        /// <returns>Link segment direction that is closest</returns>
        public GameGraphLinkSegment GetLinkSegmentClosestTo(MovementDirection movementDirection, double maxAngle)
        {
            return GetLinkSegmentClosestTo(movementDirection.GetNormalizedVector(), maxAngle);
        }

        /// <summary>
        /// Returns the link segment that is closest in direction to the given movement direction
        /// The reason for doing it this advanced style is because some directions match multiple link segments in order for ghosts to be able to do mirror/u-turns per se
        /// One example is calling it with UP will return either left->up or right->up
        /// </summary>
        /// <param name="direction">Direction to return link segment closest to</param>
        /// <param name="maxAngle">Maximum angle to compare both link segment movement directions with (to filter didn't match up at all)</param>
        /// <returns>Link segment direction that is closest</returns>
        public GameGraphLinkSegment GetLinkSegmentClosestTo(Vector direction, double maxAngle)
        {
            // Returns null when no segment lies within maxAngle of the direction.
            double smallestAngleFound = double.MaxValue;
            GameGraphLinkSegment closestLinkSegment = null;

            // The direction is measured leaving this intersection, so the same segment points
            // opposite ways from its two ends.
            foreach (GameGraphLinkSegment l in LinkSegments)
            {
                // Compare the link segment's movement direction on this intersection to the given direction
                LinkSegmentMovementDirection linkSegmentDirection = l.GetLinkSegmentMovementDirectionFrom(this);
                // Vector.AngleBetween gives a signed angle in degrees, so Abs makes a left and a
                // right deviation count as equal. maxAngle is therefore in degrees.
                double angle = Math.Abs(Vector.AngleBetween(l.GetVector(linkSegmentDirection).Normalized(), direction.Normalized()));
                if (angle <= maxAngle && angle < smallestAngleFound)
                {
                    smallestAngleFound = angle;
                    closestLinkSegment = l;
                }
            }

            return closestLinkSegment;
        }
    }
}
