/*
 * Reads the database version and name from the database server when built. Each report object that
 * embeds it gets these two values.
 */
using BELROBEX.Common;

namespace BELROBEX.ReportServer
{
    public class TXCareBasicDataObject
    {
        public TXCareBasicDataObject()
        {
            MethodResult result;

            // Because this runs in the constructor, every new instance makes its own server call;
            // the result value decides whether dbInfo is read.
            BELROBEX.DatabaseServer.Databaseinformation dbInfo = TXCare_Script.PythonTXCare.Context.WcfDatabaseServerClient.GetDatabaseinformation(new Cookie(), out result);

            if (result.Success)
            {
                TXCareVersion = dbInfo.DatabaseVersion;
                DataBaseName = dbInfo.DatabaseName;
            }
            else
            {
                // On failure both values become empty strings, not null.
                TXCareVersion = string.Empty;
                DataBaseName = string.Empty;
            }
        }

        public string TXCareVersion { get; set; }

        public string DataBaseName { get; set; }

        /// <summary>
        /// This is never set here, so it stays null until a caller assigns it.
        /// </summary>
        public string ReportFileName { get; set; }
    }
}
