using System;
using System.IO;
using System.Xml;

namespace BELROBEX.Common.Util
{
    public static class LogConfigurationReaderHelper
    {
        /// <summary>
        /// The folder the program's log files are written to: that of the first listener file of its
        /// loggingConfiguration section (relative to the program's folder), or the program's folder.
        /// </summary>
        public static string GetLogPath()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            XmlNode fileName = AppConfig.Load()?.Document.SelectSingleNode("configuration/loggingConfiguration/listeners/add[@fileName]/@fileName");
            if (fileName == null)
            {
                return baseDirectory;
            }

            string path = Environment.ExpandEnvironmentVariables(fileName.Value).Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetDirectoryName(Path.GetFullPath(Path.Combine(baseDirectory, path)));
        }
    }
}
