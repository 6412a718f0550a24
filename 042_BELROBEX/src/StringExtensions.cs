/*
 * String helpers for overwriting characters at a position and converting binary digit strings to
 * hex.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX
{
    public static class StringExtensions
    {
        /// <summary>
        /// Overwrites as many characters as the replacement has, starting at startIndex. For
        /// example, "0000".ReplaceAt(1, "4") gives "0400".
        /// </summary>
        public static string ReplaceAt(this string input, int startIndex, string replacement)
        {
            return input.Remove(startIndex, replacement.Length).Insert(startIndex, replacement);
        }

        /// <summary>
        /// Reads four binary digits at a time, so the length must be a multiple of four. For
        /// example, "00101111" gives "2F".
        /// </summary>
        public static string FromBinaryToHex(this string input)
        {
            var strBinaryData = string.Empty;
            for (var i = 0; i < input.Length; i = i + 4)
            {
                strBinaryData += Convert.ToString(Convert.ToInt64(input.Substring(i, 4), 2), 16).ToUpper();
            }
            return strBinaryData;
        }
    }
}
