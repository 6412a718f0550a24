using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// The bullets of a level: score bullets along every link segment and a few power bullets on
    /// intersections. PacMan eats what lies inside his bounds; a power bullet makes him
    /// invulnerable. The level is cleared when no score bullet remains.
    /// </summary>
    internal class PickUpCollection : GameObject
    {
        private static readonly SolidColorBrush BulletBrush = new SolidColorBrush(Colors.PeachPuff);

        private const double BulletSpacing = 20.0;
        private const double ScoreBulletRadius = 2.0;
        private const double PowerBulletRadius = 5.0;
        private const int ScoreBulletPoints = 10;
        private const int PowerBulletPoints = 50;
        private const int NumberPowerBullets = 4;
        private const double InvulnerabilityDuration = 10.0;   // In s.

        private readonly List<Point> scoreBullets = new List<Point>();
        private readonly List<Point> powerBullets = new List<Point>();

        private GameController GameController { get; set; }

        public int NumberScoreBulletsRemaining => scoreBullets.Count;

        public PickUpCollection(DrawingVisual parentVisual) : base(parentVisual)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed && disposing)
            {
                GameController = null;
                scoreBullets.Clear();
                powerBullets.Clear();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the bullets on the controller's game graph
        /// </summary>
        public void Init(GameController gameController)
        {
            GameController = gameController;
            GameGraph gameGraph = gameController.GameGraph;

            // Power bullets on random intersections, score bullets on the others
            List<GameGraphIntersection> intersections = gameGraph.Intersections.OrderBy(i => Random.Next()).ToList();
            powerBullets.AddRange(intersections.Take(NumberPowerBullets).Select(i => i.Position));
            scoreBullets.AddRange(intersections.Skip(NumberPowerBullets).Select(i => i.Position));

            // Score bullets along each segment, between its intersections
            foreach (GameGraphLinkSegment ls in gameGraph.LinkSegments)
            {
                Vector vector = ls.GetVector(LinkSegmentMovementDirection.StartToEnd);
                int numberBullets = (int)(vector.Length / BulletSpacing);
                for (int i = 1; i < numberBullets; i++)
                {
                    scoreBullets.Add(ls.Start.Position + vector * ((double)i / numberBullets));
                }
            }

            RedrawNeeded = true;
        }

        /// <summary>
        /// Eats the bullets that lie inside PacMan's bounds and scores them
        /// </summary>
        public void CheckCollisions()
        {
            CharacterPacMan pacMan = GameController?.PacMan;
            if (pacMan == null)
            {
                return;
            }

            Rect pacManBounds = pacMan.TransformedBounds;

            int eatenScoreBullets = scoreBullets.RemoveAll(b => pacManBounds.Contains(b));
            int eatenPowerBullets = powerBullets.RemoveAll(b => pacManBounds.Contains(b));

            if (eatenScoreBullets == 0 && eatenPowerBullets == 0)
            {
                return;
            }

            GameController.Score += eatenScoreBullets * ScoreBulletPoints + eatenPowerBullets * PowerBulletPoints;
            if (eatenPowerBullets > 0)
            {
                pacMan.SetInvulnerable(InvulnerabilityDuration);
            }

            RedrawNeeded = true;
        }

        protected override void Redraw(bool drawDebugVisuals)
        {
            using (DrawingContext dc = Visual.RenderOpen())
            {
                foreach (Point b in scoreBullets)
                {
                    dc.DrawEllipse(BulletBrush, null, b, ScoreBulletRadius, ScoreBulletRadius);
                }

                foreach (Point b in powerBullets)
                {
                    dc.DrawEllipse(BulletBrush, null, b, PowerBulletRadius, PowerBulletRadius);
                }
            }
        }
    }
}
