/*
 * Copies a fixed list of files into the folder it is handed, flattened to their bare file names.
 */
using System.IO;
using System.Linq;
using BELROBEX.Common.Extensions;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class FileProvider : IFileProvider
    {
        private readonly string[] files;

        public FileProvider(params string[] files)
        {
            this.files = files.NonNulls().ToArray();
        }

        public void SaveFiles(string targetPath)
        {
            foreach (var sourceFile in files)
            {
                var filename = Path.GetFileName(sourceFile);
                // No overwrite is requested, so a name that is already in the target folder makes
                // File.Copy throw.
                File.Copy(sourceFile, Path.Combine(targetPath, filename));
            }
        }
    }
}
