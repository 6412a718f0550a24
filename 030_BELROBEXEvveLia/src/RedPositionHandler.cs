/*
 * Restricts a node drag to the border of a boundary rectangle, wrapping another position handler
 * that performs the actual moves. InitializeDrag must run first, because it captures the start
 * location and the allowed rectangle. Each HandleMove works out which corner or edge the last
 * accepted location lies on and picks the edge to slide along. It then pins the other coordinate,
 * clamps to the edge's ends and forwards only changed locations to the wrapped handler.
 * DragFinished reports the last accepted location rather than the pointer's.
 */
using System;
using System.Linq;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class RedPositionHandler : IPositionHandler
    {
        /// <summary>
        /// Read only in InitializeDrag, so assigning a new rectangle takes effect at the next drag.
        /// </summary>
        public MutableRectangle BoundaryRectangle { get; set; }
        readonly INode node;
        readonly IPositionHandler handler;

        /// <summary>
        /// Allowed locations for the node's Location point: BoundaryRectangle with MaxX and MaxY
        /// reduced by the node's width and height at drag start.
        /// </summary>
        RectD boundaryPositionRectangle;
        /// <summary>
        /// Last location forwarded to the wrapped handler (or the start location); every border
        /// test is made against it, not against the pointer.
        /// </summary>
        PointD lastLocation;

        public RedPositionHandler (MutableRectangle boundaryRectangle, INode node, IPositionHandler handler)
        {
            BoundaryRectangle = boundaryRectangle;
            this.node = node;
            this.handler = handler;
        }
        /// <summary>
        /// Corner values are used only while classifying a hit; the edge to slide along is always
        /// one of Top, Right, Bottom or Left.
        /// </summary>
        enum HandlePosition
        {
            None,
            Top,
            TopLeft,
            Right,
            TopRight,
            Bottom,
            BottomRight,
            Left,
            BottomLeft
        }

        /// <summary>
        /// Returns false without moving when the last location is not within the hit-test radius of
        /// the border, or when the constrained location equals the last one; otherwise it returns
        /// the wrapped handler's result.
        /// </summary>
        public bool HandleMove(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
        {
            // Top edge endpoints; if no corner is hit, the edge walk below reuses them and steps
            // clockwise through right, bottom and left.
            var p0 = boundaryPositionRectangle.GetTopLeft();
            var p1 = boundaryPositionRectangle.GetTopRight();

            // Total offset since the drag started, not since the previous move, so the dominant
            // axis reflects the whole gesture.
            PointD translation = newLocation - originalLocation;
            HandlePosition hitPosition = HandlePosition.None;
            HandlePosition usePosition = HandlePosition.None;
            bool onHorizontal = false;
            // Tolerance used both for "is on the border" tests and as a dead zone for movement
            // direction.
            double d = inputModeContext.CanvasControl.HitTestRadius;

            // position on border, in the corners
            if (lastLocation.EqualsEps(boundaryPositionRectangle.GetTopLeft(), d))
            {
                // Corners are tested before edges because a corner lies on two edges; the first
                // match in order top-left, top-right, bottom-right, bottom-left wins.
                hitPosition = HandlePosition.TopLeft;
            }
            else if (lastLocation.EqualsEps(boundaryPositionRectangle.GetTopRight(), d))
            {
                hitPosition = HandlePosition.TopRight;
            }
            else if (lastLocation.EqualsEps(boundaryPositionRectangle.GetBottomRight(), d))
            {
                hitPosition = HandlePosition.BottomRight;
            }
            else if (lastLocation.EqualsEps(boundaryPositionRectangle.GetBottomLeft(), d))
            {
                hitPosition = HandlePosition.BottomLeft;
            }

            if (hitPosition != HandlePosition.None)
            {
                // At a corner the larger component of the total offset picks the edge, e.g. from
                // the top-right corner an offset of (30,5) slides along Top while (2,30) slides
                // along Right; equal components choose the vertical edge.
                onHorizontal = Math.Abs(translation.X) > Math.Abs(translation.Y);
                switch (hitPosition)
                {
                    case HandlePosition.TopLeft:
                        usePosition = onHorizontal ? HandlePosition.Top : HandlePosition.Left;
                        break;

                    case HandlePosition.TopRight:
                        usePosition = onHorizontal ? HandlePosition.Top : HandlePosition.Right;
                        break;

                    case HandlePosition.BottomLeft:
                        usePosition = onHorizontal ? HandlePosition.Bottom : HandlePosition.Left;
                        break;

                    case HandlePosition.BottomRight:
                        usePosition = onHorizontal ? HandlePosition.Bottom : HandlePosition.Right;
                        break;
                    default:
                        usePosition = HandlePosition.None;
                        break;
                }
            }
            else
            {
                // no corner
                // check for horizontal lines
                if (lastLocation.HitsLineSegment(p0, p1, d))
                {
                    // Edge order top, right, bottom, left decides which edge is used if the radius
                    // touches more than one, as on a rectangle thinner than two radii.
                    usePosition = HandlePosition.Top;
                    onHorizontal = true;
                }
                else
                {
                    // not on top
                    p0 = p1;
                    p1 = boundaryPositionRectangle.GetBottomRight();
                    if (lastLocation.HitsLineSegment(p0, p1, d))
                    {
                        usePosition = HandlePosition.Right;
                        onHorizontal = false;
                    }
                    else
                    {
                        // not right
                        p0 = p1;
                        p1 = boundaryPositionRectangle.GetBottomLeft();
                        if (lastLocation.HitsLineSegment(p0, p1, d))
                        {
                            usePosition = HandlePosition.Bottom;
                            onHorizontal = true;
                        }
                        else
                        {
                            // not bottom
                            p0 = p1;
                            p1 = boundaryPositionRectangle.GetTopLeft();
                            if (lastLocation.HitsLineSegment(p0, p1, d))
                            {
                                usePosition = HandlePosition.Left;
                                onHorizontal = false;
                            }
                        }
                    }
                }
            }

            // A last location off the border (possible when the start location was not on it)
            // blocks the move entirely.
            if (usePosition == HandlePosition.None)
            {
                Console.WriteLine("Not on border");
                return false;
            }
            // Endpoints are set so that p0 has the smaller X (horizontal edges) or smaller Y
            // (vertical edges), which the Min/Max clamping below relies on.
            switch (usePosition)
            {
                case HandlePosition.Top:
                    p0 = boundaryPositionRectangle.GetTopLeft();
                    p1 = boundaryPositionRectangle.GetTopRight();
                    break;
                case HandlePosition.Right:
                    p0 = boundaryPositionRectangle.GetTopRight();
                    p1 = boundaryPositionRectangle.GetBottomRight();
                    break;
                case HandlePosition.Bottom:
                    p0 = boundaryPositionRectangle.GetBottomLeft();
                    p1 = boundaryPositionRectangle.GetBottomRight();
                    break;
                case HandlePosition.Left:
                    p0 = boundaryPositionRectangle.GetTopLeft();
                    p1 = boundaryPositionRectangle.GetBottomLeft();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (onHorizontal)
            {
                // keep y-position
                newLocation.Y = lastLocation.Y;
                // hack, should be != but that does not witk hte inputmode
                if (translation.X > d)
                {
                    // Moving forward by more than the radius only caps at the far end; with
                    // boundary X 0..100, last (100,0), offset (30,5) and d=3, X stays 100, so the
                    // location is unchanged and the move is dropped.
                    newLocation.X = Math.Min(newLocation.X, p1.X);
                }
                else
                {
                    // Offsets up to the radius, including all backward moves, only enforce the
                    // lower end, so a small forward offset leaves the upper end unchecked for that
                    // step.
                    newLocation.X = Math.Max(newLocation.X, p0.X);
                }
            }
            else
            {
                // keep x-position
                newLocation.X = lastLocation.X;
                // hack, should be != but that does not witk hte inputmode
                if (translation.Y > d)
                {
                    // Same rule on the vertical axis: beyond the radius downward caps at the
                    // edge's lower end p1.Y.
                    newLocation.Y = Math.Min(newLocation.Y, p1.Y);
                }
                else
                {
                    // Upward or within the radius, only the top end p0.Y is enforced.
                    newLocation.Y = Math.Max(newLocation.Y, p0.Y);
                }
            }
            // Skipping identical locations avoids forwarding redundant moves to the wrapped
            // handler.
            if (newLocation == lastLocation)
                return false;

            bool value = handler.HandleMove(inputModeContext, originalLocation, newLocation);
            // Recorded only after forwarding, so the next call classifies the border position from
            // the location that was actually applied.
            lastLocation = newLocation;
            return value;
        }

        public void CancelDrag(IInputModeContext inputModeContext, PointD originalLocation)
        {
            handler.CancelDrag(inputModeContext, originalLocation);
        }

        public void DragFinished(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
        {
            // Passes lastLocation instead of newLocation so the committed position is the last
            // constrained one, not the raw pointer position.
            handler.DragFinished(inputModeContext, originalLocation, lastLocation);
        }

        public void SetPosition(PointD p)
        {
            handler.SetPosition(p);
        }

        public IPoint Location { get { return handler.Location; } }

        /// <summary>
        /// Must precede any HandleMove: the border tests depend on lastLocation and
        /// boundaryPositionRectangle set here.
        /// </summary>
        public void InitializeDrag(IInputModeContext inputModeContext)
        {
            handler.InitializeDrag(inputModeContext);
            // Copied into a PointD so the start location is a fixed value while the handler's
            // Location changes during the drag.
            this.lastLocation = new PointD(handler.Location);
            this.boundaryPositionRectangle = BoundaryRectangle.ToRectD();
            this.boundaryPositionRectangle.MaxX -= node.Layout.Width;
            this.boundaryPositionRectangle.MaxY -= node.Layout.Height;
        }
    }
}
