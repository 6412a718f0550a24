/*
 * Reads and writes configuration rows for Lsps, service dependant properties, external LAN
 * terminations, daemons and feature toggles as part of ConfigDbAccess. Most public methods share
 * one shape: start a Stopwatch, get a ConfigDatabaseDataContext from GetDatabaseContext with the
 * caller's contextId and ref result, act only when result.Success holds and the context is
 * non-null, then log the elapsed milliseconds. Writes are queued on the context and committed by
 * one SubmitChanges per call. Exceptions never leave these methods: they are added to result as
 * generalExceptionInMethod, logged, and replaced by -1, null or an empty list. GetAllLsps reads
 * through CacheManager instead of a context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess
    {
        /// <summary>
        /// Compiled method to fetch a Belrobex_Servicedependantproperty by id
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Servicedependantproperty>> compiledServiceDependantPropertyById =
                                                   CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int sdpId) =>
                                                                                    from sdp in ctx.Belrobex_Servicedependantproperties
                                                                                    where sdp.ServiceDepProp_Id == sdpId
                                                                                    select sdp);

        /// <summary>
        /// Compiled method to fetch all Belrobex_Servicedependantproperty
        /// </summary>
        private static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Servicedependantproperty>>
            compiledGetAllServiceDependantProperties = CompiledQuery.Compile(
                                                                    (
                                                                        ConfigDatabaseDataContext ctx) =>
                                                                            from sdp in
                                                                                ctx.Belrobex_Servicedependantproperties
                                                                            select sdp);

        /// <summary>
        /// Compiled method to fetch belrobex_extlantermintation by id
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Extlantermination>>
           compiledExternalLanTerminationById =
               CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int extLanTermId) =>
                                     from sdp in ctx.Belrobex_Extlanterminations
                                     where sdp.ExtLanTerm_Id == extLanTermId
                                     select sdp);


        /// <summary>
        /// Compiled method to fetch all belrobex_extlantermintation
        /// </summary>
        private static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Extlantermination>>
           compiledGetAllExternalLanTerminations =
               CompiledQuery.Compile(
                   (
				   ConfigDatabaseDataContext ctx) =>
                                     from sdp in ctx.Belrobex_Extlanterminations
                                     select sdp);

        /// <summary>
        /// Delete a Lsp from the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="lspId">The id of the Lsp that needs to be deleted</param>
        /// <param name="result">Returning errorcode</param>
        public void DeleteLsp(int contextId, int lspId, ref MethodResult result)
        {
            // The time logged on success covers getting the context, both dependent-row lookups,
            // the Lsp lookup and the commit.
            Stopwatch sw = Stopwatch.StartNew();

            // An exception from any query or from SubmitChanges goes to the catch below and
            // reaches the caller only through result, never as a thrown exception.
            try
            {
                // GetDatabaseContext may flag a failure in result or return null. In either case
                // the work below is skipped and no timing is logged, so result holds only what
                // GetDatabaseContext put there.
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                // The work runs only when both conditions hold, so a failure flagged in result
                // skips it even if a context came back.
                if (result.Success && ctx != null)
                {
                    //First remove the links between the Lsp and the links and the pseudowires
                    var linkLsp =
                        ctx.Belrobex_Lt_Links_Lsps.Where(lt_lsp_link => lt_lsp_link.Lnk_Belrobex_Lsps == lspId);
                    // Enumerating the deferred Where sends the query to the database. Each
                    // matching link row is only marked for deletion here, and nothing is removed
                    // before SubmitChanges.
                    foreach (Belrobex_Lt_Links_Lsp l in linkLsp)
                    {
                        ctx.Belrobex_Lt_Links_Lsps.DeleteOnSubmit(l);
                    }

                    //First remove the links between the Lsp and the links and the pseudowires
                    var pseudoWires =
                        ctx.Belrobex_Pseudowires.Where(pseudo => pseudo.Lnk_Belrobex_Lsps == lspId);
                    // Dependent pseudowires are queued after the link rows. A Lsp with no links or
                    // pseudowires simply passes through these loops with nothing queued.
                    foreach (Belrobex_Pseudowire p in pseudoWires)
                    {
                        // Pseudowire rows are deleted outright rather than unlinked, so removing a
                        // Lsp also removes every pseudowire whose Lnk_Belrobex_Lsps pointed at it.
                        ctx.Belrobex_Pseudowires.DeleteOnSubmit(p);
                    }

                    //Now delete the Lsp
                    var lsps =
                        ctx.Belrobex_Lsps.Where(lsp => lsp.Lsp_Id == lspId);
                    // The Lsp is queued last, after every row that references it through
                    // Lnk_Belrobex_Lsps. A lspId that does not exist deletes nothing and reports
                    // no error.
                    foreach (Belrobex_Lsp x in lsps)
                    {
                        ctx.Belrobex_Lsps.DeleteOnSubmit(x);
                    }

                    // One SubmitChanges sends the link, pseudowire and Lsp deletions together. If
                    // it throws, the catch records the error and the caller sees it only in
                    // result.
                    ctx.SubmitChanges();
                    sw.Stop();
                    // Timing is logged only on the success path. The failure path logs the
                    // exception text instead.
                    Logging.Write(KnownTracer.Database, TracingLevel.Information,
                            "DB: DeleteLsp: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception exc)
            {
                sw.Stop();
                // The error entry carries the method name and the exception message, so the caller
                // can tell from result alone which call failed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteLsp",
                                                       exc.Message));

                // The log line appends the inner exception's full ToString text, stack trace
                // included, when there is one. For the outer exception only its message is
                // written.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteLsp : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Gets all the Lsps from the DB
        /// </summary>
        /// <returns>A list of all the Lsps</returns> 
        /// <param name="contextId">The context of the caller</param>
        /// <param name="result">Returning errorcode</param>
        public List<Belrobex_Lsp> GetAllLsps(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                // Rows come from CacheManager rather than a data context, so this method neither
                // calls GetDatabaseContext nor checks result.Success. Whatever the cache call
                // records in result is passed back unchanged. ToList copies the sequence into a
                // new list, so adding or removing items in the returned list does not change the
                // sequence the cache returned.
                List<Belrobex_Lsp> lsps = CacheManager.GetTableFromCache<Belrobex_Lsp>(contextId, ref result).ToList();

                sw.Stop();

                // The time logged here measures the cache read, not a database query.
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllLsps: time in method: {0} ms", sw.ElapsedMilliseconds);

                return lsps;
            }
            catch (Exception exc)
            {
                sw.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllLsps",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllLsps : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                // The other readers in this file return null on failure, but this one returns an
                // empty list. Callers can iterate it without a null check, but can only tell a
                // failure from an empty table by looking at result.
                return new List<Belrobex_Lsp>();
            }
        }

        /// <summary>
        /// Insert a new Belrobex_Servicedependantproperty in the databse
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="sdp">The Belrobex_Servicedependantproperty that needs to be inserted</param>
        /// <param name="result">Returning errorcode</param>
        /// <returns>The id of the new service dependant property</returns>
        public int InsertServiceDependantProperty(int contextId, Belrobex_Servicedependantproperty sdp, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // InsertOnSubmit only stages the row on this context. The database sees it
                    // when SubmitChanges runs on the same context just after.
                    ctx.Belrobex_Servicedependantproperties.InsertOnSubmit(sdp);
                    ctx.SubmitChanges();

                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertServiceDependantProperty: time in method: {0} ms", sw.ElapsedMilliseconds);

                    // The id is read after SubmitChanges. A key the database generates on insert
                    // is therefore visible here, as long as the mapping writes it back onto sdp;
                    // reading it before the submit would give the unsaved value.
                    return sdp.ServiceDepProp_Id;
                }

                sw.Stop();
                // -1 marks failure both here, where no usable context was obtained, and in the
                // catch. Only the catch adds an error code in this method, so callers should check
                // result as well as the returned id.
                return -1;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertServiceDependantProperty",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertServiceDependantProperty : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Returns the service dependant property with specifed id
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="sdpId">The service dependant property id</param>
        /// <param name="result">Returning errorcode</param>
        /// <returns>The service dependant property</returns>
        public Belrobex_Servicedependantproperty GetServiceDependantProperty(int contextId, int sdpId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The static compiled query runs with this call's context, and ToList executes
                    // it once and loads every match. Only the first match is returned; since the
                    // query has no ordering, which row comes first when several share an id is up
                    // to the database.
                    var sdps = compiledServiceDependantPropertyById(ctx, sdpId).ToList();
                    if (sdps.Count != 0)
                    {
                        sw.Stop();

                        Logging.Write(KnownTracer.Database, TracingLevel.Information,
                                "DB: GetServiceDependantProperty: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return sdps[0];
                    }

                    sw.Stop();
                    // A missing row is reported as DBNotFound in result. A null return can
                    // therefore mean not found, no context, or an exception, and only result tells
                    // these apart.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceDependantProperty",
                            "Requested L2 service not found");
                    return null;
                }

                sw.Stop();
                // No error code is added on this path. Any context failure is whatever
                // GetDatabaseContext put in result.
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetServiceDependantProperty",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceDependantProperty : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Delete a service dependant property from the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="sdpId">The id of the service dependant property</param>
        /// <param name="result">Returning errorcode</param>        
        public void DeleteServiceDependantProperty(int contextId, int sdpId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The Where is deferred and runs when the foreach enumerates it. An id with no
                    // match queues nothing and SubmitChanges has no deletions to send, so a
                    // missing id is not reported.
                    var sdps = ctx.Belrobex_Servicedependantproperties.Where(sdp => sdp.ServiceDepProp_Id == sdpId);
                    foreach (var sdp in sdps)
                    {
                        ctx.Belrobex_Servicedependantproperties.DeleteOnSubmit(sdp);
                    }

                    // A submit that fails, for example because the database rejects the delete, is
                    // caught below and recorded. The caller learns of it only through result.
                    ctx.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteServiceDependantProperty: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteServiceDependantProperty",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteServiceDependantProperty : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Gets all the service dependant properties from the DB
        /// </summary>
        /// <returns>A list of Belrobex_Servicedependantproperty</returns> 
        /// <param name="contextId">The context of the caller</param>
        /// <param name="result">Returning errorcode</param>
        public List<Belrobex_Servicedependantproperty> GetAllServiceDependantProperties(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // ToList runs the compiled all-rows query once on this context. An empty table
                    // gives an empty list, not null.
                    var sdps = compiledGetAllServiceDependantProperties(ctx).ToList();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllServiceDependantProperties: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return sdps;
                }

                sw.Stop();
                // Here null means the context could not be obtained. This is different from the
                // empty list returned for an empty table.
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllServiceDependantProperties",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllServiceDependantProperties : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Inserts the external LAN termination 
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="extLanTermination">The external lan termination</param>
        /// <param name="result">Returning errorcode</param>
        /// <returns>the id of the externat_lan_termination</returns>
        public int InsertConnectionTermination(int contextId, Belrobex_Extlantermination extLanTermination, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The termination is staged and committed in the same call, so it is saved by
                    // this call alone and not batched with other pending work.
                    ctx.Belrobex_Extlanterminations.InsertOnSubmit(extLanTermination);
                    ctx.SubmitChanges();

                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertConnectionTermination: time in method: {0} ms", sw.ElapsedMilliseconds);

                    // As with the other inserts, ExtLanTerm_Id is read after the commit, so it
                    // reflects a key the database assigned when the mapping writes it back.
                    return extLanTermination.ExtLanTerm_Id;
                }

                sw.Stop();
                return -1;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertConnectionTermination",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertConnectionTermination : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Returns the external lan termination with specifed id
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="extLanTermId">The external lan termination id</param>
        /// <param name="result">Returning errorcode</param>  
        /// <returns>The external lan termination</returns>
        public Belrobex_Extlantermination GetExternalLanTermination(int contextId, int extLanTermId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // Matches are loaded through the compiled id query. A non-empty list gives its
                    // first element, and an empty one leads to DBNotFound and null.
                    var extLanTerminations = compiledExternalLanTerminationById(ctx, extLanTermId).ToList();
                    if (extLanTerminations.Count != 0)
                    {
                        sw.Stop();

                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetExternalLanTermination: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return extLanTerminations[0];
                    }

                    sw.Stop();
                    // Not-found is recorded in result before returning null. This separates it
                    // from a missing context, which adds nothing in this method.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExternalLanTermination",
                            "Requested L2 service not found");
                    return null;
                }

                sw.Stop();
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetExternalLanTermination",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExternalLanTermination : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Delete a Belrobex_Extlantermination in the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="extLanTerminationId">The id of the Belrobex_Extlantermination</param>
        /// <param name="result">Returning errorcode</param>        
        public void DeleteConnectionTermination(int contextId, int extLanTerminationId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // Every row whose ExtLanTerm_Id equals the given id is queued for deletion. An
                    // unknown id queues none and is not treated as an error.
                    var extLanTermiantion = ctx.Belrobex_Extlanterminations.Where(elt => elt.ExtLanTerm_Id == extLanTerminationId);
                    foreach (var elt in extLanTermiantion)
                    {
                        ctx.Belrobex_Extlanterminations.DeleteOnSubmit(elt);
                    }

                    // SubmitChanges is called even when nothing was queued, so the timing log
                    // appears for unknown ids as well.
                    ctx.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteConnectionTermination: time in method: {0} ms", sw.ElapsedMilliseconds);
                }

            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteConnectionTermination",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteConnectionTermination : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Gets all the Belrobex_Extlantermination from the DB
        /// </summary>
        /// <returns>A list of Belrobex_Extlantermination</returns> 
        /// <param name="contextId">The context of the caller</param>
        /// <param name="result">Returning errorcode</param>
        public List<Belrobex_Extlantermination> GetAllExterlanLanTerminations(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // Runs the static all-rows query on this call's context. The returned list is
                    // already filled, so iterating it again does not run the query again.
                    var extLanTerminations = compiledGetAllExternalLanTerminations(ctx).ToList();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllExterlanLanTerminations: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return extLanTerminations;
                }

                sw.Stop();
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllExterlanLanTerminations",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllExterlanLanTerminations : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return null;
            }
        }

        #region Daemons

        /// <summary>
        /// Compiled method to fetch all Belrobex_Daemon
        /// </summary>
        private static Func<ConfigDatabaseDataContext, IQueryable<Belrobex_Daemon>> compiledGetAllDaemons =
                CompiledQuery.Compile((ConfigDatabaseDataContext ctx) => from daemon in ctx.Belrobex_Daemons select daemon);

        /// <summary>
        /// Compiled method to fetch all Belrobex_Daemon linked to a master boot daemon
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, IQueryable<Belrobex_Daemon>> compiledGetAllDaemonsByMasterBootDaemonId =
                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int masterBootDaemonId) => 
				from daemon in ctx.Belrobex_Daemons 
				where daemon.Lnk_Belrobex_MasterBootDaemon == masterBootDaemonId
				select daemon);

        /// <summary>
        /// Add a new Belrobex_Daemon to the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="daemon">The Belrobex_Daemon that has to be added</param>
        /// <param name="result">Returning errorcode</param>
        /// <returns>The id of the new daemon</returns>
        public int InsertBelrobexDaemon(int contextId, Belrobex_Daemon daemon, ref MethodResult result)
        {
            // The daemon and feature toggle methods also log their name on entry. A call that
            // fails before any database work still leaves a trace.
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertBelrobexDaemon");
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The daemon is staged and committed on the same context. Any
                    // Lnk_Belrobex_MasterBootDaemon value already set on it is saved as given.
                    ctx.Belrobex_Daemons.InsertOnSubmit(daemon);
                    ctx.SubmitChanges();

                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertBelrobexDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);

                    // Daemon_Id is read after the commit, so it carries the key assigned on insert
                    // when the mapping writes it back.
                    return daemon.Daemon_Id;
                }

                sw.Stop();
                // -1 here means no usable context. This method adds no error code on that path.
                return -1;

            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertBelrobexDaemon",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertBelrobexDaemon : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Gets the Belrobex_Daemon with the specified id from the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="daemonId">The id of the Belrobex_Daemon</param>
        /// <param name="result">Returning errorcode</param>
        /// <returns>The Belrobex_Daemon</returns>
        public Belrobex_Daemon GetBelrobexDaemon(int contextId, int daemonId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetBelrobexDaemon");
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The Where narrows the rows to the requested id, and OrderBy sorts the
                    // matches by ascending Daemon_Priority. If several rows carried the same id,
                    // the lowest priority value wins: priorities 5 and 2 give the row with 2. With
                    // a unique id the ordering has no effect.
                    List<Belrobex_Daemon> daemons = ctx.Belrobex_Daemons.Where(i => i.Daemon_Id == daemonId).OrderBy(i => i.Daemon_Priority).ToList();
                    if (daemons.Count != 0)
                    {
                        sw.Stop();

                        Logging.Write(KnownTracer.Database, TracingLevel.Information,
                                "DB: GetBelrobexDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return daemons[0];
                    }

                    sw.Stop();
                    // A missing daemon adds DBNotFound and returns null, matching the other
                    // single-row getters.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetBelrobexDaemon",
                            "Requested componenttype not found");
                    return null;
                }

                sw.Stop();
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetBelrobexDaemon",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetBelrobexDaemon : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Delete an Belrobex_Daemon in the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="daemonId">The id of the Belrobex_Daemon</param>
        /// <param name="result">Returning errorcode</param>       
        public void DeleteDaemon(int contextId, int daemonId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DeleteDaemon");
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The deferred query loads the matching daemons when enumerated, and each one
                    // is queued for deletion. Other daemons whose Lnk_Belrobex_MasterBootDaemon
                    // holds this id are not changed by this method.
                    var daemons = ctx.Belrobex_Daemons.Where(daemon => daemon.Daemon_Id == daemonId);
                    foreach (var daemon in daemons)
                    {
                        ctx.Belrobex_Daemons.DeleteOnSubmit(daemon);
                    }

                    // All queued deletions commit together. An unknown id commits nothing and
                    // reports no error.
                    ctx.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteDaemon",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteDaemon : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Modify an Belrobex_Daemon in the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="daemonId">The id of the Belrobex_Daemon</param>
        /// <param name="ipAddress">The ip of the the daemon</param>
        /// <param name="result">Returning errorcode</param>       
        public void ModifyDaemon(int contextId, int daemonId, string ipAddress, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "ModifyDaemon");
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // ToList loads the matches as entities tracked by this context. Changing a
                    // property on a loaded entity is what SubmitChanges later writes back.
                    var daemons = ctx.Belrobex_Daemons.Where(daemon => daemon.Daemon_Id == daemonId).ToList();
                    if (daemons != null && daemons.Count != 0)
                    {
                        // Only the first match gets the new address. ipAddress is stored as given,
                        // with no parsing in this method.
                        daemons[0].Daemon_IP_Address = ipAddress;
                        // SubmitChanges runs only when a daemon was found. Otherwise nothing is
                        // written and no error code is added, so an unknown id looks like success
                        // to the caller.
                        ctx.SubmitChanges();
                    }

                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: ModifyDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ModifyDaemon",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ModifyDaemon : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Gets all the Belrobex_Daemon from the DB
        /// </summary>
        /// <returns>A list of Belrobex_Daemon</returns> 
        /// <param name="contextId">The context of the caller</param>
        /// <param name="result">Returning errorcode</param>
        public List<Belrobex_Daemon> GetAllDaemons(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // Loads every daemon row through the static compiled query. Unlike
                    // GetBelrobexDaemon there is no ordering, so the list order is whatever the
                    // database returns.
                    var daemons = compiledGetAllDaemons(ctx).ToList();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllDaemons: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return daemons;
                }

                sw.Stop();
                // null means the context could not be obtained. An empty daemon table gives an
                // empty list instead.
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllDaemons",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllDaemons : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return null;
            }
        }


        /// <summary>
        /// Gets all the Belrobex_Daemon linked to a master boot daemon from the DB
        /// </summary>
        /// <returns>A list of Belrobex_Daemon</returns> 
        /// <param name="contextId">The context of the caller</param>
        /// <param name="masterBootDaemonId">The id of the master boot daemon</param>
        /// <param name="result">Returning errorcode</param>
        public List<Belrobex_Daemon> GetAllDaemonsOfMasterBootDaemon(int contextId, int masterBootDaemonId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // Returns only daemons whose Lnk_Belrobex_MasterBootDaemon equals
                    // masterBootDaemonId. A master with no linked daemons gives an empty list and
                    // no error code, unlike the single-row getters, which add DBNotFound.
                    var daemons = compiledGetAllDaemonsByMasterBootDaemonId(ctx,masterBootDaemonId).ToList();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllDaemonsOfMasterBootDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return daemons;
                }

                sw.Stop();
                return null;
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllDaemonsOfMasterBootDaemon",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllDaemonsOfMasterBootDaemon : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                // On an exception null is returned. An empty list therefore always means the query
                // ran and found no linked daemons.
                return null;
            }
        }

        /// <summary>
        /// Link a daemon to a master boot daemon
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="daemonId">The id of the Belrobex_Daemon</param>
        /// <param name="masterBootDaemonId">The id of the master boot daemon</param>
        /// <param name="result">Returning errorcode</param>       
        public void LinkDaemonToMasterBootDaemon(int contextId, int daemonId, int masterBootDaemonId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "LinkDaemonToMasterBootDaemon");
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The daemon is loaded so its link field can be changed on a tracked entity.
                    // Only the first match is updated.
                    var daemons = ctx.Belrobex_Daemons.Where(daemon => daemon.Daemon_Id == daemonId).ToList();
                    if (daemons != null && daemons.Count != 0)
                    {
                        // The new master id overwrites any earlier link, since a daemon holds a
                        // single Lnk_Belrobex_MasterBootDaemon value. masterBootDaemonId is not
                        // looked up here, and SubmitChanges sends it as given.
                        daemons[0].Lnk_Belrobex_MasterBootDaemon = masterBootDaemonId;
                        // As in ModifyDaemon, an unknown daemonId skips the submit and adds no
                        // error code.
                        ctx.SubmitChanges();
                    }

                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: LinkDaemonToMasterBootDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception exc)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkDaemonToMasterBootDaemon",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkDaemonToMasterBootDaemon : {0}",
                            exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
            }
        }

        #endregion

        #region FeatureToggles

        /// <summary>
        /// Add a new Belrobex_Feature_Toggle to the DB
        /// </summary>
        /// <param name="contextId">The context of the caller</param>
        /// <param name="featureToggle">The Belrobex_Feature_Toggle that has to be added</param>
        /// <param name="result">Returning errorcode</param>
        /// <returns>The id of the feature toggle</returns>
        public int InsertBelrobexFeatureToggle(int contextId, Belrobex_Feature_Toggle featureToggle, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertBelrobexFeatureToggle");
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext ctx = GetDatabaseContext(contextId, ref result);
                if (result.Success && ctx != null)
                {
                    // The toggle is staged and committed at once. The method returns
                    // FeatureToggle_Id read from the entity after the commit, or -1 when no
                    // context was obtained or the insert threw.
                    ctx.Belrobex_Feature_Toggles.InsertOnSubmit(featureToggle);
                    ctx.SubmitChanges();

                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertBelrobexFeatureToggle: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return featureToggle.FeatureToggle_Id;
                }

                sw.Stop();
                return -1;

            }
            catch (Exception exc)
            {
                sw.Stop();
                // The failure is recorded under this method's name. The -1 that follows is the
                // same sentinel every insert in this file returns from its catch.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertBelrobexFeatureToggle",
                                                       exc.Message));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertBelrobexFeatureToggle : {0}",
                        exc.Message + " " + (exc.InnerException != null ? exc.InnerException.ToString() : ""));
                return -1;
            }
        }

        #endregion
    }
}
