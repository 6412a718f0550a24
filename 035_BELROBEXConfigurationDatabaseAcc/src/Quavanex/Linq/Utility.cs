/*
 * Extension helpers for the LINQ caching code: an MD5 hex fingerprint for cache keys, a
 * separator-joined string builder and a LinkedList converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Quavanex.Linq
{
    public static class Utility
    {
        public static string ToMd5Fingerprint(this string s)
        {
#pragma warning disable SCS0006 // Weak hashing function
            var md5 = new MD5CryptoServiceProvider();
            // The string's UTF-16 bytes are hashed, and the 16 hash bytes print as 32 uppercase
            // hex digits.
            var bytes = Encoding.Unicode.GetBytes(s.ToCharArray());
            return md5.ComputeHash(bytes).Aggregate(new StringBuilder(32), (sb, b) => sb.Append(b.ToString("X2"))).ToString();
#pragma warning restore SCS0006 // Weak hashing function
        }

        public static string ToConcatenatedString<T>(this IEnumerable<T> source, Func<T, string> selector, string separator)
        {
            var sb = new StringBuilder();
            var needsSeparator = false;
            foreach (var t in source)
            {
                // The separator goes only between items: 1, 2, 3 with "|" gives 1|2|3, and an
                // empty source gives an empty string.
                if (needsSeparator)
                    sb.Append(separator);
                sb.Append(selector(t));
                needsSeparator = true;
            }
            return sb.ToString();
        }

        public static LinkedList<T> ToLinkedList<T>(this IEnumerable<T> source) => new LinkedList<T>(source);
    }
}
