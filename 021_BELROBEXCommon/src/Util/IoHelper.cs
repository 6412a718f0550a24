using System.IO;

namespace BELROBEX.Common.Util
{
    public static class IoHelper
    {
        /// <summary>
        /// Deletes the folder with everything in it, read-only files included.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(path, true);
        }
    }
}
