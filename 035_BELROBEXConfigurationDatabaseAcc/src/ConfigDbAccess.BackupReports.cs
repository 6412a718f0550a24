/*
 * Reads and writes the configuration database: link-table rows between network elements and
 * connections or services, a tree of network elements built from the cached element table, file
 * backups and restores of the MySQL database, and report rows with their links and schedule
 * action. Most methods take a contextId, get a context through GetDatabaseContext, and go on only
 * when the ref MethodResult is still successful and the context is not null. Changes are queued
 * with InsertOnSubmit or DeleteOnSubmit and written by one SubmitChanges per call. Exceptions are
 * not rethrown: they become error codes on the shared MethodResult and an error log line, and the
 * method returns its fallback value. Backup and restore skip the context and work from a raw
 * connection string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavanex.Linq;
using Devart.Data.Linq;
using Devart.Data.MySql;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.CommonDatabaseAccess;
using System.Xml.Serialization;
using System.Data.Common;
using System.IO;
using System.Security.Cryptography;
using BELROBEX.IocContainer;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// A connectionId of 0 selects unlink; any other value inserts a new link row without
        /// checking for an existing one. Both branches commit through the single SubmitChanges
        /// after the if.
        /// </summary>
        public void LinkUnlinkNetworkElementConnection(int contextId, int networkElementId, int connectionId, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            // Called before the try, so an exception thrown here reaches the caller instead of the
            // catch below; an error it records in result makes the method do nothing.
            var uc = GetDatabaseContext(contextId, ref result);
            try
            {
                if (result.Success && (uc != null))
                {
                    if (connectionId != 0)
                    {
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkNetworkElementConnection, Link action start, contextId: {0}", contextId);
                        var link = new Belrobex_Lt_Networkelements_Connection();
                        link.Lnk_Belrobex_Connections = connectionId;
                        link.Lnk_Belrobex_NetworkElements = networkElementId;
                        uc.Belrobex_Lt_Networkelements_Connections.InsertOnSubmit(link);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkNetworkElementConnection, UnLink action start, getting list, contextId: {0}", contextId);

                        // The filter uses only the network element, so the row removed is the
                        // first link of that element whatever connection it points to. Count() and
                        // the later ToList() each run the query.
                        var unlink = uc.Belrobex_Lt_Networkelements_Connections.Where(c => c.Lnk_Belrobex_NetworkElements == networkElementId);
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkNetworkElementConnection, UnLink action start, got list, entries: {0}", unlink.Count());
                        // When the element has no link row, indexing the empty list throws
                        // ArgumentOutOfRangeException, which the catch turns into
                        // generalExceptionInMethod.
                        var item = unlink.ToList()[0];
                        uc.Belrobex_Lt_Networkelements_Connections.DeleteOnSubmit(item);
                    }
                    uc.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkNetworkElementConnection: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkUnlinkNetworkElementConnection", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkUnlinkNetworkElementConnection : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writes to the same network-element/connection link table as
        /// LinkUnlinkNetworkElementConnection and stores accessExternalLanId in its connection
        /// column; 0 selects unlink, which removes the element's first link row.
        /// </summary>
        public void LinkUnlinkNetworkElementAccessExternalLan(int contextId, int networkElementId, int accessExternalLanId, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            var uc = GetDatabaseContext(contextId, ref result);
            try
            {
                if (result.Success && (uc != null))
                {
                    if (accessExternalLanId != 0)
                    {
                        var link = new BELROBEX.ConfigurationDatabaseAccess.Belrobex_Lt_Networkelements_Connection();
                        link.Lnk_Belrobex_Connections = accessExternalLanId;
                        link.Lnk_Belrobex_NetworkElements = networkElementId;
                        uc.Belrobex_Lt_Networkelements_Connections.InsertOnSubmit(link);
                    }
                    else
                    {
                        // As in the method above, an element without any link row makes the [0]
                        // index throw, and the catch reports it.
                        var unlink = uc.Belrobex_Lt_Networkelements_Connections.Where(c => c.Lnk_Belrobex_NetworkElements == networkElementId);
                        var item = unlink.ToList()[0];
                        uc.Belrobex_Lt_Networkelements_Connections.DeleteOnSubmit(item);
                    }
                    uc.SubmitChanges();
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkNetworkElementExternalLan: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkUnlinkNetworkElementExternalLan", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkUnlinkNetworkElementExternalLan : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Returns the key of the link row for a link request: the new row's key or the key of an
        /// existing matching row. An unlink, an unusable context or an exception returns 0.
        /// </summary>
        public int LinkUnlinkNetworkElementandService(int contextId, int networkElementId, int serviceId, bool link, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            var uc = GetDatabaseContext(contextId, ref result);
            int nel4Key = 0;
            Belrobex_Lt_Networkelements_Service newEntry = new Belrobex_Lt_Networkelements_Service();
            try
            {
                if (result.Success && (uc != null))
                {                    
                    var nel4Entry = new List<Belrobex_Lt_Networkelements_Service>();
                    // While IsMeasuredModelSerializing is set, no lookup runs and the list stays
                    // empty, so a link always inserts a new row and an unlink deletes nothing.
                    if (!IsMeasuredModelSerializing)
                    {
                        nel4Entry = uc.Belrobex_Lt_Networkelements_Services.Where(c => c.Lnk_Belrobex_NetworkElements == networkElementId && c.Lnk_Belrobex_Services == serviceId).ToList();
                    }
                    if (link)
                    {
                        // An insert happens only when no row with this element and service exists,
                        // which keeps the pair from being duplicated by repeated link calls.
                        if (nel4Entry.Count == 0)
                        {
                            newEntry.Lnk_Belrobex_Services = serviceId;
                            newEntry.Lnk_Belrobex_NetworkElements = networkElementId;
                            uc.Belrobex_Lt_Networkelements_Services.InsertOnSubmit(newEntry);
                        }
                        else
                        {
                            // With an existing pair, nothing is queued and the key of the first
                            // match is copied so the caller still gets a valid key.
                            newEntry.Belrobex_LT4_Id = nel4Entry[0].Belrobex_LT4_Id;
                        }
                    }
                    else
                    {
                        // Every matching row is deleted, so duplicate pairs are removed together;
                        // no match means SubmitChanges has nothing to write.
                        foreach (var item in nel4Entry)
                        {
                            uc.Belrobex_Lt_Networkelements_Services.DeleteOnSubmit(item);
                        }
                    }
                    uc.SubmitChanges();
                    if (link)
                    {
                        nel4Key = newEntry.Belrobex_LT4_Id;
                    }
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkNetworkElementandService: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
                // Reached also when the context was unusable, in which case nel4Key is still 0.
                return nel4Key;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkUnlinkNetworkElementandService", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkUnlinkNetworkElementandService : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }

            return nel4Key;
        }

        /// <summary>
        /// Passing a null type collection turns off the unknown-type filter, so every element of
        /// the component is built; the unknown list is discarded.
        /// </summary>
        public NetworkElement GetModelFromNetworkTable(int contextId, int emId, ref MethodResult result)
        {
            List<Tuple<int, string, AddressType>> unknownElements;
            return GetModelFromNetworkTable(null, contextId, emId, out unknownElements, ref result);
        }

        /// <summary>
        /// Builds a tree under an unnamed root NetworkElement from the rows of component emId.
        /// Elements whose type name the collection does not contain are skipped and reported
        /// through unknownElements as id, type name and address type. On an exception the result is
        /// null and the error is in result.
        /// </summary>
        public NetworkElement GetModelFromNetworkTable(IRegisteredTypeCollection registeredTypeCollection, int contextId, int emId, out List<Tuple<int, string, AddressType>> unknownElements, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            var networkElement = new NetworkElement();
            unknownElements = new List<Tuple<int, string, AddressType>>();
            try
            {
                // Eagerly loads type, address type and its description with each element, since
                // every row dereferences that chain below.
                DataLoadOptions dl = new DataLoadOptions();
                dl.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                dl.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                dl.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                // The table comes from CacheManager rather than from a fresh context query.
                var table = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, dl, ref result);

                // Rows are visited in ascending id order and keyed by id so a parent can be looked
                // up directly when it has not been visited yet.
                var nels = table.Where(i => i.Lnk_Belrobex_Components == emId).OrderBy(i => i.NetworkElement_Id).ToDictionary(k => k.NetworkElement_Id);

                var processedObjects = new Dictionary<int, NetworkElement>();

                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetModelFromNetworkTable found {0} entries", nels.Count);

                foreach (var value in nels.Values)
                {
                    // The address-type description text must match an AddressType member name;
                    // otherwise Enum.Parse throws and the whole call returns null.
                    var addressType = (AddressType)Enum.Parse(typeof(AddressType), value.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr);
                    var typeName = value.Belrobex_Networkelement_Type.NetworkElement_Type_Descr;
                    // A skipped element is never placed in processedObjects, so an element whose
                    // parent was skipped here builds that parent again in the branch further down.
                    if (registeredTypeCollection != null && !registeredTypeCollection.ContainsType(typeName))
                    {
                        unknownElements.Add(new Tuple<int, string, AddressType>(value.NetworkElement_Id, typeName, addressType));
                        continue;
                    }
                    NetworkElement child;
                    // An element may already exist here because a child with a lower id created it
                    // as a parent; reusing it keeps the children attached earlier.
                    if (!processedObjects.ContainsKey(value.NetworkElement_Id))
                    {
                        // NetworkElement_XtranId.Value throws when the column is null, which ends
                        // the whole build through the catch.
                        child = new NetworkElement(value.NetworkElement_Name, value.NetworkElement_Number, addressType
                            , typeName, value.NetworkElement_XtranId.Value, value.NetworkElement_Id);
                        processedObjects.Add(value.NetworkElement_Id, child);
                    }
                    else
                    {
                        child = processedObjects[value.NetworkElement_Id];
                    }                    
                    // A row without a parent goes directly under the root; a row with a parent
                    // goes under the existing parent object or one created now.
                    if (!value.Lnk_Belrobex_NetworkElements.HasValue)
                    {
                        networkElement.AddToChildren(child, ref result);
                    }
                    else if (processedObjects.ContainsKey(value.Lnk_Belrobex_NetworkElements.Value))
                    {
                        processedObjects[value.Lnk_Belrobex_NetworkElements.Value].AddToChildren(child, ref result);
                    }
                    else //parent not yet in processed objects
                    {
                        // Example: ids 1 (no parent), 2 (parent 5), 5 (parent 1). At id 2, element
                        // 5 is built here and gets 2 as child; at id 5 that object is reused and
                        // added under 1, giving root, 1, 5, 2. A parent created here joins the
                        // tree only when its own row is reached; a parent id outside this
                        // component throws KeyNotFoundException.
                        var parent = nels[value.Lnk_Belrobex_NetworkElements.Value];
                        var parentAdressType = (AddressType)Enum.Parse(typeof(AddressType), parent.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr);
                        var parentTypeName = parent.Belrobex_Networkelement_Type.NetworkElement_Type_Descr;
                        var networkElementModel = new NetworkElement(parent.NetworkElement_Name, parent.NetworkElement_Number, parentAdressType
                            , parentTypeName, parent.NetworkElement_XtranId.Value, parent.NetworkElement_Id);
                        processedObjects.Add(parent.NetworkElement_Id, networkElementModel);

                        //add to parent
                        networkElementModel.AddToChildren(child, ref result);
                    }
                }

                // The stopwatch is stopped and nothing is timed or logged on this path.
                return networkElement;
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "CreateModelFromNetworkTable", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "CreateModelFromNetworkTable : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
            return null;
        }

        /// <summary>
        /// Writes an XML descriptor and a database dump named after the database plus a timestamp
        /// into backupPath, then stamps the backup time in Databaseinfo. Returns an empty string on
        /// success, the exception message on failure, or "Invalid ConnectionString" for an empty
        /// connection string.
        /// </summary>
        public string BackupDatabase(string connectionString, string backupPath, string comment, ref MethodResult result, bool zipBackup=false)
        {
            string info = string.Empty;
            if (connectionString != string.Empty)
            {
                var dbSettings = DbSettings.FromConnectionString(connectionString);
                var date = DateTime.Now;
                // The timestamp suffix keeps repeated backups of one database from overwriting
                // each other; the same base name is used for the .xml, .bak and .zip files.
                var dateTimeString = date.ToString("_ddMMyyyy_HHmmss");
                var fileName = dbSettings.DatabaseFile + dateTimeString;
                try
                {
                    var uc = new MySqlConnection(connectionString);
                    uc.Open();
                    var dbCommand = new MySqlCommand();
                    dbCommand.Connection = uc;
                    dbCommand.CommandText = "select DatabaseVersion from Databaseinfo";
                    // The version stored in the descriptor is read from the database being backed
                    // up, through this connection.
                    var databaseVersion = (string)dbCommand.ExecuteScalar();

                    var serializer = XmlSerializer.FromTypes(new[] { typeof(BackupConfig) })[0];
                    // A fixed culture makes the '/' and ':' separators in the descriptor date and
                    // time independent of the machine's regional settings.
                    var culture = new CultureInfo("en-US");
                    var backupConfig = new BackupConfig(dbSettings.DatabaseFile, date.ToString("dd/MM/yyyy", culture), date.ToString("HH:mm:ss", culture), databaseVersion, comment);
                    // The XML descriptor is written before the dump, so a failure later leaves it
                    // behind; the outer catch deletes it and the dump for that reason.
                    using (TextWriter writer = new StreamWriter(backupPath + @"\" + fileName + ".xml"))
                    {
                        serializer.Serialize(writer, backupConfig);
                    }

                    ICommonDbAccess databaseAccess = new CommonDbAccess();
                    // Whatever this call records in result does not stop the steps that follow;
                    // only an exception jumps to the cleanup in the outer catch.
                    databaseAccess.BackupDatabase(dbSettings, dbSettings.DatabaseServer, backupPath + @"\" + fileName + ".bak", dbSettings.DatabaseFile, ref result);

                    // Stamps the server time of this backup into Databaseinfo, over the same
                    // connection that read the version.
                    dbCommand.CommandText = "update Databaseinfo set DatabaseBackupInfo = sysdate()";
                    dbCommand.ExecuteNonQuery();
                    dbCommand.Dispose();
                    uc.Close();
                    // ClearPool removes pooled connections for this connection string so none stay
                    // open after the backup.
                    MySqlConnection.ClearPool(uc);
                    uc.Dispose();                    

                    try
                    {
                        // Zipping is optional and its failures are swallowed, so the method still
                        // returns an empty string; if the zip fails before the deletes, the .bak
                        // and .xml stay in place.
                        if (zipBackup)
                        {
                            ICSharpCode.SharpZipLib.Zip.FastZip fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();

                            var in1 = fileName + ".bak";
                            var in2 = fileName + ".xml";
                            var lstfiles = string.Format("{0};{1}", in1, in2);

                            // Packs only the files matching the semicolon-separated filter of this
                            // backup's two names from backupPath, without recursing, then the
                            // originals are removed.
                            fastZip.CreateZip(backupPath + @"\" + fileName + ".zip", backupPath, false, lstfiles);

                            File.Delete(backupPath + @"\" + fileName + ".bak");
                            File.Delete(backupPath + @"\" + fileName + ".xml");
                        }
                    }
                    catch (Exception)
                    {
                        //eat it
                    }
                    // Success is signalled to the caller by the empty string.
                    info = string.Empty;
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "BackupDatabase", e.Message));
                    // Deletes any half-written output so a failed backup leaves no descriptor or
                    // dump behind.
                    if (File.Exists(backupPath + @"\" + fileName + ".xml")) File.Delete(backupPath + @"\" + fileName + ".xml");
                    if (File.Exists(backupPath + @"\" + fileName + ".bak")) File.Delete(backupPath + @"\" + fileName + ".bak");
                    info = e.Message;
                }
            }
            else
            {
                // An empty connection string records invalidConnectionString in result and returns
                // without touching any file.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.invalidConnectionString));
                info = "Invalid ConnectionString";
                return info;
            }

            return info;

        }

        /// <summary>
        /// Replaces databaseName with the backup file backupPath\fileName: an existing database of
        /// that name is deleted first, then the restore runs. Any exception is recorded as
        /// DatabaseRestoreFailed.
        /// </summary>
        public void RestoreDatabase(string connectionString, string backupPath, string fileName, string databaseName, ref MethodResult result)
        {
            try
            {
                if (connectionString != string.Empty)
                {
                    ICommonDbAccess databaseAccess = new CommonDbAccess();

                    DbSettings dbSett = DbSettings.FromConnectionString(connectionString);
                    // The existence check and the drop both target databaseName, the restore target.
                    dbSett.DatabaseFile = databaseName;
                    // The context is opened on the target database name only to test whether it
                    // exists.
                    TxcareDataContext dataContext = TxcareDataContext.CreateContext(dbSett.ToConnectionString(), true);

                    if (dataContext.DatabaseExists())
                    {
                        // Errors recorded here in result do not stop the restore below.
                        databaseAccess.DeleteDatabase(dbSett.ToConnectionString(), ref result);
                    }

                    // The settings are parsed again from the unmodified connection string, so the
                    // restore runs against the original database settings and receives
                    // databaseName as its target.
                    var dbSettings = DbSettings.FromConnectionString(connectionString);
                    databaseAccess.RestoreDatabase(dbSettings, dbSettings.DatabaseServer, backupPath + @"\" + fileName, databaseName, ref result);
                    dataContext.Dispose();
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.invalidConnectionString));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.DatabaseRestoreFailed, e.Message));
            }
        }

        /// <summary>
        /// Returns the Report_Id filled on the entity by SubmitChanges, or -1 when the context is
        /// unusable or an exception occurs.
        /// </summary>
        public int InsertReport(int contextId, Belrobex_Report report, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                    uc.Belrobex_Reports.InsertOnSubmit(report);
                    uc.SubmitChanges();

                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertReport: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    return report.Report_Id;
                }
                else
                {
                    stopWatch.Stop();
                    // The error code for this case, if any, is already in result from
                    // GetDatabaseContext.
                    return -1;
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertReport", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertReport : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                stopWatch.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Returns the first report matching reportId through the compiled query; no match records
        /// DBNotFound and returns null, as do an unusable context and an exception.
        /// </summary>
        public Belrobex_Report GetReport(int contextId, int reportId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetReport");

            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                    var reports = compiledGetReportById(uc, reportId).ToList();
                    if (reports.Any())
                    {
                        stopWatch.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetReport: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                        return reports.First();
                    }
                    else
                    {
                        stopWatch.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetReport", "Requested license not found");
                        return null;
                    }
                    
                }
                else
                {
                    stopWatch.Stop();
                    return null;   
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetReport", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetReport : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
            
        }

        /// <summary>
        /// Deletes each report row with this id; a missing id is not an error and SubmitChanges
        /// then writes nothing.
        /// </summary>
        public void DeleteReport(int contextId, int reportId, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                    var reportToBeDeleted = uc.Belrobex_Reports.Where(rep => rep.Report_Id == reportId);
                    foreach (var report in reportToBeDeleted)
                    {
                        uc.Belrobex_Reports.DeleteOnSubmit(report);
                    }
  
                    // One SubmitChanges commits all queued deletes together.
                    uc.SubmitChanges();

                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteReport: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteReport", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteReport : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Returns an empty list, never null, on an unusable context or an exception, so callers
        /// can iterate without a null check and must read result to detect failure.
        /// </summary>
        public List<Belrobex_Report> GetAllReports(int contextId, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                    var reports = compiledGetReports(uc).ToList();
                    
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllReports: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                
                    return reports;
                }
                else
                {
                    stopWatch.Stop();
                    return new List<Belrobex_Report>();
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllReports", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllReports : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return new List<Belrobex_Report>();

            }
        }

        /// <summary>
        /// Returns the ReportLink_Id set on the entity by SubmitChanges, or -1 on an unusable
        /// context or exception.
        /// </summary>
        public int InsertReportLink(int contextId, Belrobex_Lt_Reports_Link reportLink, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                  
                    uc.Belrobex_Lt_Reports_Links.InsertOnSubmit(reportLink);
                    uc.SubmitChanges();

                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertReportLink: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    return reportLink.ReportLink_Id;

                }
                else
                {
                    stopWatch.Stop();
                    return -1;
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertReportLink", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertReportLink : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                stopWatch.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Unlike GetAllReports, failure returns null here, while a report without links gives an
        /// empty list.
        /// </summary>
        public List<Belrobex_Lt_Reports_Link> GetReportLinksForReport(int contextId, int reportId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetReport");

            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                    var reportLinks = compiledGetReportLinksByReportById(uc, reportId).ToList();

                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetReportLinksForReport: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return reportLinks;


                }
                else
                {
                    stopWatch.Stop();
                    return null;
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetReportLinksForReport", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetReportLinksForReport : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Sets or clears the schedule action of one report; a reportId that matches no row does
        /// nothing and records no error.
        /// </summary>
        public void LinkUnlinkReportScheduleAction(int contextId, int reportId, int scheduleActionId, ref MethodResult result)
        {
            var stopWatch = Stopwatch.StartNew();
            try
            {
                var uc = GetDatabaseContext(contextId, ref result);
                if (result.Success && (uc != null))
                {
                    // find report entry
                    var report = uc.Belrobex_Reports.Where(rep => rep.Report_Id == reportId).ToList();
                    if (report.Any())
                    {
                        // -1 is the unlink value and stores null; every other value, including 0,
                        // is written as the foreign key.
                        if (scheduleActionId != -1)
                        {
                            report[0].Lnk_Belrobex_ScheduleActions = scheduleActionId;
                        }
                        else
                        {
                            report[0].Lnk_Belrobex_ScheduleActions = null;
                        }

                        uc.SubmitChanges();
                    }
                    stopWatch.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkUnlinkReportScheduleAction: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkUnlinkReportScheduleAction", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkUnlinkReportScheduleAction : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

    }
}
