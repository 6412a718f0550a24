/*
 * Copies the System Logging folder, found at ..\Logging relative to the working directory,
 * recursively into the folder it is handed. Its subfolder structure is kept.
 */
using System.IO;
using BELROBEX.Common;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class LoggingProvider : IFileProvider
    {
        public void SaveFiles(string targetPath)
        {
            string path = Path.Combine(Directory.GetCurrentDirectory(), "..", "Logging", "System Logging");
            // A missing folder is logged and skipped, so the report is still produced without
            // logs.
            if (!Directory.Exists(path))
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ReportBugReport Logging folder not found: " + Path.GetFullPath(path) + ".");
                return;
            }

            CopyAll(path, targetPath);
        }

        private void CopyAll(string source, string target)
        {
            var sourceFolder = new DirectoryInfo(source);
            var targetFolder = new DirectoryInfo(target);
            CopyAll(sourceFolder, targetFolder);
        }

        private void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            foreach (var fi in source.GetFiles())
            {
                // Overwrites, since the target may already hold a file with the same name.
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            foreach (var sourceSubDirectory in source.GetDirectories())
            {
                // CreateSubdirectory also returns a folder that already exists, and the recursion
                // then copies its contents.
                var targetSubDirectory = target.CreateSubdirectory(sourceSubDirectory.Name);
                CopyAll(sourceSubDirectory, targetSubDirectory);
            }
        }
    }
}
