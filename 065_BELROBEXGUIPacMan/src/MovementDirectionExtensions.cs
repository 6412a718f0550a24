/*
 * Turns each of the eight movement directions into a length-1 vector in screen coordinates, where
 * y grows downward, so Up is (0, −1); diagonals such as RightAndDown are normalized to about
 * (0.71, 0.71) rather than (1, 1). Any other enum value throws an ArgumentException.
 */
using System;
using System.Windows;

namespace BELROBEX.GUI.PacMan
{
    internal static class MovementDirectionExtensions
    {
        public static Vector GetNormalizedVector(this MovementDirection self)
        {
            switch (self)
            {
                case MovementDirection.Left:
                    return new Vector(-1.0, 0.0);

                case MovementDirection.LeftAndUp:
                    return new Vector(-1.0, -1.0).Normalized();

                case MovementDirection.Up:
                    return new Vector(0.0, -1.0);

                case MovementDirection.RightAndUp:
                    return new Vector(1.0, -1.0).Normalized();

                case MovementDirection.Right:
                    return new Vector(1.0, 0.0);

                case MovementDirection.RightAndDown:
                    return new Vector(1.0, 1.0).Normalized();

                case MovementDirection.Down:
                    return new Vector(0.0, 1.0);

                case MovementDirection.LeftAndDown:
                    return new Vector(-1.0, 1.0).Normalized();
            }

            throw new ArgumentException("Invalid movement direction.", nameof(self));
        }
    }
}
