using System;
using System.Linq;
using System.Windows;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// A straight piece of a link between two intersections, the path the characters walk. It
    /// registers itself with its link and both intersections, and takes itself out on Dispose.
    /// </summary>
    internal class GameGraphLinkSegment
    {
        private static int nextId;

        private readonly Random random;

        public int Id { get; }

        public GameGraphLink Link { get; private set; }

        public GameGraphIntersection Start { get; private set; }

        public GameGraphIntersection End { get; private set; }

        public Point Center => Start.Position + (End.Position - Start.Position) * 0.5;

        public GameGraphLinkSegment(GameGraphLink link, GameGraphIntersection start, GameGraphIntersection end, Random random)
        {
            Id = nextId++;
            this.random = random;

            Link = link;
            Start = start;
            End = end;

            Link?.LinkSegments.Add(this);
            Start.LinkSegments.Add(this);
            End.LinkSegments.Add(this);
        }

        #region IDisposable Support

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    Link?.LinkSegments.Remove(this);
                    Start?.LinkSegments.Remove(this);
                    End?.LinkSegments.Remove(this);

                    Link = null;
                    Start = null;
                    End = null;
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// The intersection reached when moving in the given direction
        /// </summary>
        public GameGraphIntersection GetEndIntersecion(LinkSegmentMovementDirection movementDirection)
        {
            return movementDirection == LinkSegmentMovementDirection.StartToEnd ? End : Start;
        }

        /// <summary>
        /// The direction that leaves the given intersection (StartToEnd unless it is the end)
        /// </summary>
        public LinkSegmentMovementDirection GetLinkSegmentMovementDirectionFrom(GameGraphIntersection intersection)
        {
            return intersection == End ? LinkSegmentMovementDirection.EndToStart : LinkSegmentMovementDirection.StartToEnd;
        }

        /// <summary>
        /// The whole segment as a vector pointing in the given direction
        /// </summary>
        public Vector GetVector(LinkSegmentMovementDirection movementDirection)
        {
            return movementDirection == LinkSegmentMovementDirection.StartToEnd ? End.Position - Start.Position : Start.Position - End.Position;
        }

        /// <summary>
        /// Moves the distance from position towards the end in the given direction; a move that
        /// reaches the end stops there and sets isEndPosition.
        /// </summary>
        public Point GetPoint(Point position, double distance, LinkSegmentMovementDirection movementDirection, out bool isEndPosition)
        {
            Point endPosition = GetEndIntersecion(movementDirection).Position;
            Vector toEnd = endPosition - position;

            isEndPosition = toEnd.Length <= distance;
            return isEndPosition ? endPosition : position + toEnd.Normalized() * distance;
        }

        /// <summary>
        /// Whether the two segments cross (or touch); intersection is the crossing point.
        /// Parallel segments never intersect.
        /// </summary>
        public bool Intersects(GameGraphLinkSegment other, out Point intersection)
        {
            intersection = new Point();

            Vector r = End.Position - Start.Position;
            Vector s = other.End.Position - other.Start.Position;
            double denominator = Vector.CrossProduct(r, s);
            if (denominator.ApproximatelyZero())
            {
                return false;
            }

            Vector startToOtherStart = other.Start.Position - Start.Position;
            double t = Vector.CrossProduct(startToOtherStart, s) / denominator;
            double u = Vector.CrossProduct(startToOtherStart, r) / denominator;
            const double tolerance = 0.000001;
            if (t < -tolerance || t > 1.0 + tolerance || u < -tolerance || u > 1.0 + tolerance)
            {
                return false;
            }

            intersection = Start.Position + r * t;
            return true;
        }

        /// <summary>
        /// A random other segment at the intersection reached in the given direction, or this one
        /// back at a dead end, so a walker never stops.
        /// </summary>
        public GameGraphLinkSegment GetRandomAdjoiningLinkSegment(LinkSegmentMovementDirection movementDirection, out LinkSegmentMovementDirection adjoiningLinkSegmentMovementDirection)
        {
            GameGraphIntersection intersection = GetEndIntersecion(movementDirection);
            GameGraphLinkSegment[] others = intersection.LinkSegments.Where(ls => ls != this).ToArray();
            GameGraphLinkSegment adjoiningLinkSegment = others.Length == 0 ? this : others[random.Next(others.Length)];

            adjoiningLinkSegmentMovementDirection = adjoiningLinkSegment.GetLinkSegmentMovementDirectionFrom(intersection);
            return adjoiningLinkSegment;
        }
    }
}
