/*
 * Carries a backup file and a database name as two settable strings.
 */
namespace BELROBEX.EvveLia
{
   public class MyDatabaseRestoreWorkerContext
   {
      public string BackupFile { get; set; }

      public string DatabaseName { get; set; }
   }
}
