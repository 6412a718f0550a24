/*
 * Writes a text file named after the program version into the folder it is handed; the file holds
 * one line with the formatted version text.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class TxcareVersionProvider : IFileProvider
    {
        public void SaveFiles(string targetPath)
        {
            // Square brackets are removed for the file name only; the file content keeps them.
            var filename = Path.Combine(targetPath, "version_" + TxCareVersion.Replace("[", "").Replace("]", "") + ".txt");
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            using (TextWriter tw = new StreamWriter(filename))
            {
                tw.WriteLine("TXCare version: " + TxCareVersion);
                tw.Close();
            }
        }

        private string TxCareVersion
        {
            get
            {
                // Recomputed on each access from the assembly's file version and formatted by the
                // IBrand taken from the IoC container.
                var fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                return IoContainer.Container.GetInstanceOf<IBrand>().GetFormattedProgramVersionText(fvi);
            }
        }        
    }
}
