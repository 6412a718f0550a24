/*
 * Shared base for the moving game figures. It keeps a state whose every assignment restarts a
 * timer and raises CharacterStateChanged, and it moves a figure along the link segments of a
 * GameGraph. Init stores the graph and spawns; Spawn sets Spawning and asks the subclass for a
 * start position; Update adds frame time to the state timer. Move walks the current segment and,
 * at its end, asks the subclass for the next segment or reports the intersection where movement
 * stopped.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan
{
    internal abstract class Character : GameObject
    {
        public event EventHandler<CharacterStateChangedEventArgs> CharacterStateChanged;


        /// <summary>
        /// Backing field; only the protected setter of CharacterState writes it, so every change
        /// goes through the timer reset and the event.
        /// </summary>
        private CharacterState characterState;

        public CharacterState CharacterState
        {
            get
            {
                return this.characterState;
            }

            protected set
            {
                // The old value is read before assignment so the event can report both states.
                // Assigning the same state again still resets the timer and raises the event,
                // which is how Spawn restarts a spawn already in progress.
                CharacterState previousCharacterState = this.CharacterState;

                this.characterState = value;

                this.TimeSinceLastStateChange = 0.0;

                this.OnCharacterStateChanged(new CharacterStateChangedEventArgs(previousCharacterState, this.CharacterState));
            }
        }

        /// <summary>
        /// Seconds since the last state assignment; the setter zeroes it and Update adds each frame
        /// interval, so subclasses compare it against their per-state durations.
        /// </summary>
        protected double TimeSinceLastStateChange { get; set; }

        protected GameGraph GameGraph { get; private set; }

        protected GameGraphLinkSegment CurrentLinkSegment { get; set; }

        protected LinkSegmentMovementDirection CurrentLinkSegmentMovementDirection { get; set; }


        private void OnCharacterStateChanged(CharacterStateChangedEventArgs characterStateChangedEventArgs)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            EventHandler<CharacterStateChangedEventArgs> localCharacterStateChanged = this.CharacterStateChanged;
            if (localCharacterStateChanged != null)
            {
                localCharacterStateChanged(this, characterStateChangedEventArgs);
            }
        }


        protected Character(DrawingVisual parentVisual)
            : base(parentVisual)
        { }

        protected override void Dispose(bool disposing)
        {
            // Clears the event and the graph and segment references only once and only on an
            // explicit dispose; the base call runs in every case.
            if (!this.IsDisposed && disposing)
            {
                this.CharacterStateChanged = null;

                this.GameGraph = null;
                this.CurrentLinkSegment = null;
            }

            base.Dispose(disposing);
        }

        public virtual void Init(GameGraph gameGraph)
        {
            // The graph must be stored before Spawn, because SetStartPosition in the subclasses
            // reads GameGraph.
            this.GameGraph = gameGraph;

            this.Spawn();
        }

        public virtual void Spawn()
        {
            this.CharacterState = CharacterState.Spawning;

            this.SetStartPosition();
        }

        public virtual void Kill()
        {
            this.CharacterState = CharacterState.Dead;
        }

        public virtual void Update(double frameIntervalInSeconds, bool allowedToMove = true)
        {
            // Subclasses call this first, so their state timeouts see a time that includes the
            // current frame.
            this.TimeSinceLastStateChange += frameIntervalInSeconds;

            this.RedrawNeeded = true;
        }


        protected abstract void SetStartPosition();

        /// <summary>
        /// Recursive: covers as much of distanceToMove as fits on the current segment, then
        /// continues on the next. Example: moving 1.0 with 0.4 left on the segment stops at its
        /// end, leaves 0.6 and calls Move(0.6) on the chosen adjoining segment. Requires
        /// CurrentLinkSegment to be set.
        /// </summary>
        protected virtual void Move(double distanceToMove)
        {
            // Zero or negative distance ends the recursion, including when a segment end is
            // reached exactly.
            if (distanceToMove <= 0.0)
            {
                return;
            }

            Point positionBefore = this.Position;

            bool isEndPositionOfCurrentLinkSegment;
            this.Position = this.CurrentLinkSegment.GetPoint(positionBefore,
                                                              distanceToMove,
                                                              this.CurrentLinkSegmentMovementDirection,
                                                              out isEndPositionOfCurrentLinkSegment);

            if (isEndPositionOfCurrentLinkSegment)
            {
                // Only the part actually travelled is subtracted, so the remainder carries over to
                // the next segment.
                distanceToMove -= (this.Position - positionBefore).Length;

                LinkSegmentMovementDirection adjoiningLinkSegmentMovementDirection;
                GameGraphLinkSegment adjoiningLinkSegment = this.ChooseNextLinkSegment(out adjoiningLinkSegmentMovementDirection);

                if (adjoiningLinkSegment != null)
                {
                    this.CurrentLinkSegment = adjoiningLinkSegment;
                    this.CurrentLinkSegmentMovementDirection = adjoiningLinkSegmentMovementDirection;

                    this.Move(distanceToMove);
                }
                else
                {
                    // With no next segment the leftover distance is dropped and the figure stays
                    // at the segment end; each subclass decides what stopping there means.
                    this.MovementEndedAtIntersection(this.CurrentLinkSegment.GetEndIntersecion(this.CurrentLinkSegmentMovementDirection));
                }
            }
        }

        protected abstract GameGraphLinkSegment ChooseNextLinkSegment(out LinkSegmentMovementDirection adjoiningLinkSegmentMovementDirection);

        protected virtual void MovementEndedAtIntersection(GameGraphIntersection intersection)
        { }
    }

    /// <summary>
    /// Sent with CharacterStateChanged; holds the state before and after the assignment.
    /// </summary>
    public class CharacterStateChangedEventArgs : EventArgs
    {
        public CharacterState PreviousCharacterState { get; private set; }

        public CharacterState CurrentCharacterState { get; private set; }

        public CharacterStateChangedEventArgs(CharacterState previousCharacterState,
                                              CharacterState currentCharacterState)
        {
            this.PreviousCharacterState = previousCharacterState;
            this.CurrentCharacterState = currentCharacterState;
        }
    }
}
