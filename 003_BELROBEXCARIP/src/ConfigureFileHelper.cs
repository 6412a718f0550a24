/*
 * Reads settings from one INI file whose path is fixed when the object is built. It can read a
 * single string value, a non-negative integer value, or a whole section turned into a
 * name-to-integer map. On Windows each read goes straight to the kernel32 profile functions;
 * elsewhere the same calls go to Kernel32.PrivateProfile. The object keeps no values between
 * calls, only the path, so every method reads through the profile functions again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using BELROBEX.Common;

namespace BELROBEX.CARIP
{
    public class ConfigureFileHelper: IConfigureFileHelper //读ini文件
    {
        /// <summary>
        /// Path handed to every profile call; it is set only in the constructor.
        /// </summary>
        private string sPath; 
        // kernel32 is there on Windows only: elsewhere its profile functions are read in managed code.
        private static readonly bool win32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Byte-buffer overload used by ReadMappings. That result is a run of null-terminated
        /// names, and a StringBuilder would stop at the first null.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,string def, byte[] retVal, int size, String filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,string key,string def, StringBuilder retVal, int size, String filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string section, string key, int nDefault, string filePath);

        [DllImport("kernel32")]
        private static extern uint GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);

        // Read data from an INI file
        public ConfigureFileHelper(string path)
        {
            this.sPath = path;
        }

        public string ReadValue(string section, string key)
        {
            // Capacity and size 255 leave room for at most 254 characters plus the terminator, so
            // a longer value comes back cut. A missing key yields the empty default.
            StringBuilder temp = new StringBuilder(255);
            if (win32)
                GetPrivateProfileString(section, key, "", temp, 255, sPath);
            else
                Kernel32.PrivateProfile.GetPrivateProfileString(section, key, "", temp, 255, sPath);
            return temp.ToString();
        }

        // Read the value of key from a particular section with int type.
        public int ReadIntValue(string section, string key)
        { 
            int value = win32 ? GetPrivateProfileInt(section, key, 0, sPath) : Kernel32.PrivateProfile.GetPrivateProfileInt(section, key, 0, sPath);
            // Negative values are turned into 0, so 0 stands for a missing, zero or negative value
            // alike; for example, -5 gives 0.
            if (value > 0)
                return value;
            return 0;
        }

        public void ReadMappings(string section, Dictionary<string, int> mapping)
        {
            const int BufferSize = 65535;
            Byte[] buffer = new Byte[BufferSize];
            int bytesReturned = 0;

            // A null key asks for every key name in the section, each ending in a zero byte. The
            // size passed is GetUpperBound(0), which is 65534, one less than the buffer length.
            // The count returned bounds the scan that follows.
            bytesReturned = win32 ? GetPrivateProfileString(section, null, null, buffer, (buffer.GetUpperBound(0)), sPath) : Kernel32.PrivateProfile.GetPrivateProfileString(section, null, null, buffer, (buffer.GetUpperBound(0)), sPath);
            GetStringsFromBuffer(section, buffer, bytesReturned, mapping);
        }

        private void GetStringsFromBuffer(string section, Byte[] buffer, int bufLen, Dictionary<string, int> mapping)
        {
            // The caller's dictionary is emptied first, so an empty or missing section leaves it
            // empty.
            mapping.Clear();
            //Verify that the buffer has data in it
            if (bufLen != 0)
            {
                int start = 0;
                int nValue = 0;
                string strKey = string.Empty;

                for (int i = 0; i < bufLen; i++)
                {
                    // A zero byte ends a name, and zero-length runs are skipped; for example, the
                    // bytes A,0,B,C,0 with bufLen 5 give the keys A and BC.
                    if (buffer[i] == 0 && ((i - start) > 0))
                    {
                        strKey = Encoding.GetEncoding(0).GetString(buffer, start, i - start);
                        // Each key gets its own integer read, and values at or below zero are
                        // stored as 0.
                        nValue = win32 ? GetPrivateProfileInt(section, strKey, 0, sPath) : Kernel32.PrivateProfile.GetPrivateProfileInt(section, strKey, 0, sPath);
                        try
                        {
                            if (nValue > 0)
                                mapping.Add(strKey, nValue);
                            else
                                mapping.Add(strKey, 0);
                        }
                        catch (ArgumentException)
                        {
                            // Dictionary.Add throws on a repeated key, so the first value stays
                            // and the repeat is only logged.
                            Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "Multiple mapping with Key:[{0}] for section:[{1}] exists.", strKey, section);
                        }

                        start = i + 1;
                    }
                }
            }
        }
    }
}
