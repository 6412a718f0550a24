using System.Globalization;
using System.Windows;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Writes a point to, and reads it from, an XML attribute value such as "12.5,40", in the
    /// invariant culture so that files load the same on every machine.
    /// </summary>
    internal static class PointExtensions
    {
        /// <summary>
        /// "X,Y" with the shortest text that reads back to the same doubles.
        /// </summary>
        internal static string Serialize(this Point point)
        {
            return point.X.ToString("R", CultureInfo.InvariantCulture) + "," + point.Y.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads "X,Y" (or "X;Y"). Text that is not such a pair gives back the point it is called
        /// on, e.g. default(Point).Deserialize("") is (0,0).
        /// </summary>
        internal static Point Deserialize(this Point point, string value)
        {
            string[] parts = (value ?? string.Empty).Split(',', ';');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
            {
                return new Point(x, y);
            }
            return point;
        }
    }
}
