/*
 * Builds comparable style keys that round-trip through invariant-culture text. ItemStyleId wraps
 * one key object and ConnectorStyleId wraps a from/to pair. Each key is written as its TypeCode
 * name, the numeric list separator and its value, and is parsed back with Convert.ChangeType.
 * StringEscapeHelper joins and splits the connector's two encoded keys on ';'. It escapes
 * separators inside a key with a backslash so that the split lands on the right boundary.
 */
using System;
using System.Globalization;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
    public sealed class ItemStyleId : EquatableObject<ItemStyleId> {
        /// <summary>
        /// Compared with object.Equals, so ids built from the int 5 and the long 5L are not equal.
        /// </summary>
        readonly object Key;

        public static ItemStyleId Parse(string val) {
            IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture;
            new Tokenizer(val, formatProvider); // check numeric list separator validity
            return new ItemStyleId(ParseCore(val, formatProvider));
        }
        /// <summary>
        /// Splits at the first unescaped separator. The left part must name a TypeCode member and
        /// the right part is converted to that type, so Int32, the separator and 42 yield a boxed
        /// int 42.
        /// </summary>
        internal static object ParseCore(string value, IFormatProvider formatProvider) {
            var result = StringEscapeHelper.Split(value, Tokenizer.GetNumericListSeparator(formatProvider));
            var typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), result.Item1);
            return Convert.ChangeType(result.Item2, typeCode, formatProvider);
        }
        internal static string ObjectToString(object obj) {
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;
            // The runtime type's TypeCode name comes first so that ParseCore can restore the same
            // type; an int 7 becomes Int32, then the separator, then 7.
            return ((TypeCode)Type.GetTypeCode(obj.GetType())).ToString() + Tokenizer.GetNumericListSeparator(formatProvider) + Convert.ToString(obj, formatProvider);
        }
        public ItemStyleId(object key) {
            Guard.ArgumentNotNull(key, "key");
            Key = key;
        }

        public override string ToString() {
            return ObjectToString(Key);
        }
        protected override bool Equals(ItemStyleId other) {
            return Equals(Key, other.Key);
        }
        public override int GetHashCode() {
            // Equal keys give equal hashes, which keeps this consistent with Equals.
            return Key.GetHashCode();
        }
    }

    public sealed class ConnectorStyleId : EquatableObject<ConnectorStyleId> {
        const char Separator = ';';
        readonly object FromKey;
        readonly object ToKey;

        public static ConnectorStyleId Parse(string val) {
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;
            // Splits on the first ';' not preceded by a backslash; each half is unescaped before
            // its key is parsed.
            var keys = StringEscapeHelper.Split(val, Separator);
            return new ConnectorStyleId(ItemStyleId.ParseCore(keys.Item1, formatProvider), ItemStyleId.ParseCore(keys.Item2, formatProvider));
        }
        public ConnectorStyleId(object fromKey, object toKey) {
            Guard.ArgumentNotNull(fromKey, "fromKey");
            Guard.ArgumentNotNull(toKey, "toKey");
            FromKey = fromKey;
            ToKey = toKey;
        }

        public override string ToString() {
            // Each encoded key has its ';' characters escaped before the two are joined, so a
            // string key containing ';' is not mistaken for the boundary when Parse splits it.
            return StringEscapeHelper.EscapeString(ItemStyleId.ObjectToString(FromKey), Separator) + Separator + StringEscapeHelper.EscapeString(ItemStyleId.ObjectToString(ToKey), Separator);
        }
        protected override bool Equals(ConnectorStyleId other) {
            return Equals(FromKey, other.FromKey) && Equals(ToKey, other.ToKey);
        }
        public override int GetHashCode() {
            // Equal pairs get equal hashes; a swapped pair hashes the same but still compares
            // unequal.
            return FromKey.GetHashCode() ^ ToKey.GetHashCode();
        }
    }

    static class StringEscapeHelper {
        const char Escaper = '\\';
        /// <summary>
        /// Finds the first separator whose previous character is not the escape. For example,
        /// "a\;b;c" with ';' splits at index 4 into "a;b" and "c" after unescaping.
        /// </summary>
        internal static Tuple<string, string> Split(string s, char separator) {
            var splitedIndex = -1;
            char prevChar = '\0';
            var i = 0;
            foreach (var c in s) {
                if (c == separator && prevChar != Escaper) {
                    splitedIndex = i;
                    break;
                }
                prevChar = c;
                i++;
            }
            return Tuple.Create(UnescapeString(s.Substring(0, splitedIndex), separator), UnescapeString(s.Substring(splitedIndex + 1), separator));
        }
        internal static string EscapeString(string s, char separator) {
            // UnescapeString reverses exactly this replacement of each separator by backslash plus
            // separator.
            return s.Replace(separator.ToString(), Escaper.ToString() + separator);
        }
        static string UnescapeString(string s, char separator) {
            return s.Replace(Escaper.ToString() + separator, separator.ToString());
        }
    }
}
