using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// Graph containing nodes and links, with intersections created whenever 2+ lines on screen intersect
    /// This class parses a given layout containing the nodes and links and proceeds to create the intersections
    /// </summary>
    internal class GameGraph : GameObject
    {
        private static readonly SolidColorBrush TextBrush = new SolidColorBrush(Colors.White);
        private static readonly Typeface Typeface = new Typeface("Verdana");

        private static readonly SolidColorBrush BorderBrush = new SolidColorBrush(Colors.Blue);
        private static readonly SolidColorBrush BackGroundBrush = new SolidColorBrush(Colors.Black);

        private static readonly SolidColorBrush DebugIntersectionBrush = new SolidColorBrush(Colors.Red);
        private static readonly SolidColorBrush DebugLinkSegmentBrush = new SolidColorBrush(Colors.White);
        private static readonly SolidColorBrush DebugLevelBoundsBrush = new SolidColorBrush(Colors.Yellow);

        private const double LinkSegmentThickness = 18;
        private const double BorderThickness = 2;

        /// <summary>
        /// Anything less than this will be considered to intersect each other
        /// </summary>
        private const double MinimumIntersectionDistance = 5;

        /// <summary>
        /// Collection of nodes
        /// </summary>
        public List<GameGraphNode> Nodes { get; } = new List<GameGraphNode>();

        /// <summary>
        /// Collection of links
        /// </summary>
        public List<GameGraphLink> Links { get; } = new List<GameGraphLink>();

        /// <summary>
        /// Collection of intersections
        /// </summary>
        public List<GameGraphIntersection> Intersections { get; } = new List<GameGraphIntersection>();

        /// <summary>
        /// Collection of link segments which may have intersections at their start and end points
        /// </summary>
        public List<GameGraphLinkSegment> LinkSegments { get; } = new List<GameGraphLinkSegment>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentVisual">Visual to draw upon</param>
        public GameGraph(DrawingVisual parentVisual) : base(parentVisual)
        {
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed && disposing)
            {
                // Dispose of nodes first as they own links which own link segments which reference intersections
                foreach (GameGraphNode n in Nodes)
                {
                    n.Dispose();
                }
                Nodes.Clear();

                // Dispose of links next as they own the link segments
                foreach (GameGraphLink l in Links)
                {
                    l.Dispose();
                }
                Links.Clear();

                // Then dispose of intersections due to no references to link segments
                foreach (GameGraphIntersection i in Intersections)
                {
                    i.Dispose();
                }
                Intersections.Clear();

                // Lastly, dispose of link segments
                foreach (GameGraphLinkSegment ls in LinkSegments)
                {
                    ls.Dispose();
                }
                LinkSegments.Clear();
            }

            // Call base dispose
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Initializes the game graph by fully creating the initial link segments and then splitting up overlapping link segments on their intersections
        /// </summary>
        public void Init()
        {
            // Create link segments between link points and node centers
            CreateInitialLinkSegments();

            // Fix intersections on these initial link segments
            SplitInitialLinkSegmentsOnIntersections();
        }

        /// <summary>
        /// Creates the initial link segments as straight lines between pairs of nodes and link points
        /// </summary>
        private void CreateInitialLinkSegments()
        {
            foreach (GameGraphLink l in Links)
            {
                // No link points, straight line to target node
                if (l.IntermediatePoints.Count == 0)
                {
                    CreateLinkSegment(l, l.SourceNode.CenterPosition, l.TargetNode.CenterPosition);
                    continue;
                }

                // First line from source node to first link point 
                CreateLinkSegment(l, l.SourceNode.CenterPosition, l.IntermediatePoints[0]);

                // Create segments between link points
                for (int i = 1; i < l.IntermediatePoints.Count; i++)
                {
                    CreateLinkSegment(l, l.IntermediatePoints[i - 1], l.IntermediatePoints[i]);
                }

                // Lastly, line between last link point and target node
                CreateLinkSegment(l, l.IntermediatePoints[l.IntermediatePoints.Count - 1], l.TargetNode.CenterPosition);
            }
        }

        /// <summary>
        /// Splits the initial link segments on points of intersections with other link segments
        /// </summary>
        private void SplitInitialLinkSegmentsOnIntersections()
        {
            // Store points of intersection per link segment
            Dictionary<GameGraphLinkSegment, List<Point>> intersections = LinkSegments.ToDictionary(ls => ls, ls => new List<Point>());

            // Find intersecting link segments
            for (int i = 0; i < LinkSegments.Count; ++i)
            {
                GameGraphLinkSegment ls1 = LinkSegments[i];
                // Each unordered pair is tested once, because j starts at i + 1.
                for (int j = i + 1; j < LinkSegments.Count; ++j)
                {
                    GameGraphLinkSegment ls2 = LinkSegments[j];

                    Point intersection;
                    if (!ls1.Intersects(ls2, out intersection)) continue;

                    // Intersections identical to the start or end point of a link segment are skipped,
                    // we would end up duplicating link segments if we add them to the dictionary
                    if (!intersection.Approximately(ls1.Start.Position) && !intersection.Approximately(ls1.End.Position))
                    {
                        // Track intersection on link segment 1
                        intersections[ls1].Add(intersection);
                    }

                    if (!intersection.Approximately(ls2.Start.Position) && !intersection.Approximately(ls2.End.Position))
                    {
                        // Track intersection on link segment 2
                        intersections[ls2].Add(intersection);
                    }
                }
            }

            // Split up link segments using intersections as cut points
            foreach (KeyValuePair<GameGraphLinkSegment, List<Point>> i in intersections)
            {
                if (i.Value.Count == 0) continue;

                List<Point> points = i.Value;

                // Extend points with the start and end points of a link segment before sorting them
                points.Add(i.Key.Start.Position);
                points.Add(i.Key.End.Position);

                // Points are sorted by X, then by Y when X is equal, so points along a vertical
                // segment are ordered too.
                points.Sort((p1, p2) =>
                {
                    // Math.Max keeps at least 2 ghosts, and larger levels get one ghost per 10
                    // segments, for example 45 segments give 4.
                    if (p1.X.Approximately(p2.X)) return p1.Y.Approximately(p2.Y) ? 0 : (p1.Y < p2.Y ? -1 : 1);
                    return p1.X < p2.X ? -1 : 1;
                });

                // Create link segments with points forming the cuts, using the link reference of the original link segment
                GameGraphLink link = i.Key.Link;
                for (int pointIndex = 1; pointIndex < points.Count; ++pointIndex)
                {
                    CreateLinkSegment(link, points[pointIndex - 1], points[pointIndex]);
                }

                // Remove and dispose of link segment which got cut up into multiple link segments
                LinkSegments.Remove(i.Key);
                i.Key.Dispose();
            }
        }

        /// <summary>
        /// Creates and adds a link segment to the graph
        /// </summary>
        /// <param name="link">Shared link that creates the link segment</param>
        /// <param name="start">Starting point of the line</param>
        /// <param name="end">Ending point of the line</param>
        private GameGraphLinkSegment CreateLinkSegment(GameGraphLink link, Point start, Point end)
        {
            // Cannot create line that starts and ends at the same point
            if (start.Approximately(end, MinimumIntersectionDistance))
            {
                return null;
            }

            // Create or reuse intersections
            GameGraphIntersection startIntersection = GetOrCreateIntersection(start);
            GameGraphIntersection endIntersection = GetOrCreateIntersection(end);

            GameGraphLinkSegment ls = new GameGraphLinkSegment(link, startIntersection, endIntersection, Random);
            LinkSegments.Add(ls);
            return ls;
        }

        /// <summary>
        /// Returns an intersection from the graph or creates a new one if it doesn't exist
        /// </summary>
        /// <param name="point">Point to position the intersection at</param>
        /// <returns>Reference to the intersection</returns>
        private GameGraphIntersection GetOrCreateIntersection(Point point)
        {
            // Points within MinimumIntersectionDistance are merged into one existing intersection.
            // This sharing is what connects segments into a walkable network.
            GameGraphIntersection i = Intersections.FirstOrDefault(item => item.Position.Approximately(point, MinimumIntersectionDistance));
            if (i == null)
            {
                i = new GameGraphIntersection(point);
                Intersections.Add(i);
            }
            return i;
        }

        /// <summary>
        /// Returns the intersection that is closest to the given point
        /// </summary>
        public GameGraphIntersection GetClosestIntersection(Point point)
        {
            // Returns null when the graph has no intersections.
            return Intersections.Select(i => new
            {
                i,
                distance = i.Position.Distance(point)
            }).OrderBy(a => a.distance).FirstOrDefault()?.i;
        }

        /// <summary>
        /// Returns the max number of ghosts this level may contain
        /// </summary>
        public int GetAdvisedNumberGhosts()
        {
            return Math.Max(LinkSegments.Count / 10, 2);
        }

        /// <summary>
        /// Draws the nodes and link segments
        /// </summary>
        protected override void Redraw(bool drawDebugVisuals)
        {
            using (DrawingContext dc = Visual.RenderOpen())
            {
                // Draw node borders
                foreach (GameGraphNode node in Nodes)
                {
                    Rect borderRect = new Rect(new Point(node.TopLeftPosition.X - BorderThickness, node.TopLeftPosition.Y - BorderThickness), new Size(node.Size.Width + 2.0 * BorderThickness, node.Size.Height + 2.0 * BorderThickness));
                    // Borders are drawn first and the black fills over them, so only a 2-unit blue
                    // rim remains around nodes and paths.
                    dc.DrawRoundedRectangle(BorderBrush, null, borderRect, 7, 7);
                }

                // Draw link segment borders
                foreach (GameGraphLinkSegment linkSegment in LinkSegments)
                {
                    // Link segment border
                    Pen borderPen = new Pen(BorderBrush, LinkSegmentThickness + 2.0 * BorderThickness)
                    {
                        StartLineCap = PenLineCap.Round,
                        EndLineCap = PenLineCap.Round
                    };
                    dc.DrawLine(borderPen, linkSegment.Start.Position, linkSegment.End.Position);
                }

                // Draw nodes
                foreach (GameGraphNode node in Nodes)
                {
                    Rect nodeRect = new Rect(node.TopLeftPosition, node.Size);
                    dc.DrawRoundedRectangle(BackGroundBrush, null, nodeRect, 5, 5);
                }

                // Draw link segments
                foreach (GameGraphLinkSegment linkSegment in LinkSegments)
                {
                    Pen segmentPen = new Pen(BackGroundBrush, LinkSegmentThickness)
                    {
                        StartLineCap = PenLineCap.Round,
                        EndLineCap = PenLineCap.Round
                    };
                    dc.DrawLine(segmentPen, linkSegment.Start.Position, linkSegment.End.Position);
                }
            }

            // Draw debug visuals
            using (DrawingContext dc = DebugVisual.RenderOpen())
            {
                // RenderOpen runs even when debug drawing is off, which clears any earlier debug
                // drawing.
                if (drawDebugVisuals)
                {
                    // Draw link segments
                    foreach (GameGraphLinkSegment linkSegment in LinkSegments)
                    {
                        // Draw line
                        dc.DrawLine(new Pen(DebugLinkSegmentBrush, 1), linkSegment.Start.Position, linkSegment.End.Position);

                        // Draw text
                        FormattedText fmtText = GetFormattedText($"{linkSegment.Id}", 12);
                        dc.DrawText(fmtText, linkSegment.Center);
                    }

                    // Draw intersections
                    foreach (GameGraphIntersection intersection in Intersections)
                    {
                        dc.DrawEllipse(DebugIntersectionBrush, null, intersection.Position, 5, 5);
                    }

                    // Draw level boundaries
                    dc.DrawRectangle(null, new Pen(DebugLevelBoundsBrush, 2), Bounds);
                }
            }
        }

        private FormattedText GetFormattedText(string text, double size)
        {
            return new FormattedText(text, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface, size, TextBrush);
        }
    }
}
