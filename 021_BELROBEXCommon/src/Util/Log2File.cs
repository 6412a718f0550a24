using System;
using System.IO;
using System.Text;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Writes trace files (such as the wizard step files) with a timestamp in their name. Callers
    /// take Locker around a write so that files of concurrent calls are written one at a time.
    /// </summary>
    public static class Log2File
    {
        public static readonly object Locker = new object();

        /// <summary>
        /// Writes the content to basePath\subDirectory\yyyyMMdd_HHmmss_fff_name.extension (UTF-8),
        /// creating the folder. Without a base path (tracing not set up) nothing is written.
        /// </summary>
        public static void Write2FileWithTimestamp(string name, string content, string basePath, string subDirectory, string extension)
        {
            if (string.IsNullOrEmpty(basePath))
                return;
            var directory = Path.Combine(basePath, subDirectory);
            Directory.CreateDirectory(directory);
            var fileName = string.Format("{0:yyyyMMdd_HHmmss_fff}_{1}{2}", DateTime.Now, name, extension);
            File.WriteAllText(Path.Combine(directory, fileName), content, Encoding.UTF8);
        }
    }
}
