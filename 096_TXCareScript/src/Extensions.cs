using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace TXCare_Script
{
    public static class Extensions
    {
        /// <summary>
        /// Like AddExportCall, but adds nothing when there are no arguments to write.
        /// </summary>
        public static void AddExportCallOptional(this List<string> output, string method, params object[] args)
        {
            AddExportCallInternal(output, method, optional: true, args: args); 
        }
        public static void AddExportCall(this List<string> output, string method, params object[] args)
        {
            AddExportCallInternal(output, method, optional: false, args: args);
        }

        /// <summary>
        /// Null args are only allowed as a trailing run; they are dropped, so ("a", null) writes
        /// M("a").
        /// </summary>
        private static void AddExportCallInternal(this List<string> output, string method, bool optional, object[] args)
        {
            // ToString is taken per arg, so each value is written in its string form inside
            // quotes.
            var cargs = args.Select(x => x?.ToString()).ToList();
            var firstNull = cargs.IndexOf(null);
            var argList = cargs;
            if (firstNull != -1)
            {
                // If it's not the case that *all* of the args after the first null are null, then it will result in an exception being thrown on the GUI.
                if (!cargs.Skip(firstNull).All(x => x == null))
                    throw new Exception($"Invalid args list for method({method}): {cargs.ToCommaSeparatedString()}");
                argList = cargs.TakeWhile(x => x != null).ToList();

            }
            if (argList.Any())
            {
                // Example: method "M" with args 1 and "x" gives M("1", "x").
                output.Add($"{method}(\"{string.Join("\", \"", argList)}\")");
            }
            else if (!optional)
            {
                // With no args left, a non-optional call still writes M().
                output.Add($"{method}()");
            }
        }
    }
}
