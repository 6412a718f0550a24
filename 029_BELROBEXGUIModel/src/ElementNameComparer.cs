using BELROBEX.GuiRD;
using System;
using System.Text.RegularExpressions;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Compares the names of 2 IElement based on the last number if the names are equal and both have numbers
    /// </summary>
    public class ElementNameComparer : IElementNameComparer
    {
        /// <summary>
        /// Matches the run of digits at the end of a name. The match always succeeds, but it is
        /// empty when the name ends in a non-digit.
        /// </summary>
        private static Regex regex = new Regex("([0-9]*)$", RegexOptions.RightToLeft);

        /// <summary>
        /// Compares the names
        /// </summary>
        /// <param name="x">An IElement</param>
        /// <param name="y">An IElement</param>
        /// <returns>Zero if the name or one of the names are null or empty</returns>
        public virtual int Compare(IElement x, IElement y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            // Names are split on '/' with empty parts dropped, and at most the first four
            // components are compared.
            char[] separator = new char[] { '/' };
            string[] componentsX = x.ElementAddressName.ToString().Split(separator, StringSplitOptions.RemoveEmptyEntries);
            string[] componentsY = y.ElementAddressName.ToString().Split(separator, StringSplitOptions.RemoveEmptyEntries);

            if (componentsX.Length > 0 && componentsY.Length > 0 && componentsX[0] != componentsY[0])
            {
                return CompareStringWithNumber(componentsX[0], componentsY[0]);
            }

            if (componentsX.Length > 1 && componentsY.Length > 1 && componentsX[1] != componentsY[1])
            {
                return CompareStringWithNumber(componentsX[1], componentsY[1]);
            }

            if (componentsX.Length > 2 && componentsY.Length > 2 && componentsX[2] != componentsY[2])
            {
                return CompareStringWithNumber(componentsX[2], componentsY[2]);
            }

            if (componentsX.Length > 3 && componentsY.Length > 3 && componentsX[3] != componentsY[3])
            {
                return CompareStringWithNumber(componentsX[3], componentsY[3]);
            }

            return 0;
        }

        /// <summary>
        /// Compares 2 strings, they are compared according to numbers at the end of the string
        /// </summary>
        /// <param name="x">First string</param>
        /// <param name="y">Second string</param>
        /// <returns>0 if the strings are equal
        /// Minues 1 (-1) if the first string is greater than the second string
        /// else 1</returns>
        public int CompareStringWithNumber(string x, string y)
        {
            // Any LAG name sorts before any GE name, whatever their numbers. This check runs
            // before the numeric one.
            if (x.ToUpper().Contains("LAG") && y.ToUpper().Contains("GE"))
            {
                return -1;
            }

            if (y.ToUpper().Contains("LAG") && x.ToUpper().Contains("GE"))
            {
                return 1;
            }

            Match xNumber, yNumber;
            FindNumberInNames(x, y, out xNumber, out yNumber);
            if (xNumber.Success && yNumber.Success)
            {
                string firstSubString = x.Substring(0, xNumber.Index);
                string secondSubString = y.Substring(0, yNumber.Index);
                int radix1;
                int radix2;

                // Trailing numbers decide only when the text before them is identical. Example:
                // "GE9" vs "GE10" gives -1 here, while String.Compare would give 1. An empty match
                // fails TryParse and falls through.
                if (firstSubString == secondSubString && int.TryParse(xNumber.Value, out radix1) && int.TryParse(yNumber.Value, out radix2))
                {
                    if (radix1 == radix2)
                    {
                        return 0;
                    }

                    return radix1 < radix2 ? -1 : 1;
                }
            }

            // Culture-sensitive string comparison is used when the names have no usable trailing
            // numbers or different prefixes.
            return String.Compare(x, y);
        }

        /// <summary>
        /// Using the Regex expression to determine the numbers before comparing two values
        /// </summary>
        /// <param name="x">First string</param>
        /// <param name="y">Second string</param>
        /// <param name="xNumber">The number of the first string and determined by the regex expression</param>
        /// <param name="yNumber">The number of the second string and determined by the regex expression</param>
        public static void FindNumberInNames(string x, string y, out Match xNumber, out Match yNumber)
        {
            xNumber = GetMatch(x, regex);
            yNumber = GetMatch(y, regex);
        }

        private static Match GetMatch(string x, Regex regex)
        {
            return regex.Match(x);
        }
    }
}
