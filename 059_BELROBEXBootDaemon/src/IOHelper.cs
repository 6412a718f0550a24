using System;
using System.IO;

namespace BELROBEX.BootDaemon
{
    public interface IIOHelper
    {
        void DeleteFilesOlderThan(DateTime date, string directory);
    }

    public class IOHelper : IIOHelper
    {
        /// <summary>
        /// Deletes the files of the folder (not its subfolders) created before the date; a folder
        /// that does not exist holds none.
        /// </summary>
        public void DeleteFilesOlderThan(DateTime date, string directory)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(directory))
            {
                if (File.GetCreationTime(file) < date)
                {
                    File.Delete(file);
                }
            }
        }
    }
}
