using System;
using System.Text;
using System.Text.RegularExpressions;

namespace BELROBEX.Common
{
    /// <summary>
    ///  String extensions Class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns argument of type object as T type
        /// </summary>
        /// <typeparam name="T">The intended type for the return value</typeparam>
        /// <param name="sourceValue"></param>
        /// <returns></returns>
        public static T ToType<T>(this object sourceValue)
        {
            return (T)Convert.ChangeType(sourceValue, typeof(T));
        }

        /// <summary>
        /// Returns the string as T type
        /// </summary>
        /// <typeparam name="T">The intended type for the return value</typeparam>
        /// <param name="sourceValue"></param>
        /// <returns></returns>
        public static T Parse<T>(this string sourceValue)
        {
            Type type = typeof(T);

            if (type.IsEnum)
            {
                // Enum names match case-insensitively here. The overload taking a provider matches
                // them case-sensitively.
                return (T)Enum.Parse(type, sourceValue, true);
            }

            // ChangeType throws when the string cannot be converted to T.
            return (T)Convert.ChangeType(sourceValue, typeof(T));
        }

        /// <summary>
        /// Returns the string as T type using the specified format provider
        /// </summary>
        /// <typeparam name="T">The intended type for the return value</typeparam>
        /// <param name="sourceValue"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static T Parse<T>(string sourceValue, IFormatProvider provider)
        {
            Type type = typeof(T);

            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, sourceValue);
            }

            return (T)Convert.ChangeType(sourceValue, typeof(T), provider);
        }

        /// <summary>
        /// This method replaces each char of string to be replaced (charsToReplace) with the replaceWith string.
        /// </summary>
        /// <param name="sourceString">The source string where the replacement is done.</param>
        /// <param name="charsToReplace">Each string char that is to be replaced.</param>
        /// <param name="replaceWith">The string that will be used for replacement.</param>
        /// <returns>String of the replacement result.</returns>
        public static string MultiReplace(this string sourceString, string[] charsToReplace, string replaceWith)
        {
            var res= sourceString;
            foreach (var c in charsToReplace)
            {
                // Entries are applied in array order, so text produced by an earlier replacement
                // can be matched by a later entry.
                res = res.Replace(c, replaceWith);
            }

            return res;
        }

        /// <summary>
        /// Standard String.Replace does not have the StringComparison option which is
        /// a must when doing replace string by string in a Case-Insensitive way.
        /// </summary>
        /// <param name="originalString">Original string.</param>
        /// <param name="oldValue">String to be replaced.</param>
        /// <param name="newValue">String to replace with.</param>
        /// <param name="comparisonType">String comparison type.</param>
        /// <returns>String after the replacement.</returns>
        public static string Replace(this string originalString, string oldValue, string newValue, StringComparison comparisonType)
        {
            int startIndex = 0;

            while (true)
            {
                startIndex = originalString.IndexOf(oldValue, startIndex, comparisonType);
                if (startIndex == -1)
                {
                    break;
                }

                // Each match is spliced out and newValue spliced in, so the string is rebuilt per
                // occurrence. Example: "aXbx" with oldValue "x", newValue "yy" and
                // OrdinalIgnoreCase gives "ayybyy".
                originalString = originalString.Substring(0, startIndex) + newValue +
                                 originalString.Substring(startIndex + oldValue.Length);

                // Scanning resumes after the inserted text, so a newValue that itself contains
                // oldValue is never matched again and the loop cannot restart inside it.
                startIndex += newValue.Length;
            }

            return originalString;
        }


        /// <summary>
        /// Checks if the used IPaddress is empty e.g. 0.0.0.0 or equals null
        /// </summary>
        /// <param name="textToCheck">string to check</param>
        /// <returns>true ir false</returns>
        public static bool IsEmptyIPAddress(this string textToCheck)
        {
            // A null address counts as empty, as does one starting with two dots.
            var str = textToCheck == null ? string.Empty : textToCheck.Trim();

            return string.IsNullOrEmpty(str) || str.Equals("0.0.0.0") || str.StartsWith("..");
        }
 
        /// <summary>
        /// Checks if the used Text is a valid IPAddress including a valid subnetmask and without subnet bits.
        /// </summary>
        /// <param name="textToCheck">string to check</param>
        /// <returns>true or false</returns>
        public static bool IsValidIPAddress(this string textToCheck)
        {
            // textToCheck must not be null, since Trim is called on it directly.
            var str = textToCheck.Trim();

            var methodResult = new MethodResult();
            IPAddressHelper.FromString(str, ref methodResult);
            return methodResult.Success;
        }

        /// <summary>
        /// Checks if the used Text is a valid IPAddress including a valid subnetmask and without subnet bits.
        /// </summary>
        /// <param name="textToCheck">string to check</param>
        /// <param name="checkSubnetMask">Should the subnetmask be checked?</param>
        /// <returns>true or false</returns>
        public static bool IsValidIPAddress(this string textToCheck, bool checkSubnetMask)
        {
            var str = textToCheck.Trim();

            var methodResult = new MethodResult();
            if (checkSubnetMask)
            {
                IPAddressHelper.FromString(str, ref methodResult);
            }
            else
            {
                IPAddressHelper.FromStringNoSuffix(str, ref methodResult);
            }
            return methodResult.Success;
        }

        /// <summary>
        /// Checks if the used string is equal to the helper pattern "^[a-zA-Z0-9!@#$%^&*]*$".
        /// </summary>
        /// <param name="textToCheck">The used string to check.</param>
        /// <returns>Returns true if the trimmed string matches the pattern else return false</returns>
        public static bool IsAlphanumericOnly(this string textToCheck)
        {
            var str = textToCheck.Trim();

            // The * quantifier lets an empty or whitespace-only string match. Surrounding
            // whitespace is ignored because of the Trim.
            return Regex.Match(str, "^[a-zA-Z0-9!@#$%^&*]*$").Success;
        }

        /// <summary>
        /// Checks if the ip has a subnetmask 
        /// </summary>
        /// <param name="textToCheck">The used string to check.</param>
        /// <returns>Returns true or false</returns>
        public static bool HasSubnetMask(this string textToCheck)
        {
            var str = textToCheck.Trim();
            var methodResult = new MethodResult();
            var ipObj = IPAddressHelper.FromString(str, ref methodResult);
            // FromString returns null when the text cannot be parsed.
            if (ipObj == null)
            {
                return false;
            }
            if (ipObj.SubnetMask.ToString() == string.Empty)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// function to check if a string contains extended charaters
        /// </summary>
        /// <param name="inputString">Specifies the string that should tested</param>
        /// <returns>true or false depending on the result of the check</returns>
        public static bool ContainsExtendedCharacters(this string inputString)
        {
            var extendedCharcodePage = Encoding.ASCII.EncodingName;
            // Create an encoding that drops the characters it cannot encode
            var targetEncod = Encoding.GetEncoding(extendedCharcodePage, new EncoderReplacementFallback(string.Empty),
                new DecoderExceptionFallback());
            // Carry out the encoding
            var encodeBytes = Encoding.Convert(Encoding.UTF8, targetEncod, Encoding.UTF8.GetBytes(inputString));

            var outputString = Encoding.ASCII.GetString(encodeBytes);

            if (inputString != outputString)
            {
                // Logs at error level before returning true.
                Logging.Write(KnownTracer.Common, TracingLevel.Error,string.Format("String contains extended Characters: {0}", inputString));
                return true;
            }

            return false;
            
        }

        public static string Repeat(this string input, int amount)
        {
            var retVal = string.Empty;

            // An amount of zero or less gives an empty string.
            for (var i = 0; i < amount; i++)
            {
                retVal += input;
            }
            return retVal;
        }

        public static int ToInt(this string input)
        {
            // The -1 default means an input of "-1" cannot be told apart from a failed parse.
            return ToInt(input, -1);
        }

        public static int ToInt(this string input, int defaultValue)
        {
            int result;
            // TryParse also returns false for null, so null yields defaultValue.
            if (!int.TryParse(input, out result))
            {
                return defaultValue;
            }
            return result;
        }

        public static long ToLong(this string input)
        {
            return ToLong(input, -1L);
        }

        public static long ToLong(this string input, long defaultValue)
        {
            long result;
            if (!long.TryParse(input, out result))
            {
                return defaultValue;
            }
            return result;
        }

        public static bool EqualsIgnoreCase(this string input, string otherValue)
        {
            return string.Equals(input, otherValue, StringComparison.OrdinalIgnoreCase);
        }

        public static string ToStringOrEmpty(this object input)
        {
            return input != null ? input.ToString() : string.Empty;
        }

        public static string GetPartFromRowIndex(this string rowindex, int startPartIndex, int endPartIndex)
        {
            var resultValue = string.Empty;
            // The split count endPartIndex+2 keeps any segments after endPartIndex joined in one
            // final piece that the loop never reads. Example: "1.2.3.4.5" with parts 1 to 2 splits
            // into "1","2","3","4.5" and returns "2.3".
            var splitRowIndex = rowindex.Split(new[] {'.'}, endPartIndex+2);
          
            for (var i = startPartIndex; i <= endPartIndex && i < splitRowIndex.Length; i++)
            {
                resultValue = resultValue + splitRowIndex[i] + ".";
            }

            // Removes the trailing dot. startPartIndex must point at an existing segment,
            // otherwise nothing was appended and Substring(0, -1) throws.
            return resultValue.Substring(0, resultValue.Length - 1);
        }



        /// <summary>
        /// Trims <see cref="input"/> value to maximum of <see cref="maxLength"/> length
        /// </summary>
        /// <param name="input">String to be trimmed</param>
        /// <param name="maxLength">Trim length</param>
        /// <returns>The input value trimmed to maxLength characters</returns>
        public static string Truncate(this string input, int maxLength)
        {
            // maxLength must not be negative, or Substring throws once the input is longer than
            // it.
            if (input.Length > maxLength) return input.Substring(0, maxLength);

            return input;
        }





    }
}
