// Stand-in for the private profile functions of the Windows kernel32.dll (GetPrivateProfileString,
// GetPrivateProfileInt), which do not exist off Windows: they read the INI file in managed code by the
// Windows rules the callers rely on: section and key names ignore case, the first section and key of a
// name count, values are trimmed and lose their surrounding quotes, a missing file, section or key gives
// the default, lines starting with ';' are comments.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Kernel32
{
    public static class PrivateProfile
    {
        /// <summary>The value of the key, cut to size - 1 characters; the number of characters copied.</summary>
        public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
        {
            string value = Value(section, key, filePath) ?? def ?? "";
            value = value.Substring(0, System.Math.Min(value.Length, size - 1));
            retVal.Clear().Append(value);
            return value.Length;
        }

        /// <summary>
        /// With a null key: the key names of the section, each ended by a zero byte and the list by a second one;
        /// the number of bytes copied, not counting the last zero. With a key: its value, ended by a zero byte.
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string def, byte[] retVal, int size, string filePath)
        {
            string text = key == null
                ? string.Concat(Entries(section, filePath).Select(e => e.Key).Distinct(System.StringComparer.OrdinalIgnoreCase).Select(k => k + "\0"))
                : (Value(section, key, filePath) ?? def ?? "") + "\0";
            byte[] bytes = Encoding.Default.GetBytes(text);
            int count = System.Math.Min(bytes.Length, size - 1);
            System.Array.Copy(bytes, retVal, count);
            retVal[count] = 0;
            return key == null ? count : count - 1;
        }

        /// <summary>The leading decimal digits of the value; 0 for a value that is not a number or is negative.</summary>
        public static int GetPrivateProfileInt(string section, string key, int nDefault, string filePath)
        {
            string value = Value(section, key, filePath);
            if (value == null)
            {
                return nDefault;
            }
            string digits = new string(value.TakeWhile(char.IsDigit).ToArray());
            int number;
            return int.TryParse(digits, out number) ? number : 0;
        }

        private static string Value(string section, string key, string filePath)
        {
            return Entries(section, filePath).FirstOrDefault(e => string.Equals(e.Key, key, System.StringComparison.OrdinalIgnoreCase)).Value;
        }

        private static IEnumerable<KeyValuePair<string, string>> Entries(string section, string filePath)
        {
            if (!File.Exists(filePath))
            {
                yield break;
            }
            string current = null;
            bool seen = false;
            foreach (string raw in File.ReadAllLines(filePath, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.Contains("]"))
                {
                    if (current != null)
                    {
                        seen = true;
                    }
                    string name = line.Substring(1, line.IndexOf(']') - 1).Trim();
                    current = !seen && string.Equals(name, section, System.StringComparison.OrdinalIgnoreCase) ? name : null;
                }
                else if (current != null && line.Length > 0 && !line.StartsWith(";") && line.Contains("="))
                {
                    string value = line.Substring(line.IndexOf('=') + 1).Trim();
                    if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                    {
                        value = value.Substring(1, value.Length - 2);
                    }
                    yield return new KeyValuePair<string, string>(line.Substring(0, line.IndexOf('=')).Trim(), value);
                }
            }
        }
    }
}
