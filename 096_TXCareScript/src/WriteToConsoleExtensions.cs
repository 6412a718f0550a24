using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace TXCare_Script
{
    /// <summary>
    /// Console output of the Print/Report methods: a labelled value a line, and indented summaries
    /// of lists and dictionaries (two spaces a level).
    /// </summary>
    public static class WriteToConsoleExtensions
    {
        public static string GetLeadingSpaces(int level)
        {
            return new string(' ', level * 2);
        }

        /// <summary>
        /// Writes "label: value", or the value alone when no label is given.
        /// </summary>
        public static void WriteLineToConsole(this string value, string label = null)
        {
            if (label == null)
            {
                Console.WriteLine(value);
            }
            else
            {
                Console.WriteLine("{0}: {1}", label, value);
            }
        }

        /// <summary>
        /// The address as text, or the given text where the address is not set (null or 0.0.0.0).
        /// </summary>
        public static string DefaultTo(this IPAddress address, string text)
        {
            var set = BELROBEX.InventoryManager.IpAddressExtensions.DefaultToNull(address);
            return set == null ? text : set.ToString();
        }

        public static void WriteToConsole(string text)
        {
            Console.Write(text);
        }

        /// <summary>
        /// "title: a, b, c" at the given level; with oneItemPerLine the title line is followed by
        /// each item on its own line, one level deeper.
        /// </summary>
        public static string GetSummary<T>(this IEnumerable<T> items, int level, string title, bool oneItemPerLine = false)
        {
            var spaces = GetLeadingSpaces(level);
            if (!oneItemPerLine)
            {
                return string.Format("{0}{1}: {2}", spaces, title, string.Join(", ", items));
            }
            var summary = new StringBuilder();
            summary.AppendFormat("{0}{1}:", spaces, title);
            foreach (var item in items)
            {
                summary.AppendLine();
                summary.AppendFormat("{0}{1}", GetLeadingSpaces(level + 1), item);
            }
            return summary.ToString();
        }

        /// <summary>
        /// The headers' line, then each item on its own line one level deeper (ends with a new line).
        /// </summary>
        public static string GetSummary<T>(IEnumerable<T> items, string[] headers, int level)
        {
            var summary = new StringBuilder();
            summary.AppendLine(GetLeadingSpaces(level) + string.Join(" ", headers));
            foreach (var item in items)
            {
                summary.AppendLine(GetLeadingSpaces(level + 1) + item);
            }
            return summary.ToString();
        }

        /// <summary>
        /// The headers' line, then "key: value" a line one level deeper (ends with a new line).
        /// </summary>
        public static string GetSummary<TKey, TValue>(IDictionary<TKey, TValue> items, string[] headers, int level)
        {
            return GetSummary(items.Select(item => string.Format("{0}: {1}", item.Key, item.Value)), headers, level);
        }
    }
}
