/*
 * The player figure: arrow keys queue a movement direction, and PacMan moves only along graph link
 * segments, stopping at intersections where no segment fits. Its state runs from Spawning at the
 * intersection nearest the graph centre, to Waiting until a queued direction selects a segment, to
 * Moving until a segment ends with no fitting continuation, which returns it to Waiting; Kill
 * leads to Dead and then a respawn. SetInvulnerable raises InvulnerabilityActivated and speeds
 * PacMan up for a time. Redraw builds a mouth shape from MouthHalfAngle, animated by UpdateMouth,
 * and a shrinking shape while dead.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Debug = System.Diagnostics.Debug;
using InvariantCulture = System.Globalization.CultureInfo;

namespace BELROBEX.GUI.PacMan
{
    internal class CharacterPacMan : Character
    {
        private static readonly SolidColorBrush DebugBrush = new SolidColorBrush(Colors.Yellow);
        private static readonly SolidColorBrush PacManBackgroundBrush = new SolidColorBrush(Colors.Yellow);

        /// <summary>
        /// Distance per second; UpdatePosition multiplies it by the frame interval, so with 0.02 s
        /// frames PacMan moves 1.0 per frame, or 1.5 while invulnerable.
        /// </summary>
        private const double NormalMoveSpeed = 50.0;
        private const double InvulnerableMoveSpeed = 75.0;

        /// <summary>
        /// The geometries below are built on radius 1, and Init sets Scale to this factor.
        /// </summary>
        private const double PacManSize = 8.0;

        private const double SpawnDuration = 3.0;           // In s.
        private const double DeadDuration = 3.0;            // In s.

        /// <summary>
        /// At 250°/s the half angle crosses the 40° between minimum and maximum in 0.16 s, so one
        /// close-and-open cycle takes about 0.32 s.
        /// </summary>
        private const double MouthOpenCloseSpeed = 250.0;   // In deg/s.
        private const double MouthHalfAngleMinimum = 5.0;   // In deg.
        private const double MouthHalfAngleMaximum = 45.0;  // In deg.


        public event EventHandler<InvulnerabilityActivatedEventArgs> InvulnerabilityActivated;


        public bool IsInvulnerable { get; private set; }

        /// <summary>
        /// TimeInvulnerable counts up from zero toward InvulnerabilityDuration; SetInvulnerable
        /// resets both.
        /// </summary>
        private double InvulnerabilityDuration { get; set; }
        private double TimeInvulnerable { get; set; }


        /// <summary>
        /// Set while PacMan stands at an intersection, from the start position or
        /// MovementEndedAtIntersection, and cleared once a segment is taken from it.
        /// </summary>
        private GameGraphIntersection CurrentIntersection { get; set; }


        /// <summary>
        /// Half of the mouth opening in degrees, starting half-open; MouthOpening tells whether it
        /// is currently growing.
        /// </summary>
        private double MouthHalfAngle { get; set; } = 25.0;
        private bool MouthOpening { get; set; } = true;


        /// <summary>
        /// Direction queued by the last arrow key press; null means no pending request. A turn from
        /// an intersection, a reversal or the end of spawning clears it.
        /// </summary>
        private MovementDirection? NextMovementDirection { get; set; }


        private void OnInvulnerabilityActivated(InvulnerabilityActivatedEventArgs invulnerabilityActivatedEventArgs)
        {
            EventHandler<InvulnerabilityActivatedEventArgs> localInvulnerabilityActivated = this.InvulnerabilityActivated;
            if (localInvulnerabilityActivated != null)
            {
                localInvulnerabilityActivated(this, invulnerabilityActivatedEventArgs);
            }
        }


        public CharacterPacMan(DrawingVisual parentVisual)
            : base(parentVisual)
        { }

        public override void Init(GameGraph gameGraph)
        {
            base.Init(gameGraph);

            this.Scale = new Vector(PacManSize, PacManSize);
        }

        protected override void SetStartPosition()
        {
            // The start is the intersection nearest the centre of the graph's bounds, so for an
            // unchanged graph every respawn happens at the same place.
            this.CurrentIntersection = this.GameGraph.GetClosestIntersection(this.GameGraph.Bounds.GetCenter());
            this.Position = this.CurrentIntersection.Position;
        }

        public void SetInvulnerable(double invulnerabilityDuration)
        {
            // Ignored while spawning or dead; otherwise restarts the countdown, clamps a negative
            // duration to zero and announces the clamped value.
            if (this.CharacterState == CharacterState.Spawning || this.CharacterState == CharacterState.Dead)
            {
                return;
            }

            this.InvulnerabilityDuration = Math.Max(invulnerabilityDuration, 0.0);
            this.IsInvulnerable = true;
            this.TimeInvulnerable = 0.0;

            this.OnInvulnerabilityActivated(new InvulnerabilityActivatedEventArgs(this.InvulnerabilityDuration));
        }

        public override void Spawn()
        {
            // Clearing invulnerability before the base sets the state means a respawned PacMan
            // starts at normal speed.
            this.IsInvulnerable = false;

            base.Spawn();
        }

        public override void Kill()
        {
            this.IsInvulnerable = false;

            base.Kill();
        }

        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            // The pressed key sets the main direction, and a perpendicular arrow key already held
            // turns it into a diagonal: pressing Left while Up is held queues LeftAndUp. Only the
            // latest press is kept, and other keys are ignored.
            if (e.Key == Key.Left)
            {
                if (Keyboard.IsKeyDown(Key.Up))
                {
                    this.NextMovementDirection = MovementDirection.LeftAndUp;
                }
                else if (Keyboard.IsKeyDown(Key.Down))
                {
                    this.NextMovementDirection = MovementDirection.LeftAndDown;
                }
                else
                {
                    this.NextMovementDirection = MovementDirection.Left;
                }
            }
            else if (e.Key == Key.Right)
            {
                if (Keyboard.IsKeyDown(Key.Up))
                {
                    this.NextMovementDirection = MovementDirection.RightAndUp;
                }
                else if (Keyboard.IsKeyDown(Key.Down))
                {
                    this.NextMovementDirection = MovementDirection.RightAndDown;
                }
                else
                {
                    this.NextMovementDirection = MovementDirection.Right;
                }
            }
            else if (e.Key == Key.Up)
            {
                // The same pairing from the vertical key's side, so Up then Left and Left then Up
                // give the same diagonal.
                if (Keyboard.IsKeyDown(Key.Left))
                {
                    this.NextMovementDirection = MovementDirection.LeftAndUp;
                }
                else if (Keyboard.IsKeyDown(Key.Right))
                {
                    this.NextMovementDirection = MovementDirection.RightAndUp;
                }
                else
                {
                    this.NextMovementDirection = MovementDirection.Up;
                }
            }
            else if (e.Key == Key.Down)
            {
                if (Keyboard.IsKeyDown(Key.Left))
                {
                    this.NextMovementDirection = MovementDirection.LeftAndDown;
                }
                else if (Keyboard.IsKeyDown(Key.Right))
                {
                    this.NextMovementDirection = MovementDirection.RightAndDown;
                }
                else
                {
                    this.NextMovementDirection = MovementDirection.Down;
                }
            }
        }

        public override void Update(double frameIntervalInSeconds, bool allowedToMove = true)
        {
            base.Update(frameIntervalInSeconds, allowedToMove);

            switch (this.CharacterState)
            {
                case CharacterState.Spawning:
                    {
                        // After 3 s PacMan is set facing right, keys pressed during spawning are
                        // discarded, and it waits for a new direction.
                        if (this.TimeSinceLastStateChange >= SpawnDuration)
                        {
                            this.Rotation = 0.0;
                            this.NextMovementDirection = null;

                            this.CharacterState = CharacterState.Waiting;
                        }
                    }
                    break;

                case CharacterState.Waiting:
                    {
                        this.UpdateWaiting();
                    }
                    break;

                case CharacterState.Moving:
                    {
                        // UpdatePosition may stop at an intersection and switch to Waiting;
                        // UpdateMouth then sees a state other than Moving and leaves the
                        // segment-based rotation alone.
                        this.UpdatePosition(frameIntervalInSeconds);

                        this.UpdateMouth(frameIntervalInSeconds);

                        // The countdown advances only in Moving, so time spent waiting at an
                        // intersection does not use up invulnerability.
                        if (this.IsInvulnerable)
                        {
                            this.TimeInvulnerable += frameIntervalInSeconds;

                            if (this.TimeInvulnerable >= this.InvulnerabilityDuration)
                            {
                                this.IsInvulnerable = false;
                            }
                        }
                    }
                    break;

                case CharacterState.Dead:
                    {
                        // While dead UpdateMouth only applies the fixed rotation; the shrinking
                        // shape comes from TimeSinceLastStateChange in GetDeadGeometry.
                        this.UpdateMouth(frameIntervalInSeconds);

                        if (this.TimeSinceLastStateChange >= DeadDuration)
                        {
                            this.Spawn();
                        }
                    }
                    break;
            }
        }

        private void UpdateWaiting()
        {
            // Without an intersection there is nowhere to start from, so PacMan respawns at the
            // start intersection.
            if (this.CurrentIntersection == null)
            {
                this.Spawn();
                return;
            }

            if (this.NextMovementDirection == null)
            {
                return;
            }

            // Picks the segment at this intersection closest to the queued direction, passing 60.0
            // as ChooseNextLinkSegment does for a queued turn, while it passes 30.0 for going
            // straight on.
            this.CurrentLinkSegment = this.CurrentIntersection.GetLinkSegmentClosestTo(this.NextMovementDirection.Value,
                                                                                        60.0);

            if (this.CurrentLinkSegment != null)
            {
                // The travel direction along the new segment is taken from this intersection.
                this.CurrentLinkSegmentMovementDirection = this.CurrentLinkSegment.GetLinkSegmentMovementDirectionFrom(this.CurrentIntersection);

                this.CharacterState = CharacterState.Moving;

                this.CurrentIntersection = null;
            }

            // The request is cleared whether or not a segment was found, so a direction with no
            // fitting segment is dropped rather than retried.
            this.NextMovementDirection = null;
        }

        private void UpdatePosition(double frameIntervalInSeconds)
        {
            if (this.CurrentLinkSegment == null)
            {
                // Moving without a segment falls back to Waiting; the next frame then uses
                // CurrentIntersection, or respawns if that is null too.
                this.CharacterState = CharacterState.Waiting;
                return;
            }

            if (this.NextMovementDirection != null)
            {
                // Negating the travel vector gives the way back. If the queued direction lies
                // within 23° of it, PacMan reverses on the spot instead of waiting for the segment
                // end. Example: travelling Right and pressing Left gives 0°, so it turns; pressing
                // Up gives 90°, and the request stays queued for the next intersection.
                Vector vectorOfCurrentLinkSegment = -this.CurrentLinkSegment.GetVector(this.CurrentLinkSegmentMovementDirection);
                Vector vectorOfNextMovementDirection = this.NextMovementDirection.Value.GetNormalizedVector();

                if (Math.Abs(Vector.AngleBetween(vectorOfCurrentLinkSegment, vectorOfNextMovementDirection)) <= 23.0)
                {
                    this.CurrentLinkSegmentMovementDirection = (this.CurrentLinkSegmentMovementDirection == LinkSegmentMovementDirection.StartToEnd ? LinkSegmentMovementDirection.EndToStart : LinkSegmentMovementDirection.StartToEnd);

                    this.NextMovementDirection = null;
                }
            }

            double distanceToMove = (this.IsInvulnerable ? InvulnerableMoveSpeed : NormalMoveSpeed) * frameIntervalInSeconds;
            this.Move(distanceToMove);
        }

        protected override GameGraphLinkSegment ChooseNextLinkSegment(out LinkSegmentMovementDirection adjoiningLinkSegmentMovementDirection)
        {
            // Move calls this only once the current segment has ended, so the end intersection is
            // where PacMan now stands.
            GameGraphIntersection intersectionOfCurrentLinkSegment = this.CurrentLinkSegment.GetEndIntersecion(this.CurrentLinkSegmentMovementDirection);

            GameGraphLinkSegment adjoiningLinkSegment;

            if (this.NextMovementDirection != null)
            {
                // A queued direction picks the segment toward it using 60.0; without one, PacMan
                // keeps going along the current segment's vector using 30.0. The queued direction
                // is not cleared here, so it keeps steering at later intersections until a
                // reversal or a stop clears it.
                adjoiningLinkSegment = intersectionOfCurrentLinkSegment.GetLinkSegmentClosestTo(this.NextMovementDirection.Value, 60.0);
            }
            else
            {
                adjoiningLinkSegment = intersectionOfCurrentLinkSegment.GetLinkSegmentClosestTo(this.CurrentLinkSegment.GetVector(this.CurrentLinkSegmentMovementDirection), 30.0);
            }

            // When no segment is found the direction only fills the out parameter; Move ignores it
            // and ends movement at the intersection.
            adjoiningLinkSegmentMovementDirection = adjoiningLinkSegment?.GetLinkSegmentMovementDirectionFrom(intersectionOfCurrentLinkSegment) ?? LinkSegmentMovementDirection.StartToEnd;
            return adjoiningLinkSegment;
        }

        protected override void MovementEndedAtIntersection(GameGraphIntersection intersection)
        {
            // Clearing the segment and storing the intersection hands control to UpdateWaiting on
            // the next frame.
            this.CurrentLinkSegment = null;
            this.CurrentIntersection = intersection;
            this.CharacterState = CharacterState.Waiting;
        }

        private void UpdateMouth(double frameIntervalInSeconds)
        {
            // If the state is still Moving after UpdatePosition, a segment is set, so its vector
            // can be read here.
            if (this.CharacterState == CharacterState.Moving)
            {
                // The angle from the travel vector to Right, negated, is the rotation from Right
                // to the travel direction, turning the mouth, drawn toward +x, to face the way
                // PacMan moves.
                double rotation =
                    Vector.AngleBetween(this.CurrentLinkSegment.GetVector(this.CurrentLinkSegmentMovementDirection).Normalized(),
                                        MovementDirection.Right.GetNormalizedVector());
                this.Rotation = -rotation;

                // The half angle bounces between the limits; the check comes after the step, so a
                // long frame can overshoot, e.g. 40° + 250°/s × 0.033 s ≈ 48°, before the
                // direction flips.
                if (this.MouthOpening)
                {
                    this.MouthHalfAngle += MouthOpenCloseSpeed * frameIntervalInSeconds;

                    if (this.MouthHalfAngle >= MouthHalfAngleMaximum)
                    {
                        this.MouthOpening = false;
                    }
                }
                else
                {
                    this.MouthHalfAngle -= MouthOpenCloseSpeed * frameIntervalInSeconds;

                    if (this.MouthHalfAngle <= MouthHalfAngleMinimum)
                    {
                        this.MouthOpening = true;
                    }
                }
            }
            else if (this.CharacterState == CharacterState.Dead)
            {
                // A dead PacMan is held at a fixed −90° rotation for the shrinking animation.
                this.Rotation = -90.0;
            }
        }

        protected override void Redraw(bool drawDebugVisuals)
        {
            using (DrawingContext drawingContext = this.Visual.RenderOpen())
            {
                switch (this.CharacterState)
                {
                    case CharacterState.Spawning:
                        // While spawning only a full unit circle is drawn, without a mouth.
                        drawingContext.DrawEllipse(PacManBackgroundBrush, null, new Point(), 1, 1);
                        break;

                    case CharacterState.Dead:
                        drawingContext.DrawGeometry(PacManBackgroundBrush, null, this.GetDeadGeometry());
                        break;

                    // Waiting and Moving both use the mouth shape; while waiting the mouth stays
                    // at its last angle because UpdateMouth is not called then.
                    default:
                        drawingContext.DrawGeometry(PacManBackgroundBrush, null, this.GetAliveGeometry());
                        break;
                }
            }

            using (DrawingContext drawingContext = this.DebugVisual.RenderOpen())
            {
                if (drawDebugVisuals)
                {
                    drawingContext.DrawRectangle(DebugBrush, null, this.Bounds);
                }
            }
        }

        private Geometry GetAliveGeometry()
        {
            // The mouth corners lie on the unit circle at ±MouthHalfAngle around +x, negative y
            // being up on screen. The path starts slightly behind the centre at (-0.2, 0), goes to
            // the upper corner, takes the long arc (large-arc 1, sweep 0) to the lower corner and
            // closes. Example: a 45° half angle puts the corners at (0.71, ∓0.71).
            double xPosition = Math.Cos(this.MouthHalfAngle * Math.PI / 180.0);
            double yPosition = Math.Sin(this.MouthHalfAngle * Math.PI / 180.0);
            // Numbers are written with the invariant culture and "F", two decimals there, so the
            // path text always uses a dot as decimal separator whatever the current culture.
            return Geometry.Parse($"M -0.2 0 L {xPosition.ToString("F", InvariantCulture.InvariantCulture)} {(-yPosition).ToString("F", InvariantCulture.InvariantCulture)} A 1 1 0 1 0 {xPosition.ToString("F", InvariantCulture.InvariantCulture)} {yPosition.ToString("F", InvariantCulture.InvariantCulture)} Z");
        }

        private Geometry GetDeadGeometry()
        {
            // The opening angle grows linearly from 0° to 180° over DeadDuration / 1.5 = 2 s and
            // then stays at 180°; after 1 s it is 90°.
            double angle = Math.Min((TimeSinceLastStateChange / (DeadDuration / 1.5)), 1.0) * 180.0;

            double xPosition = Math.Cos(angle * Math.PI / 180.0);
            double yPosition = Math.Sin(angle * Math.PI / 180.0);
            // The remaining arc spans 360° − 2 × angle, so it is the large arc while the angle is
            // at most 90° and the small one after; at 180° both ends meet and the shape has no
            // area for the last second before the respawn.
            return Geometry.Parse($"M 0 0 L {xPosition.ToString("F", InvariantCulture.InvariantCulture)} {(-yPosition).ToString("F", InvariantCulture.InvariantCulture)} A 1 1 0 {(angle <= 90.0 ? 1 : 0)} 0 {xPosition.ToString("F", InvariantCulture.InvariantCulture)} {yPosition.ToString("F", InvariantCulture.InvariantCulture)} Z");
        }
    }

    /// <summary>
    /// Sent with InvulnerabilityActivated; carries the duration after clamping to zero or more.
    /// </summary>
    public class InvulnerabilityActivatedEventArgs : EventArgs
    {
        public double InvulnerabilityDuration { get; private set; }

        public InvulnerabilityActivatedEventArgs(double invulnerabilityDuration)
        {
            this.InvulnerabilityDuration = invulnerabilityDuration;
        }
    }
}
