using System;
using System.Linq;

namespace BELROBEX.CommonDatabase
{
    /// <summary>
    /// A version of numeric parts ("3.2.1"), compared part by part; a missing or non-numeric part counts as 0,
    /// so "3.2" equals "3.2.0".
    /// </summary>
    public class CustomVersion : IComparable<CustomVersion>
    {
        private readonly string text;
        private readonly int[] parts;

        public CustomVersion(string version, char separator = '.')
        {
            text = version ?? string.Empty;
            parts = text.Split(separator).Select(p => { int n; return int.TryParse(p.Trim(), out n) ? n : 0; }).ToArray();
        }

        /// <summary>
        /// The first part ("3" of "3.2.1").
        /// </summary>
        public int Major
        {
            get { return Part(0); }
        }

        public int CompareTo(CustomVersion other)
        {
            for (int i = 0; i < Math.Max(parts.Length, other.parts.Length); i++)
            {
                int difference = Part(i).CompareTo(other.Part(i));
                if (difference != 0)
                {
                    return difference;
                }
            }
            return 0;
        }

        private int Part(int index)
        {
            return index < parts.Length ? parts[index] : 0;
        }

        public override bool Equals(object obj)
        {
            CustomVersion other = obj as CustomVersion;
            return other != null && CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            return Enumerable.Reverse(parts).SkipWhile(p => p == 0).Aggregate(17, (hash, p) => hash * 31 + p);
        }

        public override string ToString()
        {
            return text;
        }

        public static bool operator >(CustomVersion a, CustomVersion b) { return a.CompareTo(b) > 0; }
        public static bool operator <(CustomVersion a, CustomVersion b) { return a.CompareTo(b) < 0; }
        public static bool operator >=(CustomVersion a, CustomVersion b) { return a.CompareTo(b) >= 0; }
        public static bool operator <=(CustomVersion a, CustomVersion b) { return a.CompareTo(b) <= 0; }
    }
}
