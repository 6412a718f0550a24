/*
 * Stores and reads GUI view link bends, pseudowires, LSPs and the join rows that tie LSPs and
 * pseudowires to connections and services. Most methods take a data context from
 * GetDatabaseContext with contextId and a by-ref result, do their work only when result.Success is
 * set and the context is not null, queue their changes and commit them with one SubmitChanges.
 * Exceptions are caught, added to result as generalExceptionInMethod and logged, and a fallback is
 * returned: -1, null or an empty collection. Callers must therefore inspect result instead of
 * waiting for an exception. Some pseudowire reads go through CacheManager instead of a context,
 * and pseudowire insert and delete clear the cached integer-property table in a finally block.
 */
#pragma warning  disable 1591

namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using Common;
    using System;
    using System.Collections.Generic;
    using Quavanex.Linq;

    /// <summary>
    /// This class encapsulates all configuration database access methods.
    /// </summary>
    public partial class ConfigDbAccess : IConfigDbAccess
    {
        #region BELROBEX GUI related methodes
        /// <summary>
        /// Deletes the bend rows whose own ViewLinkBend_Id equals guiViewLinkBend_id, so it takes a
        /// bend id, not a view link id. When there is no usable context, nothing is deleted and
        /// this method adds nothing to result.
        /// </summary>
        public void DeleteGuiViewLinkBend(int contextId, int guiViewLinkBend_id, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                // GetDatabaseContext receives result by ref, so the Success check on the next line
                // reads whatever that call set.
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // DeleteOnSubmit only queues the row, and the row is removed when
                    // SubmitChanges runs, so queuing deletes inside this loop does not disturb the
                    // enumeration. With no match the loop is empty and SubmitChanges has nothing
                    // to send.
                    foreach (var gvb in configDb.Belrobex_Gui_Viewlinkbends.Where(gv => gv.ViewLinkBend_Id == guiViewLinkBend_id))
                    {
                        configDb.Belrobex_Gui_Viewlinkbends.DeleteOnSubmit(gvb);
                    }
                    configDb.SubmitChanges();
                    stopWatch.Stop();
                    // The time is logged only on the success path; the catch stops the stopwatch
                    // but logs the message, not the time.
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteGuiViewLinkBend: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                // The exception is reported through result and not rethrown, so the caller learns
                // of the failed delete only by checking result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "DeleteGuiViewLinkBend", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiViewLinkBend : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Builds, for one GUI view, a map from each view link's linked id to that link's bend
        /// points as WPF Points. It runs one compiled query for the view links and then one
        /// compiled bend query per view link, so a view with n links costs n + 1 queries. A link
        /// without bends still gets an entry with an empty list.
        /// </summary>
        public Dictionary<long, List<Point>> GetGuiViewLinkBendsByGuiViewId(int contextId, int guiViewId, ref MethodResult result)
        {
            var returnDictionary = new Dictionary<long, List<Point>>();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // ToList runs the view link query once and holds its rows before the per-link
                    // bend queries start.
                    var guiViewLinks = compiledGetGuiViewLinksByGuiViewId(configDb, guiViewId).ToList();

                    foreach (var gvLink in guiViewLinks)
                    {
                        // The points keep the order in which the compiled bend query returns the
                        // rows; this method does no sorting of its own.
                        var bends = compiledGetGuiViewLinkBendByGuiViewLinkId(configDb, gvLink.ViewLink_Id).ToList();
                        var wpfbends = new List<Point>();
                        foreach(var bend in bends)
                        {
                            // The stored X and Y positions become a System.Windows.Point, whose
                            // coordinates are doubles; a bend stored at 120 and 45 becomes
                            // Point(120.0, 45.0).
                            Point wpfBend = new Point(bend.ViewLinkBend_XPosition, bend.ViewLinkBend_YPosition);
                            wpfbends.Add(wpfBend);
                        }
                        // Keyed by the link id the view link points to (Lnk_Belrobex_Links), not by
                        // the view link id. Two view links in the same view that refer to the same
                        // link make Add throw, which ends in the catch and returns the partly
                        // filled dictionary.
                        returnDictionary.Add(gvLink.Lnk_Belrobex_Links, wpfbends);
                    }
                    return returnDictionary;
                }
                // Reached only when no context was obtained; the error code then carries just the
                // method name, with no exception message, and an empty dictionary is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetGuiViewLinkBendsByGuiViewId" }));
                return returnDictionary;
            }
            catch (Exception ex)
            {
                // Exceptions from this method are reported and logged under the name
                // getGuiViewNodeByGuiViewId.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "getGuiViewNodeByGuiViewId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "getGuiViewNodeByGuiViewId : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                return returnDictionary;
            }
        }

        /// <summary>
        /// Removes every view link of one GUI view together with all bends of each of those links,
        /// committed in one SubmitChanges.
        /// </summary>
        public void DeleteGuiViewLinksByGuiViewId(int contextId, int guiViewId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try{
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);
                
                if (result.Success && configDb != null)
                {

                    // Rows are only queued for deletion here, so enumerating the view links while
                    // queuing neither skips nor repeats any of them.
                    foreach(Belrobex_Gui_Viewlink fgv in configDb.Belrobex_Gui_Viewlinks.Where(gv=>gv.Lnk_Belrobex_Gui_Views==guiViewId))
                    {
                        // Bends are matched on their Lnk_Belrobex_Gui_ViewLinks reference to the
                        // current view link id, not on their own id as in DeleteGuiViewLinkBend.
                        // Each view link gets its own bend query.
                        var linkBends = configDb.Belrobex_Gui_Viewlinkbends.Where(bends => bends.Lnk_Belrobex_Gui_ViewLinks == fgv.ViewLink_Id);
                        foreach(var bend in linkBends)
                        {
                            configDb.Belrobex_Gui_Viewlinkbends.DeleteOnSubmit(bend);
                        }
                        // The view link is queued after its bends, and everything goes out in the
                        // single SubmitChanges below, so a successful submit leaves no bend of a
                        // removed view link behind.
                        configDb.Belrobex_Gui_Viewlinks.DeleteOnSubmit(fgv);
                    }
                    configDb.SubmitChanges();
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteGuiViewLinksByGuiViewId: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "DeleteGuiViewLinksByGuiViewId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteGuiViewLinksByGuiViewId : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }
        #endregion

        #region pseudowire related methodes

        /// <summary>
        /// Adds a new pseudowire row and returns its PseudoWire_Id, or -1 when no context was
        /// available or the insert threw.
        /// </summary>
        public long InsertPseudoWire(int contextId, Belrobex_Pseudowire pseudoWire, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // The caller's object itself is attached to this data context, and the id is
                    // later read from that same object.
                    configDb.Belrobex_Pseudowires.InsertOnSubmit(pseudoWire);
                    configDb.SubmitChanges();

                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertPseudoWire: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    // The id is read after SubmitChanges, once the data context has written the
                    // stored values back into pseudoWire.
                    return pseudoWire.PseudoWire_Id;
                }
                stopWatch.Stop();
                // This -1 comes with no error code added in this method; any error information
                // comes from GetDatabaseContext through result.
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "InsertPseudoWire", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertPseudoWire : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
                return -1;
            }
            finally
            {
                // Runs on every path, whether the insert succeeded, had no context or threw, so
                // the cached Belrobex_Pseudowire_Integer_Property table is dropped even after a
                // failed insert.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        /// <summary>
        /// This method reads a psuedowire entry from the database.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="pseudoWireId">The Id of the requested pseudoWire.</param>
        /// <param name="result">A MethodResult, that allows to return error information.</param>
        public Belrobex_Pseudowire GetPseudoWire(int contextId, int pseudoWireId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetPseudoWire");
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                // Reads from CacheManager, not from a data context, so GetDatabaseContext is not
                // called here. The whole cached table is turned into a dictionary keyed by
                // PseudoWire_Id on every call.
                Dictionary<int, Belrobex_Pseudowire> cacheDict = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Pseudowire>(contextId, ref result),
                                        (x) => x.PseudoWire_Id,
                                        (x) => x
                                        );

                // An unknown id returns null without an error code. On this path the stopwatch is
                // not stopped and no time is logged.
                return cacheDict.ContainsKey(pseudoWireId) ? cacheDict[pseudoWireId] : null;
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetPseudoWire", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetPseudoWire : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                return null;
            }
        }
        /// <summary>
        /// This method returns the service id for a connection id (lnk_Belrobex_LT_Connections_Services) or -1 if not found.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="lnk_Belrobex_LT_Connections_Services">The service id to resolve.</param>
        /// <param name="result">A MethodResult, that allows to return error information.</param>
        /// <returns>The id of the connection or -1 if the service can not be resoled in the database.</returns>
        public int GetServiceIdForPseudowireByLinkId(int contextId, int? lnk_Belrobex_LT_Connections_Services, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetServiceIdForPseudowireByLinkId");
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                // Maps each Belrobex_Lt_Connections_Service entry id (Belrobex_LT1_Id) to its
                // Lnk_Belrobex_Services value; the key is the entry id, not a service id. For example,
                // an entry 12 linking service 7 yields 12 -> 7, so passing 12 returns 7.
                Dictionary<int,int> cacheDict = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Lt_Connections_Service>(contextId, ref result),
                                        (x) => x.Belrobex_LT1_Id,
                                        (x) => x.Lnk_Belrobex_Services
                                        );
                // A null argument becomes 0 for the lookup, so null returns -1 unless an entry
                // with id 0 exists in the cached table.
                if (cacheDict.ContainsKey(lnk_Belrobex_LT_Connections_Services ?? 0))
                {
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetServiceIdForPseudowireByLinkId: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                    return cacheDict[lnk_Belrobex_LT_Connections_Services ?? 0];
                }
                // Not-found returns -1 with no error code and no timing log, the same value the
                // catch returns; only result tells the two apart.
                return -1;
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetServiceIdForPseudowireByLinkId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceIdForPseudowireByLinkId : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                return -1;
            }
        }
        /// <summary>
        /// Deletes the pseudowire rows whose PseudoWire_Id matches; only Belrobex_Pseudowires rows
        /// are queued here. Zero matches leave the table unchanged and still call SubmitChanges.
        /// </summary>
        public void DeletePseudoWire(int contextId, int pseudoWireId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    foreach (var pseudoWire in configDb.Belrobex_Pseudowires.Where(PseudoWire => PseudoWire.PseudoWire_Id == pseudoWireId))
                    {
                        configDb.Belrobex_Pseudowires.DeleteOnSubmit(pseudoWire);
                    }
                    configDb.SubmitChanges();
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeletePseudoWire: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "DeletePseudoWire", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeletePseudoWire : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
            finally
            {
                // The same cache clearing as in InsertPseudoWire, placed in finally so it happens
                // whether or not the delete went through.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        /// <summary>
        /// Reads all pseudowire entries from database and returns it as a list.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public List<Belrobex_Pseudowire> GetAllPseudoWires(int contextId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                // While IsMeasuredModelSerializing is set, callers get an empty list and the cache
                // is not read at all, so an empty list here does not mean the table is empty.
                if (IsMeasuredModelSerializing)
                    return new List<Belrobex_Pseudowire>();
                
                // ToList builds a new list, so adding items to it or removing items from it does
                // not change what GetTableFromCache holds.
                List<Belrobex_Pseudowire> pseudoWires = CacheManager.GetTableFromCache<Belrobex_Pseudowire>(contextId, ref result).ToList();

                stopWatch.Stop();
                BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllPseudoWires: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                return pseudoWires;
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetAllPseudoWires", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllPseudoWires : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                // A failure also yields an empty list, so result is the only way to tell an error
                // from an empty table.
                return new List<Belrobex_Pseudowire>();
            }
        }

        /// <summary>
        /// Writes the link from pseudowire to [Belrobex_LT_Connections_Services] via serviceid and connectionid.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="serviceId">The id of the service to link.</param>
        /// <param name="connectionId">The id of the connextion to link.</param>
        /// <param name="pseudoWireId">The id of the pseudowore to link.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public void JoinPseudoWireAndServiceConnectionLink(int contextId, int serviceId, int connectionId, int pseudoWireId, ref MethodResult result)
        {
            // Points the pseudowire at the Belrobex_Lt_Connections_Service row that joins
            // serviceId with connectionId, by storing that row's Belrobex_LT1_Id in
            // Lnk_Belrobex_LT_Connections_Services. No join row is created here; it must already
            // exist.
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    List<Belrobex_Lt_Connections_Service> ltEntryForServiceConnection = configDb.Belrobex_Lt_Connections_Services.Where(ltEntry => ltEntry.Lnk_Belrobex_Services == serviceId && ltEntry.Lnk_Belrobex_Connections == connectionId).ToList();
                    // Several rows may match the service and connection pair. The first one
                    // returned is used, and the query has no ordering.
                    if (ltEntryForServiceConnection.Count != 0)
                    {
                        int ltEntryForServiceConnectionId = ltEntryForServiceConnection[0].Belrobex_LT1_Id;
                        // SingleOrDefault returns null for a missing pseudowire and throws when
                        // the id matches more than one row, which ends in the catch.
                        Belrobex_Pseudowire pseudoWireQueryResult = configDb.Belrobex_Pseudowires.Where(pseudoWire => pseudoWire.PseudoWire_Id == pseudoWireId).SingleOrDefault();

                        if (pseudoWireQueryResult != null)
                        {
                            // The submit runs only when the stored link differs, so repeating the
                            // call with the same arguments writes nothing. With a stored link of
                            // 12 and a found entry of 12 nothing is submitted; with a stored link
                            // of 5 and a found entry of 12 the value becomes 12 and is submitted.
                            if (pseudoWireQueryResult.Lnk_Belrobex_LT_Connections_Services != ltEntryForServiceConnectionId)
                            {
                                pseudoWireQueryResult.Lnk_Belrobex_LT_Connections_Services = ltEntryForServiceConnectionId;
                                configDb.SubmitChanges();
                            }
                        }
                        else
                        {
                            // A missing pseudowire or join row is reported with the same
                            // generalExceptionInMethod code as a thrown exception; only the
                            // message text differs.
                            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "JoinPseudoWireAndServiceConnectionLink", "Requested pseudoWire not found" }));
                            Logging.Write(KnownTracer.Database, TracingLevel.Error, "JoinPseudoWireAndServiceConnectionLink", new object[] { "Requested pseudoWire not found" });
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "JoinPseudoWireAndServiceConnectionLink", "Requested entry in belrobex_LT_Connections_Service not found" }));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "JoinPseudoWireAndServiceConnectionLink", new object[] { "Requested entry in belrobex_LT_Connections_Service not found" });
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught and added to result, so a failed SubmitChanges is not seen
                // by the caller as an exception.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "JoinPseudoWireAndServiceConnectionLink", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "JoinPseudoWireAndServiceConnectionLink : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }


        #endregion

        #region lsp related methodes



        /// <summary>
        /// Adds a new LSP row and returns its Lsp_Id as read back from the entity after
        /// SubmitChanges, or -1 when no context was available or the insert threw.
        /// </summary>
        public long InsertLSP(int contextId, Belrobex_Lsp lsp, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    configDb.Belrobex_Lsps.InsertOnSubmit(lsp);
                    configDb.SubmitChanges();

                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertLSP: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    return lsp.Lsp_Id;
                }
                stopWatch.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "InsertLSP", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertLSP : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Writes the link from the [Belrobex_LSP] table to the [belrobex_connection] table via the lsp_Id.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="lspId">The id of the LSP.</param>
        /// <param name="connectionId">The id of the connection.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public int LinkLspConnection(int contextId, int lspId, int connectionId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // Builds a new join row for lspId and connectionId. The method itself does not
                    // look for an existing row with the same pair before inserting.
                    Belrobex_Lt_Lsps_Connection lspConnection = new Belrobex_Lt_Lsps_Connection();
                    lspConnection.Lnk_Belrobex_Connections = connectionId;
                    lspConnection.Lnk_Belrobex_Lsps = lspId;

                    configDb.Belrobex_Lt_Lsps_Connections.InsertOnSubmit(lspConnection);
                    configDb.SubmitChanges();
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkLspConnection: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    // Returns the new join row's Belrobex_LT7_Id, read after the submit, not the
                    // LSP id or the connection id.
                    return lspConnection.Belrobex_LT7_Id;
                }
                stopWatch.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "LinkLspConnection", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkLspConnection : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Removes the link from the [Belrobex_LSP] table to the [belrobex_connection] table via the lsp_Id.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="lspId">The id of the LSP that is to be unlinked.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public void UnLinkLspConnectionByLspId(int contextId, int lspId, ref MethodResult result)
        {
            // Removes every LSP-to-connection join row for lspId; the LSP and connection rows
            // themselves are not queued for deletion here. The second Stop after the if has no
            // effect on an already stopped stopwatch.
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // As in the other delete loops, rows are only queued here and removed by the
                    // SubmitChanges below. With zero matches nothing is deleted, but the time is
                    // still logged.
                    foreach (var lt_lsp in configDb.Belrobex_Lt_Lsps_Connections.Where(lt_lsp => lt_lsp.Lnk_Belrobex_Lsps == lspId))
                    {
                        configDb.Belrobex_Lt_Lsps_Connections.DeleteOnSubmit(lt_lsp);
                    }
                    configDb.SubmitChanges();
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UnLinkLspConnectionByLspId: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
                stopWatch.Stop();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "UnLinkLspConnectionByLspId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UnLinkLspConnectionByLspId : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
            }
        }

        /// <summary>
        /// Removes the link from the [Belrobex_LSP] table to the [belrobex_connection] table via the connectionId.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="connectionId">The id of the connection to unlink.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public void UnLinkLspConnectionByConnectionId(int contextId, int connectionId, ref MethodResult result)
        {
            // Matches join rows on the connection side instead of the LSP side, so all LSPs linked
            // to connectionId are unlinked at once.
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    foreach (var lt_lsp in configDb.Belrobex_Lt_Lsps_Connections.Where(lt_lsp => lt_lsp.Lnk_Belrobex_Connections == connectionId))
                    {
                        configDb.Belrobex_Lt_Lsps_Connections.DeleteOnSubmit(lt_lsp);
                    }
                    configDb.SubmitChanges();
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UnLinkLspConnectionByConnectionId: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                }
                stopWatch.Stop();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "UnLinkLspConnectionByConnectionId", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UnLinkLspConnectionByConnectionId : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
            }
        }

        /// <summary>
        /// Fetches all linked LSPs for the given connection id from the database.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="connectionId">The id of the connection to fetch the linked LSPs for.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public List<Belrobex_Lsp> GetLinkedLspsForConnection(int contextId, int connectionId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // The selection follows the join row's Belrobex_Lsp association, so the query
                    // yields LSP entities, one per join row; an LSP linked twice to the same
                    // connection appears twice.
                    IQueryable<Belrobex_Lsp> query = configDb.Belrobex_Lt_Lsps_Connections.Where(entry => entry.Lnk_Belrobex_Connections == connectionId).Select(entry => entry.Belrobex_Lsp);

                    // The stopwatch is stopped before query.ToList runs, and the query only
                    // reaches the database at ToList, so the logged time leaves out the query
                    // itself.
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetLinkedLspsForConnection: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    return query.ToList();

                }

                // A missing context returns an empty list, and this method adds no error code.
                return new List<Belrobex_Lsp>();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetLinkedLspsForConnection", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLinkedLspsForConnection : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
                return new List<Belrobex_Lsp>();
            }
        }

        /// <summary>
        /// Fetches all linked Connections for the given lsp id from the database.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="lspId">The id of the connection to fetch the linked LSPs for.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public List<Belrobex_Connection> GetLinkedConnectionsForLsp(int contextId, int lspId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // The lookup runs from the LSP side: join rows are matched on lspId and
                    // projected through the Belrobex_Connection association, one connection per
                    // join row.
                    IQueryable<Belrobex_Connection> query = configDb.Belrobex_Lt_Lsps_Connections.Where(entry => entry.Lnk_Belrobex_Lsps == lspId).Select(entry => entry.Belrobex_Connection);

                    // As in GetLinkedLspsForConnection, the time is logged before ToList sends the
                    // query.
                    stopWatch.Stop();
                    BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetLinkedConnectionsForLsp: time in method: {0} ms", stopWatch.ElapsedMilliseconds);

                    return query.ToList();

                }

                return new List<Belrobex_Connection>();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetLinkedConnectionsForLsp", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLinkedConnectionsForLsp : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                stopWatch.Stop();
                return new List<Belrobex_Connection>();
            }
        }

        /// <summary>
        /// Returns the LSP for the given lspId.
        /// </summary>
        /// <param name="contextId">A clientID to identify context.</param>
        /// <param name="lspId">The id of the LSP to return.</param>
        /// <param name="result">A MethodResult object to return error information.</param>
        public Belrobex_Lsp GetLsp(int contextId, int lspId, ref MethodResult result)
        {
            // The entry log text here is "GetLink", not the method name.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetLink");
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext configDb = GetDatabaseContext(contextId, ref result);

                if (result.Success && configDb != null)
                {
                    // The compiled query's rows are put into a list and the first one is returned;
                    // any further matches are ignored.
                    List<Belrobex_Lsp> lspEntries = compiledGetLSPById(configDb, lspId).ToList();
                    if (lspEntries.Count != 0)
                    {
                        stopWatch.Stop();
                        BELROBEX.Common.Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetLsp: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                        return lspEntries[0];
                    }
                    else
                    {
                        stopWatch.Stop();
                        // A missing LSP adds DBNotFound to result as well as returning null. A
                        // missing context also returns null but adds no error here, so callers can
                        // tell the two apart.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLsp", new object[] { "Requested license not found" });
                        return null;
                    }
                }
                stopWatch.Stop();
                return null;
            }
            catch (Exception ex)
            {
                stopWatch.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetLsp", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLsp : {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                return null;
            }
        }   

        #endregion
    }
}
#pragma warning restore 1591
