/*
 * Reads and writes configuration-database rows for feature toggles, network links, the join rows
 * that tie links to LSPs with an order, and the configured property names of a network element.
 * Each method takes a contextId and a MethodResult passed by ref. Most methods first ask
 * GetDatabaseContext for a data context and go on only when result.Success is true and a context
 * came back. GetLink, GetAllLinksOfComponent and GetJoinedLinksForLsp instead read through
 * Quavanex.Linq.CacheManager.GetTableFromCache with eager-load options. Failures add error codes
 * to result and are logged, and the return value falls back to null, -1 or an empty list instead
 * of throwing, except in the two LSP lookups that have no try/catch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region Feature Toggle
        /// <summary>
        /// Returns the first row whose FeatureToggle_Id matches, or null. Null comes back in three
        /// cases: no matching row adds DBNotFound to result, a failed context lookup adds nothing
        /// here, and an exception adds generalExceptionInMethod.
        /// </summary>
        public Belrobex_Feature_Toggle GetBelrobexFeatureToggle(int contextId, int featureToggleId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, MethodBase.GetCurrentMethod().Name);
            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                List<Belrobex_Feature_Toggle> connectionList;
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // The whole match set is read with ToList, so duplicate FeatureToggle_Id rows
                    // are all fetched. Only the first is returned, and since no OrderBy is
                    // applied, which one that is follows the order the rows arrive in.
                    connectionList =
                        db.Belrobex_Feature_Toggles.Where(i => i.FeatureToggle_Id == featureToggleId).ToList();
                    if (connectionList.Count > 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetBelrobexFeatureToggle: time in method: {0} ms", sw.ElapsedMilliseconds));
                        return connectionList[0];
                    }
                    sw.Stop();
                    // DBNotFound is added without a method name or message; the error log line
                    // below carries the method name instead.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, MethodBase.GetCurrentMethod().Name, "Requested feature toggle not found");
                    return null;
                }
                // Reached when GetDatabaseContext failed or gave no context. No error code is
                // added at this point, so the caller learns the cause only from what
                // GetDatabaseContext itself put into result.
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                // Each catch in these methods follows this pattern: the exception message goes
                // into result as generalExceptionInMethod with the method name, and the log line
                // appends the full inner exception text when there is one.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Deletes every row with the given FeatureToggle_Id, not just the first. If none match,
        /// SubmitChanges runs with nothing pending and the timing is still logged, so a missing
        /// toggle is not reported as an error.
        /// </summary>
        public void DeleteFeatureToggle(int contextId, int featureToggleId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, MethodBase.GetCurrentMethod().Name);
            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // get featuretoggle and delete
                    List<Belrobex_Feature_Toggle> featureToggles =
                        db.Belrobex_Feature_Toggles.Where(featureToggle => featureToggle.FeatureToggle_Id == featureToggleId).ToList();
                    foreach (Belrobex_Feature_Toggle featureToggle in featureToggles)
                    {
                        // DeleteOnSubmit only marks each row; they are all sent to the database by
                        // the single SubmitChanges after the loop.
                        db.Belrobex_Feature_Toggles.DeleteOnSubmit(featureToggle);
                    }
                    db.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: DeleteFeatureToggle: time in method: {0} ms", sw.ElapsedMilliseconds));
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Unlike the other toggle methods, this one writes no entry log line.
        /// compiledGetAllFeatureToggles is called with the context, and its rows are copied into a
        /// list before returning, so the caller holds materialized rows and not a pending query.
        /// </summary>
        public List<Belrobex_Feature_Toggle> GetAllFeatureToggles(int contextId, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    List<Belrobex_Feature_Toggle> connections = compiledGetAllFeatureToggles(db).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetAllFeatureToggles: time in method: {0} ms", sw.ElapsedMilliseconds));
                    return connections;
                }
                sw.Stop();
                // Returns null on a failed context lookup, just as on an exception, so callers can
                // tell the two apart only through result.
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Sets FeatureToggle_Enabled on the first matching row only and submits. With no match,
        /// nothing is written and no error is added, so an unknown id leaves result successful.
        /// </summary>
        public void EnableDisableFeatureToggle(int contextId, int featureToggleId, bool enabled, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, MethodBase.GetCurrentMethod().Name);
            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // get featuretoggle and set its enabled state
                    List<Belrobex_Feature_Toggle> featureToggles =
                        db.Belrobex_Feature_Toggles.Where(featureToggle => featureToggle.FeatureToggle_Id == featureToggleId).ToList();
                    // ToList never yields null, so the Count test is what decides. For example, an
                    // id that matches two rows changes only featureToggles[0].
                    if (featureToggles != null && featureToggles.Count > 0)
                    {
                        featureToggles[0].FeatureToggle_Enabled = enabled;
                        db.SubmitChanges();
                    }
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: EnableDisableFeatureToggle: time in method: {0} ms", sw.ElapsedMilliseconds));
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }
        #endregion Feature Toggle

        #region Links
        /// <summary>
        /// Inserts the caller's Belrobex_Link entity through this context and returns Link_Id read
        /// after SubmitChanges, so any key the database assigns on insert is what the caller gets.
        /// A return of -1 marks both a failed context lookup and an exception; only result tells
        /// which.
        /// </summary>
        public Int64 InsertLink(int contextId, Belrobex_Link link, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    db.Belrobex_Links.InsertOnSubmit(link);
                    db.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: InsertLink: time in method: {0} ms", sw.ElapsedMilliseconds));

                    return link.Link_Id;
                }
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                // On this path the stopwatch stops after the log call; the elapsed time is not
                // logged here, so the order has no visible effect.
                sw.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Overwrites Link_LinkType on the link whose Link_Id equals linkId. If no such link
        /// exists, nothing is written, no error is added and no timing is logged, so the caller
        /// sees a successful result.
        /// </summary>
        public void SaveLinkType(int contextId, Int64 linkId, string linkType, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // FirstOrDefault gives null on no match rather than throwing, which is what
                    // lets the null check below handle an unknown id.
                    Belrobex_Link link = (from l in db.Belrobex_Links where l.Link_Id == linkId select l).FirstOrDefault();
                    if (link != null)
                    {
                        link.Link_LinkType = linkType;
                        db.SubmitChanges();

                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: SaveLinkType: time in method: {0} ms", sw.ElapsedMilliseconds));
                    }
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Reads the link through the cache manager instead of GetDatabaseContext. Returns null
        /// with DBNotFound when no link matches, or null with generalExceptionInMethod on an
        /// exception.
        /// </summary>
        public Belrobex_Link GetLink(int contextId, Int64 linkId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, MethodBase.GetCurrentMethod().Name);
            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                // The LoadWith calls chain across types: Link to both endpoint network elements,
                // then Networkelement to Networkelement_Type, to Addresstype, to
                // AddressType_Descr. That whole path is requested together with the link, along
                // with its bool, integer and string property rows and its LSP join rows.
                var mydlo = new DataLoadOptions();
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_Bool_Properties);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_Integer_Properties);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_String_Properties);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Lt_Links_Lsps);
                mydlo.LoadWith<Belrobex_Link>(item => item.Lnk_Belrobex_NetworkElements_Endpoint1);
                mydlo.LoadWith<Belrobex_Link>(item => item.Lnk_Belrobex_NetworkElements_Endpoint2);
                mydlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                mydlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                mydlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                List<Belrobex_Link> connectionList;
                // result is handed to the cache lookup but not checked afterwards; the Where on
                // tableView runs in every case.
                IQueryable<Belrobex_Link> tableView = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Link>(contextId, mydlo, ref result);
                connectionList = tableView.Where(i => i.Link_Id == linkId).ToList();
                if (connectionList.Count > 0)
                {
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetLink: time in method: {0} ms", sw.ElapsedMilliseconds));
                    return connectionList[0];
                }
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, MethodBase.GetCurrentMethod().Name, "Requested link not found");
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Removes the link by calling Sp_DeleteLink with the id alone; no Belrobex_Link entity is
        /// loaded or passed to DeleteOnSubmit. Nothing tells the caller whether a row with that id
        /// existed.
        /// </summary>
        public void DeleteLink(int contextId, Int64 linkId, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // get link and delete
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: DeleteLink"));

                    db.Sp_DeleteLink(linkId);
                    // StoredProcedureExecuted is set to true after the Sp_DeleteLink call and
                    // before SubmitChanges, so SubmitChanges runs on a context that already
                    // carries the flag.
                    db.StoredProcedureExecuted = true;
                    db.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: DeleteLink: time in method: {0} ms", sw.ElapsedMilliseconds));
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Returns all links whose Lnk_Belrobex_Components equals componentId. It eager-loads the
        /// same associations as GetLink, plus the two
        /// Belrobex_Networkelement_Lnk_Belrobex_NetworkElements endpoint associations. No match
        /// gives an empty list with no error code. An exception also gives an empty list, but with
        /// generalExceptionInMethod in result, so callers must check result to tell the two apart.
        /// </summary>
        public List<Belrobex_Link> GetAllLinksOfComponent(int contextId, int componentId, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                var mydlo = new DataLoadOptions();
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_Bool_Properties);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_Integer_Properties);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_String_Properties);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Lt_Links_Lsps);
                mydlo.LoadWith<Belrobex_Link>(item => item.Lnk_Belrobex_NetworkElements_Endpoint1);
                mydlo.LoadWith<Belrobex_Link>(item => item.Lnk_Belrobex_NetworkElements_Endpoint2);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint1);
                mydlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint2);
                mydlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                mydlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                mydlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);
                IQueryable<Belrobex_Link> tableView = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Link>(contextId, mydlo, ref result);

                List<Belrobex_Link> links = (tableView.Where(i => i.Lnk_Belrobex_Components == componentId)).ToList();
                
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetAllLinksOfComponent: time in method: {0} ms", sw.ElapsedMilliseconds));
                return links;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return new List<Belrobex_Link>();
            }
        }
        #endregion

        #region LSP-Link
        /// <summary>
        /// Creates one join row that ties linkId to lspId at position linkOrder, and returns its
        /// Belrobex_LT5_Id read after SubmitChanges, or -1 on failure. It does not look for an
        /// existing join of the same pair, so two calls add two rows; UnJoinLinkandLsp then removes
        /// both at once. linkId is an int here, while InsertLink returns an Int64 id.
        /// </summary>
        public int JoinLinkandLsp(int contextId, int linkId, int lspId, int linkOrder, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // create join entry 
                    Belrobex_Lt_Links_Lsp joinedLink = new Belrobex_Lt_Links_Lsp();
                    joinedLink.Lnk_Belrobex_Links = linkId;
                    joinedLink.Lnk_Belrobex_Lsps = lspId;
                    joinedLink.LT5_Order = linkOrder;
                    db.Belrobex_Lt_Links_Lsps.InsertOnSubmit(joinedLink);
                    db.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: JoinLinkandLsp: time in method: {0} ms", sw.ElapsedMilliseconds));

                    return joinedLink.Belrobex_LT5_Id;
                }
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Changes only LT5_Order of the join row whose Belrobex_LT5_Id equals lspLinkId, which is
        /// the value JoinLinkandLsp returns. The order is written only when exactly one row
        /// matches. With zero rows, nothing changes and no error is added, yet the timing is still
        /// logged.
        /// </summary>
        public void ModifyJoinLinkandLsp(int contextId, int lspLinkId, int linkOrder, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, MethodBase.GetCurrentMethod().Name);
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    var lspLink = db.Belrobex_Lt_Links_Lsps.Where(link => link.Belrobex_LT5_Id == lspLinkId).ToList();
                    if (lspLink.Count == 1)
                    {
                        lspLink[0].LT5_Order = linkOrder;
                        db.SubmitChanges();
                    }
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: ModifyJoinLinkandLsp: time in method: {0} ms", sw.ElapsedMilliseconds));
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Deletes every join row for the linkId and lspId pair, so duplicates from repeated
        /// JoinLinkandLsp calls all go, and no match means an empty submit. The LT5_Order values of
        /// the remaining rows are left as they are: removing the row at order 2 from 1, 2, 3 leaves
        /// 1, 3.
        /// </summary>
        public void UnJoinLinkandLsp(int contextId, int linkId, int lspId, ref MethodResult  result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // The query is enumerated directly without ToList. Each row is only marked by
                    // DeleteOnSubmit here and is removed when SubmitChanges runs after the loop.
                    foreach (Belrobex_Lt_Links_Lsp joinedLink in db.Belrobex_Lt_Links_Lsps.Where(lt => lt.Lnk_Belrobex_Links == linkId && lt.Lnk_Belrobex_Lsps == lspId))
                    {
                        db.Belrobex_Lt_Links_Lsps.DeleteOnSubmit(joinedLink);
                    }
                    db.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: UnJoinLinkandLsp: time in method: {0} ms", sw.ElapsedMilliseconds));
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }
        
        /// <summary>
        /// Has no try/catch, so an exception from the cache lookup or the query reaches the caller
        /// instead of being recorded in result. It returns the join rows of lspId sorted by
        /// LT5_Order, with Belrobex_Link and Belrobex_Lsp requested through the load options. For
        /// example, rows stored with orders 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        public ICollection<Belrobex_Lt_Links_Lsp> GetJoinedLinksForLsp(int contextId, int lspId, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            // This empty collection is replaced by the query result below; when that query throws,
            // the exception leaves the method, so the empty collection itself is never returned.
            ICollection<Belrobex_Lt_Links_Lsp> resultCollection = new Collection<Belrobex_Lt_Links_Lsp>();
            
            var mydlo = new DataLoadOptions();
            mydlo.LoadWith<Belrobex_Lt_Links_Lsp>(item => item.Belrobex_Link);
            mydlo.LoadWith<Belrobex_Lt_Links_Lsp>(item => item.Belrobex_Lsp);

            IQueryable<Belrobex_Lt_Links_Lsp> tableView = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Lt_Links_Lsp>(contextId, mydlo, ref result);
            // ToList produces a List that satisfies the ICollection return type, so callers get a
            // list they can change without touching tableView.
            resultCollection = tableView.Where(i => i.Lnk_Belrobex_Lsps == lspId).OrderBy(i => i.LT5_Order).ToList();

            sw.Stop();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetJoinedLinksForLsp: time in method: {0} ms", sw.ElapsedMilliseconds));

            return resultCollection;
        }
        
        /// <summary>
        /// There is no try/catch. A failed context lookup returns an empty collection; any other
        /// failure here reaches the caller as an exception.
        /// </summary>
        public ICollection<Belrobex_Lsp> GetJoinedLspsForLink(int contextId, int linkId, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
            
            ICollection<Belrobex_Lsp> resultCollection = new List<Belrobex_Lsp>();
            if (!result.Success || db == null)
            {
                sw.Stop();
                return resultCollection;
            }
            // The join rows are copied with ToList before the loop. The LSPs are added in the
            // order the join rows arrive, not by LT5_Order, and an LSP joined twice to this link
            // appears twice.
            List<Belrobex_Lt_Links_Lsp> joinedLspLinks = db.Belrobex_Lt_Links_Lsps.Where(i => i.Lnk_Belrobex_Links == linkId).ToList();
            foreach (var joinedLspLink in joinedLspLinks)
            {
                // Belrobex_Lsp is not part of any load options here, so it is loaded through the
                // association for each join row. Ten joins can mean ten further reads.
                resultCollection.Add(joinedLspLink.Belrobex_Lsp);
            }
     
            sw.Stop();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetJoinedLspsForLink: time in method: {0} ms", sw.ElapsedMilliseconds));

            return resultCollection;
        }
        #endregion

        #region Network Element PropertyHandler
        /// <summary>
        /// Only NetworkElementPropertyHandler is handled: it joins the string, integer and bool
        /// property names of network element id, in that order. Any other handler adds
        /// InvalidPropertyHandler to result and returns the empty list created at the start, not
        /// null. Null is returned only when an exception is caught.
        /// </summary>
        public List<String> GetConfiguredPropertiesForPropertyType(int contextId, PropertyHandlerType propHandlerType, int id, ref MethodResult result)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            List<string> configuredProperties = new List<string>();

            try
            {
                switch (propHandlerType)
                {
                    case PropertyHandlerType.NetworkElementPropertyHandler:
                        // The list returned by GetNetworkElementStringProperties replaces the
                        // starting list, and the integer and bool results are appended to that
                        // returned list itself. All three calls share result, so an error recorded
                        // by one does not stop the next.
                        configuredProperties = GetNetworkElementStringProperties(contextId, id, ref result);
                        configuredProperties.AddRange(GetNetworkElementIntegerProperties(contextId, id, ref result));
                        configuredProperties.AddRange(GetNetworkElementBoolProperties(contextId, id, ref result));
                        break;
                    default:
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidPropertyHandler, propHandlerType));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : Unknown property handler {1}", MethodBase.GetCurrentMethod().Name, propHandlerType);
                        break;
                }
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, String.Format("DB: GetConfiguredPropertiesForPropertyType: time in method: {0} ms", sw.ElapsedMilliseconds));
                return configuredProperties;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, MethodBase.GetCurrentMethod().Name, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} : {1}",
                    MethodBase.GetCurrentMethod().Name,
                    ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        #endregion

    }
}
