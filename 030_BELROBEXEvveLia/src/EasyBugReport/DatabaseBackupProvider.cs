/*
 * Backs up the local configuration database into the folder it is handed, using the dashboard's
 * local connection settings and a fixed backup label.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class DatabaseBackupProvider : IFileProvider
    {
        public void SaveFiles(string targetPath)
        {
            var lconn = DashBoardVM.GetLocalConnectionSettings();
            var cda = new ConfigDbAccess();
            var result = MethodResult.OK;
            cda.BackupDatabase(lconn.ToConnectionString(), targetPath, "Bug report backup", ref result, false);
        }
    }
}
