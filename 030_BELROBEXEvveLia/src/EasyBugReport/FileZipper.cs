/*
 * Builds the bug report zip. Every registered provider writes into a fresh temp folder, in
 * registration order. The folder is then zipped recursively and deleted, whether or not that
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using BELROBEX.IocContainer;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class FileZipper
    {
        private readonly List<IFileProvider> fileProviders = new List<IFileProvider>();

        public void Save(string targetZipFileName)
        {
            // The timestamp has one-second resolution; an existing folder with that name is reused
            // rather than replaced.
            var targetFolderPath = Path.Combine(Path.GetTempPath(), "txcare-logging-copy-" + DateTime.Now.ToString("ddMMMyyyy_HHmmss"));
            if (!Directory.Exists(targetFolderPath))
            {
                Directory.CreateDirectory(targetFolderPath);
            }

            try
            {
                foreach (var provider in fileProviders)
                {
                    provider.SaveFiles(targetFolderPath);
                }

                ZipDirectoryContents(targetFolderPath, targetZipFileName);
            }
            finally
            {
                // Cleanup errors are only logged, so they never hide a provider or zip exception
                // coming out of the try.
                try
                {
                    Directory.Delete(targetFolderPath, true);
                }
                catch (Exception e)
                {
                    Common.Logging.Write(Common.KnownTracer.GUI, Common.TracingLevel.Error, $"Exception during save!{Environment.NewLine}{e}");
                }
            }
        }

        private static void ZipDirectoryContents(string sourceDir, string zipFileName)
        {
            var zipper = new FastZip();
            // Zips recursively; the file filter -\.zip leaves out .zip files, and the directory
            // filter is empty.
            zipper.CreateZip(zipFileName, sourceDir, true, @"-\.zip", string.Empty);
        }

        public void AddFileProvider(IFileProvider provider)
        {
            this.fileProviders.Add(provider);
        }
    }
}
