/*
 * Builds one semicolon-separated CSV line from a sequence of text fields, flattening line breaks
 * and quoting the fields that need it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BELROBEX.Common.Util
{
    public class CsvHandling
    {
        public static string BuildCsvLine(IEnumerable<string> fields)
        {
            StringBuilder sb = new StringBuilder();
            const string SeparatorChar = ";";
            const string StringQualifier = "\""; // " = StringQualifier
            bool first = true;
            foreach (string value in fields)
            {
                // A separator goes before every field except the first.
                if (!first)
                {
                    sb.Append(SeparatorChar);
                }
                first = false;
                // Null or empty fields add nothing but still get their separator: ["x", null, "y"]
                // gives x;;y.
                if (!string.IsNullOrEmpty(value))
                {
                    string field = value;
                    // remove linebreaks.
                    field = field.Replace("\r\n", " ");
                    field = field.Replace("\n\r", " ");
                    field = field.Replace("\r", " ");
                    field = field.Replace("\n", " ");
                    // Fields containing a quote or a semicolon are wrapped in quotes with inner
                    // quotes doubled: a;b"c becomes "a;b""c".
                    if (field.Contains(StringQualifier) || field.Contains(SeparatorChar))
                    {
                        field = field.Replace(StringQualifier, StringQualifier + StringQualifier);
                        sb.Append(StringQualifier);
                        sb.Append(field);
                        sb.Append(StringQualifier);
                    }
                    else
                    {
                        sb.Append(field);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
