/*
 * Comparers for port positions and element addresses that order numeric suffixes by their value
 * rather than character by character.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BELROBEX.EvveLia.ViewModel.HelperClasses
{
    public static class CustomSortAlgorithms
    {
        public static int ComparePositionOrAddress(string valueX, string valueY)
        {
            // If either value is null, the two count as equal.
            if (valueX == null || valueY == null) { return 0; }
            char[] separators = { '/' };
            var nodesPart1 = valueX.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            var nodesPart2 = valueY.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            // Compares the '/'-separated segments in pairs, up to the shorter length, and the
            // first pair that differs decides. If all shared segments match, the result is 0, so
            // 1/2 and 1/2/3 compare as equal.
            for (int indexPart = 0; indexPart < nodesPart1.Length; indexPart++)
            {
                if (nodesPart1.Length > indexPart && nodesPart2.Length > indexPart)
                {
                    if (nodesPart1[indexPart] != nodesPart2[indexPart])
                    {
                        return CompareStringWithNumber(nodesPart1[indexPart], nodesPart2[indexPart]);
                    }
                }
            }
            return 0;
        }

        public static int CompareStringWithNumber(string x, string y)
        {
            // Names containing LAG sort before names containing GE; both are checked
            // case-insensitively as substrings.
            if (x.ToUpper().Contains("LAG") && y.ToUpper().Contains("GE"))
            {
                return -1;
            }
            if (y.ToUpper().Contains("LAG") && x.ToUpper().Contains("GE"))
            {
                return 1;
            }

            Match xNumber, yNumber;
            // For two IFM- names that contain a space, the number is taken from the part before
            // the first space. For example, IFM-3 x against IFM-12 y compares 3 with 12.
            if (x.ToUpper().StartsWith("IFM-") && y.ToUpper().StartsWith("IFM-") && x.Contains(" ") && y.Contains(" "))
            {
                var x2 = x.Substring(0, x.IndexOf(" "));
                var y2 = y.Substring(0, y.IndexOf(" "));
                FindNumberInNames(x2, y2, out xNumber, out yNumber);
            }
            else
            {
                FindNumberInNames(x, y, out xNumber, out yNumber);
            }
            if (xNumber.Success && yNumber.Success)
            {
                var xText = x.Substring(0, xNumber.Index);
                var yText = y.Substring(0, yNumber.Index);
                int xValue, yValue;

                // The numeric compare is used only when the text before the trailing digits
                // matches and both numbers parse. For example, eth2 against eth10 gives -1, where
                // string.Compare would put eth10 first.
                if (xText == yText && int.TryParse(xNumber.Value, out xValue) && int.TryParse(yNumber.Value, out yValue))
                {
                    return xValue == yValue ? 0 : xValue < yValue ? -1 : 1;
                }
            }
            return string.Compare(x, y);
        }

        public static void FindNumberInNames(string x, string y, out Match xNumber, out Match yNumber)
        {
            // A right-to-left match of trailing digits always succeeds, though it may be empty. An
            // empty match then fails TryParse, and the compare falls back to string.Compare.
            Regex regex = new Regex(@"([0-9]*)$", RegexOptions.RightToLeft);
            xNumber = regex.Match(x);
            yNumber = regex.Match(y);
        }
    }
}
