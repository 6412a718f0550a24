/*
 * A ghost that cycles through Spawning, Moving and Dead on fixed timers and, at each segment end,
 * asks its current segment for a random adjoining one to continue on. SetVulnerable starts a
 * countdown during which the ghost moves slower and is drawn blue, blinking toward white near the
 * end. Update advances the state machine, moves the ghost, counts down vulnerability and then
 * recomputes Color. Redraw fills the body in that color, or draws nothing while dead, and
 * optionally outlines its bounds on the debug visual.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Debug = System.Diagnostics.Debug;

namespace BELROBEX.GUI.PacMan
{
    internal class CharacterGhost : Character
    {
        /// <summary>
        /// Speeds are distance per second; UpdatePosition multiplies them by the frame interval.
        /// </summary>
        private const double NormalMoveSpeed = 50.0;
        private const double VulnerableMoveSpeed = 30;

        private const double GhostSize = 0.06;

        /// <summary>
        /// Durations in seconds, compared against TimeSinceLastStateChange or TimeVulnerable.
        /// </summary>
        private const double SpawnDuration = 3.0;
        private const double VulnerabilityEndingDuration = 3.0;
        /// <summary>
        /// One full blink cycle, to white and back, lasts this long.
        /// </summary>
        private const double BlinkDuration = 0.75;
        private const double DeadDuration = 5.0;

        private static readonly SolidColorBrush DebugBrush = new SolidColorBrush(Colors.DarkRed);

        /// <summary>
        /// Indexed by GhostNumber modulo the array length, so ghost 9 reuses the color of ghost 1.
        /// </summary>
        private static readonly Color[] GhostBackgroundColors =
        {
            Colors.Red,
            Colors.Cyan,
            Colors.Pink,
            Colors.Yellow,
            Colors.Green,
            Colors.BlueViolet,
            Colors.OrangeRed,
            Colors.LawnGreen
        };

        private static readonly Color VulnerableBackgroundColor = Colors.Blue;
        private static readonly Color SecondBackgroundColor = Colors.White;


        public int GhostNumber { get; private set; }

        public bool IsVulnerable { get; private set; }

        /// <summary>
        /// Only meaningful while IsVulnerable is true; SetVulnerable resets TimeVulnerable and
        /// Update advances it.
        /// </summary>
        private double VulnerabilityDuration { get; set; }
        private double TimeVulnerable { get; set; }

        public Color Color { get; private set; }


        public CharacterGhost(DrawingVisual parentVisual, int ghostNumber)
            : base(parentVisual)
        {
            GhostNumber = ghostNumber;
        }

        public override void Init(GameGraph gameGraph)
        {
            // After base initialisation a (-10, -10) translation is appended, but only if the
            // visual's transform is a TransformGroup; with any other transform nothing is added.
            base.Init(gameGraph);

            (this.Visual.Transform as TransformGroup)?.Children.Add(new TranslateTransform(-10, -10));

            this.Scale = new Vector(GhostSize, GhostSize);
        }

        protected override void SetStartPosition()
        {
            // Starts at the middle of a randomly chosen segment, heading either way with even
            // odds.
            this.CurrentLinkSegment = this.GameGraph.LinkSegments[Random.Next(this.GameGraph.LinkSegments.Count)];
            this.CurrentLinkSegmentMovementDirection = (Random.NextDouble() <= 0.5 ? LinkSegmentMovementDirection.StartToEnd : LinkSegmentMovementDirection.EndToStart);
            this.Position = this.CurrentLinkSegment.Center;
        }

        public void SetVulnerable(double vulnerabilityDuration)
        {
            // Requests while spawning or dead are ignored, so only a moving ghost becomes
            // vulnerable. A repeated call restarts the countdown with the new duration, and a
            // negative duration is clamped to zero.
            if (this.CharacterState == CharacterState.Spawning || this.CharacterState == CharacterState.Dead)
            {
                return;
            }

            VulnerabilityDuration = Math.Max(vulnerabilityDuration, 0.0);
            IsVulnerable = true;
            TimeVulnerable = 0.0;
        }

        public override void Spawn()
        {
            // Clearing vulnerability before the base sets the state means a respawned ghost is
            // never vulnerable.
            this.IsVulnerable = false;

            base.Spawn();
        }

        public override void Kill()
        {
            this.IsVulnerable = false;

            base.Kill();
        }

        public override void Update(double frameIntervalInSeconds, bool allowedToMove = true)
        {
            base.Update(frameIntervalInSeconds, allowedToMove);

            switch (this.CharacterState)
            {
                case CharacterState.Spawning:
                    {
                        if (this.TimeSinceLastStateChange >= SpawnDuration)
                        {
                            this.CharacterState = CharacterState.Moving;
                        }
                    }
                    break;

                case CharacterState.Moving:
                    {
                        // When movement is held back the ghost stays put, but its vulnerability
                        // countdown below keeps running.
                        if (allowedToMove)
                        {
                            this.UpdatePosition(frameIntervalInSeconds);
                        }

                        if (this.IsVulnerable)
                        {
                            this.TimeVulnerable += frameIntervalInSeconds;

                            if (this.TimeVulnerable >= VulnerabilityDuration)
                            {
                                this.IsVulnerable = false;
                            }
                        }
                    }
                    break;

                case CharacterState.Dead:
                    {
                        if (this.TimeSinceLastStateChange >= DeadDuration)
                        {
                            this.Spawn();
                        }
                    }
                    // Returning instead of breaking skips UpdateColor while dead, since Redraw
                    // draws no body in that state; after the respawn after 5 s the color is
                    // recomputed from the next frame on.
                    return;
            }

            this.UpdateColor();
        }

        private void UpdatePosition(double frameIntervalInSeconds)
        {
            // A ghost without a segment is respawned, which picks a new one.
            if (this.CurrentLinkSegment == null)
            {
                this.Spawn();
                return;
            }

            // Example: at normal speed and a 0.02 s frame the ghost moves 50 × 0.02 = 1.0; while
            // vulnerable only 0.6.
            double distanceToMove = (this.IsVulnerable ? VulnerableMoveSpeed : NormalMoveSpeed) * frameIntervalInSeconds;
            this.Move(distanceToMove);
        }

        protected override GameGraphLinkSegment ChooseNextLinkSegment(out LinkSegmentMovementDirection adjoiningLinkSegmentMovementDirection)
        {
            // The choice is delegated to the segment, given the current travel direction; a null
            // result leaves the ghost at the segment end, since the ghost does nothing on
            // MovementEndedAtIntersection.
            return this.CurrentLinkSegment.GetRandomAdjoiningLinkSegment(this.CurrentLinkSegmentMovementDirection,
                                                                         out adjoiningLinkSegmentMovementDirection);
        }

        private void UpdateColor()
        {
            // secondColorFactor blends toward white: 0 gives the pure base color, 1 pure white.
            Color normalColor = GhostBackgroundColors[GhostNumber % GhostBackgroundColors.Length];
            Color secondColor = SecondBackgroundColor;

            double secondColorFactor = 0.0;

            if (this.CharacterState == CharacterState.Spawning)
            {
                // (1 − cos(2πt / 0.75)) / 2 rises from 0 to 1 and back every 0.75 s: at t = 0 the
                // factor is 0 and at t = 0.375 it is 1, so a spawning ghost pulses white.
                secondColorFactor = (1.0 - Math.Cos(TimeSinceLastStateChange / BlinkDuration * Math.PI * 2.0)) * 0.5;
            }
            else if (this.CharacterState == CharacterState.Moving && !IsVulnerable)
            {
                secondColorFactor = 0.0;
            }
            else if (this.CharacterState == CharacterState.Moving && IsVulnerable)
            {
                // The body stays blue until half a blink before the countdown ends. Example: with
                // a 10 s duration it is blue until 9.625 s, then shows its own color.
                normalColor = (TimeVulnerable < VulnerabilityDuration - BlinkDuration / 2.0) ? VulnerableBackgroundColor : GhostBackgroundColors[GhostNumber % GhostBackgroundColors.Length];

                // Blinking starts 3 s before the end, at 7 s for a 10 s duration; durations under
                // 3 s blink from the start.
                if (TimeVulnerable < VulnerabilityDuration - VulnerabilityEndingDuration)
                {
                    secondColorFactor = 0.0;
                }
                else
                {
                    // Shifting time to the start of the blink phase makes the factor begin at 0,
                    // so the blink fades in instead of jumping to white.
                    double normalizedTimeVulnerable = TimeVulnerable - (VulnerabilityDuration - VulnerabilityEndingDuration);
                    secondColorFactor = (1.0 - Math.Cos(normalizedTimeVulnerable / BlinkDuration * Math.PI * 2.0)) * 0.5;
                }
            }

            // Per-channel linear blend; with the factor between 0 and 1 each result stays within 0
            // to 255, and the byte cast truncates the fraction.
            this.Color = Color.FromRgb((byte)(normalColor.R * (1.0 - secondColorFactor) + secondColor.R * secondColorFactor),
                                       (byte)(normalColor.G * (1.0 - secondColorFactor) + secondColor.G * secondColorFactor),
                                       (byte)(normalColor.B * (1.0 - secondColorFactor) + secondColor.B * secondColorFactor));
        }

        protected override void Redraw(bool drawDebugVisuals)
        {
            // RenderOpen replaces the visual's previous drawing, so a dead ghost's visual is left
            // empty and disappears.
            using (DrawingContext drawingContext = this.Visual.RenderOpen())
            {
                if (CharacterState != CharacterState.Dead)
                {
                    // The outline is parsed on every redraw and filled with the current Color;
                    // eyes and mouth are drawn in fixed colors on top.
                    Geometry geometry = Geometry.Parse("M 240, 250\r\n                        C 200, 375 200, 250 175, 200\r\n                        C 100, 400 100, 250 100, 200\r\n                        C 0, 350 0, 250 30, 130\r\n                        C 75, 0 100, 0 150, 0\r\n                        C 200, 0 250, 0 250, 150 Z");
                    drawingContext.DrawGeometry(new SolidColorBrush(Color), null, geometry);
                    drawingContext.DrawEllipse(Brushes.Black, new Pen(Brushes.White, 12), new Point(95, 95), 20, 20);
                    drawingContext.DrawEllipse(Brushes.Black, new Pen(Brushes.White, 12), new Point(170, 105), 20, 20);

                    var pen = new Pen(Brushes.Black, 15)
                        {StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round};
                    drawingContext.DrawLine(pen, new Point(75, 160), new Point(175, 150));
                }
            }

            // The debug visual is reopened every time, so its bounds rectangle is cleared as soon
            // as debug drawing is turned off.
            using (DrawingContext drawingContext = this.DebugVisual.RenderOpen())
            {
                if (drawDebugVisuals)
                {
                    drawingContext.DrawRectangle(DebugBrush, null, Bounds);
                }
            }
        }
    }
}
