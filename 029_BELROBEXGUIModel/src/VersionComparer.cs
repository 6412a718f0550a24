using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Compares the version of 2 strings
    /// </summary>
    public class VersionComparer : IVersionComparer
    {
        /// <summary>
        /// Compares 2 strings based on the first '.' in the strings
        /// </summary>
        /// <param name="versionA">A string containing a version</param>
        /// <param name="versionB">A string containing a version</param>
        /// <returns>Zero if the numbers on the same strings location are equal, if one string don't have anymore numbers it counts as zero
        /// 1 (One) if the first string has a number on the same position as the second string has a zero or if the number is greater
        /// Minus 1 (-1) if the second string has a number on the same position as the first string has a zero or if the number is greater</returns>
        public int Compare(string versionA, string versionB)
        {
            // Each dot-separated part must parse as an int, or Convert throws. Null input is not
            // handled.
            string[] valueVersionA = versionA.Split('.');
            string[] valueVersionB = versionB.Split('.');
            List<int> a = new List<int>();
            List<int> b = new List<int>();
            foreach (string s in valueVersionA)
            {
                a.Add((int)Convert.ChangeType(s, typeof(int)));
            }

            foreach (string s in valueVersionB)
            {
                b.Add((int)Convert.ChangeType(s, typeof(int)));
            }

            // The shorter version is padded with zeros, so "1.2" equals "1.2.0" and "1.10" is
            // greater than "1.9".
            while (a.Count < b.Count)
            {
                a.Add(0);
            }

            while (b.Count < a.Count)
            {
                b.Add(0);
            }

            // The first part that differs decides, and later parts are ignored.
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] > b[i])
                {
                    return 1;
                }

                if (b[i] > a[i])
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
