/*
 * Small helpers for the game's geometry: tolerance comparisons for doubles and points, Euclidean
 * distance, a rectangle's centre and a normalized copy of a vector.
 */
using System;
using System.Windows;

namespace BELROBEX.GUI.PacMan
{
    public static class DoubleExtensions
    {
        public static bool ApproximatelyZero(this double self, double tolerance = 0.001)
        {
            // The bound is exclusive here, while the point comparison below accepts a distance
            // equal to the tolerance.
            return (Math.Abs(self) < tolerance);
        }

        public static bool Approximately(this double self, double other, double tolerance = 0.001)
        {
            return (self - other).ApproximatelyZero(tolerance);
        }
    }

    public static class PointExtensions
    {
        public static double Distance(this Point self, Point other)
        {
            return Math.Sqrt((self.X - other.X) * (self.X - other.X) + (self.Y - other.Y) * (self.Y - other.Y));
        }

        public static bool Approximately(this Point self, Point other, double tolerance = 0.001)
        {
            return (self.Distance(other) <= tolerance);
        }
    }

    public static class RectExtensions
    {
        public static Point GetCenter(this Rect self)
        {
            return new Point(self.Left + self.Width * 0.5, self.Top + self.Height * 0.5);
        }
    }

    public static class VectorExtensions
    {
        public static Vector Normalized(this Vector self)
        {
            // Vector is a struct, so normalizing this copy leaves the caller's value unchanged.
            Vector vector = self;
            vector.Normalize();
            return vector;
        }
    }
}
