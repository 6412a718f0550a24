/*
 * Provides data access for external LAN access rows, northbound counters, master boot daemons and
 * measurements, plus a stored-procedure call on the measured model, as part of the ConfigDbAccess
 * class. Every method takes a context id and gets a data context from GetDatabaseContext, except
 * the two counter reads, which filter a table returned by CacheManager. Writes queue inserts,
 * deletes or field changes on the context and then call SubmitChanges once, so one call sends
 * every queued change together. Failures are never thrown to the caller: exceptions are caught,
 * added to the caller's ref MethodResult as generalExceptionInMethod and logged with the inner
 * exception text. Each method times itself with a Stopwatch and logs the elapsed milliseconds when
 * it succeeds, while failure values differ by method: null, -1 or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Devart.Data.Linq;
using Devart.Data.MySql.Linq;
using Quavanex.Linq;
using BELROBEX.CommonDatabaseAccess;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
		/// <summary>
		/// Looks up one external LAN access row by id through the compiled query
		/// compiledAccessExtLanById and returns the first match. It returns null in three cases:
		/// the context is unavailable (no error code is added here), no row matches
		/// (L2ServiceNotFound is added and logged), or an exception is caught
		/// (generalExceptionInMethod is added).
		/// </summary>
		public Belrobex_Accessexternallan GetAccessExtLan(int contextId, int accessExtLanId, ref Common.MethodResult result)
        {
            // Timing starts before the context lookup, so the logged time covers the lookup as
            // well as the query.
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);
                // result is shared and passed by ref, so Success is read only after
                // GetDatabaseContext has had its chance to change it. If an earlier call already
                // left Success false on the same result, this method does no work and returns
                // null.
                if (result.Success && dataContext != null)
                {
	                // ToList runs the query once and materializes the rows, so the count check and
	                // index below work on a list and do not query again.
	                var results = compiledAccessExtLanById.Invoke(dataContext, accessExtLanId).ToList ();

	                if (results.Count != 0)
	                {
		                // The stopwatch is stopped before logging, so the log write itself is not
		                // counted.
		                sw.Stop();
		                Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetAccessExtLan: time in method: {0} ms", sw.ElapsedMilliseconds);

		                // If several rows share the id, the first in query order is returned.
		                return results[0];
	                }
	                
	                sw.Stop();

	                // Recording the miss as an error code lets callers tell "not found" apart from
	                // an unavailable context, where this method adds no code.
	                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.L2ServiceNotFound));

	                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		                "GetAccessExtLan", "Requested L2 service not found");

	                return null;
                }

                // Reached when the context is unavailable. The stopwatch is stopped, but no timing
                // is logged on this path.
                sw.Stop();

                return null;
            }
            catch (Exception error)
            {
	            sw.Stop();
				// The exception is recorded rather than rethrown, so after a null return the
				// caller must inspect result to tell a failure from a miss.
				result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "GetAccessExtLan", error.Message));

				Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
	                "GetAccessExtLan : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));

                return null;
            }
        }

        /// <summary>
        /// Marks every row whose AccessExtLan_Id equals the given id for deletion and sends the
        /// deletes with one SubmitChanges. An id with no matching rows is not an error:
        /// SubmitChanges runs with nothing queued and only the timing is logged.
        /// </summary>
        public void DeleteAccessExtLan(int contextId, int accessExtLanId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && dataContext != null)
                {
                    // DeleteOnSubmit only queues a delete on the context for each row the query
                    // yields. No row leaves the database until SubmitChanges.
                    foreach (var accessExtLan in dataContext.Belrobex_Accessexternallans.Where(ael => ael.AccessExtLan_Id == accessExtLanId))
                    {
                        dataContext.Belrobex_Accessexternallans.DeleteOnSubmit(accessExtLan);
                    }
                    // One call sends all queued deletes. An exception here goes to the catch below
                    // and is reported through result.
                    dataContext.SubmitChanges();
                    sw.Stop();
                    Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: DeleteAccessExtLan: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception error)
            {
	            sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "DeleteAccessExtLan", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "DeleteAccessExtLan : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
            }
        }

		/// <summary>
		/// Returns every external LAN access row from the compiled query
		/// compiledGetAllAccessExtLans as a list. Null means the context was unavailable or an
		/// exception was caught, while an empty list means the query ran and found no rows.
		/// </summary>
		public List<Belrobex_Accessexternallan> GetAllAccessExtLans(int contextId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);
                // Same guard as in GetAccessExtLan: nothing is queried unless result is still
                // successful and a context came back.
                if (result.Success && dataContext != null)
                {
                    var listOfItems = compiledGetAllAccessExtLans.Invoke(dataContext).ToList();

                    sw.Stop();
                    Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetAllAccessExtLans: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return listOfItems;
                }

				sw.Stop();

				return null;
            }
            catch (Exception error)
            {
				sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "Belrobex_Accessexternallan", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "Belrobex_Accessexternallan : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));

                return null;
            }
        }

        /// <summary>
        /// Queues the given counter for insert, submits it and returns its Northbound_Counter_Id.
        /// It returns -1 if the context is unavailable or the insert throws. The caller's own
        /// object is what gets attached to the context and inserted.
        /// </summary>
        public int InsertNorthboundCounter(int contextId, Belrobex_Northbound_Counter northboundCounter, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    dataContext.Belrobex_Northbound_Counters.InsertOnSubmit(northboundCounter);
                    dataContext.SubmitChanges();
                    sw.Stop ();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: InsertNorthboundCounter: time in method: {0} ms", sw.ElapsedMilliseconds);
                    // The id is read only after SubmitChanges, so if the mapping writes a
                    // generated key back on insert, that key is the one returned.
                    return northboundCounter.Northbound_Counter_Id;
                }

                sw.Stop();

                // No error code is added on this path, so callers must treat -1 itself as the
                // failure signal.
                return -1;
            }
            catch (Exception error)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "InsertNorthboundCounter", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "InsertNorthboundCounter : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
                
				sw.Stop();
                
				return -1;
            }
        }

        /// <summary>
        /// Reads counters from the table CacheManager returns for the context instead of querying
        /// through a data context, and keeps those whose Lnk_Belrobex_NetworkElements equals
        /// networkElementId. It returns an empty list, not null, both when nothing matches and when
        /// an exception is caught, so callers can iterate without a null check but must read result
        /// to spot a failure.
        /// </summary>
        public List<Belrobex_Northbound_Counter> GetAllNorthBoundCountersOfNetworkElement(int contextId, int networkElementId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                // Example: if the cached counters are linked to network elements 3, 3 and 7 and
                // networkElementId is 3, the returned list holds the first two.
                var northboundCounters = CacheManager.GetTableFromCache<Belrobex_Northbound_Counter>(contextId,ref result).Where(i => i.Lnk_Belrobex_NetworkElements == networkElementId).ToList();
				sw.Stop();
				Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetAllNorthBoundCountersOfNetworkElement: time in method: {0} ms", sw.ElapsedMilliseconds);
				return northboundCounters;
            }
            catch (Exception error)
            {
				sw.Stop();
	            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "GetAllNorthBoundCountersOfNetworkElement", error.Message));

	            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		            "GetAllNorthBoundCountersOfNetworkElement : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));

                // The empty list on failure matches the no-match case, and only the error code
                // added above tells the two apart.
                return new List<Belrobex_Northbound_Counter>();
            }
        }

        /// <summary>
        /// Finds one counter by Northbound_Counter_Id in the cached table and returns the first
        /// match, or null. A miss adds DBNotFound and logs an error, and an exception adds
        /// generalExceptionInMethod, so both kinds of null carry an error code.
        /// </summary>
        public Belrobex_Northbound_Counter GetNorthBoundCounterById(int contextId, int northBoundCounterId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                // Example: if the cached table holds counters with ids 4, 9 and 12 and
                // northBoundCounterId is 9, the list has one element and that element is returned.
                var northboundCountersList = CacheManager.GetTableFromCache<Belrobex_Northbound_Counter>(contextId,ref result).Where(i => i.Northbound_Counter_Id == northBoundCounterId).ToList();

                if (northboundCountersList.Count != 0)
                {
	                sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetNorthBoundCounterById: time in method: {0} ms", sw.ElapsedMilliseconds);
	                return northboundCountersList[0];
                }
                
				// A miss in the cached table is reported as DBNotFound, the same code
				// GetBelrobexMasterBootDaemon uses for a miss.
				result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.DBNotFound));

				Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
	                "GetNorthBoundCounterById", "Requested northbound counter not found");
				sw.Stop();
                
				return null;
            }
            catch (Exception error)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "GetNorthBoundCounterById", error.Message));

	            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		            "GetNorthBoundCounterById : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
				sw.Stop();
                return null;
            }
        }

        /// <summary>
        /// Queues deletion of every counter with the given Northbound_Counter_Id and submits once.
        /// Zero matches deletes nothing and adds no error.
        /// </summary>
        public void DeleteNorthBoundCounter(int contextId, int northBoundCounterId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null && result.Success && dataContext != null)
                {
                    foreach (var counter in dataContext.Belrobex_Northbound_Counters.Where(le => le.Northbound_Counter_Id == northBoundCounterId))
                    {
                        dataContext.Belrobex_Northbound_Counters.DeleteOnSubmit(counter);
                    }
                    // As with the other deletes, nothing leaves the database until this call sends
                    // the queued deletes together.
                    dataContext.SubmitChanges();
                    sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: DeleteNorthBoundCounter: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception error)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "DeleteNorthBoundCounter", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "DeleteNorthBoundCounter : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
				sw.Stop();
            }
        }

        /// <summary>
        /// Inserts the given master boot daemon and returns its MasterBootDaemon_Id after the
        /// submit. It returns -1 if the context is unavailable or an exception is caught, and only
        /// the exception case adds an error code.
        /// </summary>
        public int InsertBelrobexMasterBootDaemon(int contextId, Belrobex_Masterbootdaemon masterBootdaemon, ref Common.MethodResult result)
        {
	        // This entry log comes before the stopwatch starts, so it is not part of the measured
	        // time. Most daemon methods in this class log their name this way on entry.
	        Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "InsertBelrobexMasterBootDaemon");
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    dataContext.Belrobex_Masterbootdaemons.InsertOnSubmit(masterBootdaemon);
                    dataContext.SubmitChanges();
                    sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: InsertBelrobexMasterBootDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
	                // Read after SubmitChanges for the same reason as in InsertNorthboundCounter.
	                return masterBootdaemon.MasterBootDaemon_Id;
                }

                sw.Stop();
                
				return -1;
            }
            catch (Exception error)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "InsertBelrobexMasterBootDaemon", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "InsertBelrobexMasterBootDaemon : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));

				sw.Stop();
				return -1;
            }
        }

        /// <summary>
        /// Queries the daemon table directly on the context, not through a compiled query or the
        /// cache, and returns the first daemon with the given id. It returns null in three cases:
        /// with DBNotFound on a miss, with no code when the context is unavailable, and with
        /// generalExceptionInMethod on an exception.
        /// </summary>
        public Belrobex_Masterbootdaemon GetBelrobexMasterBootDaemon(int contextId, int masterBootdaemonId, ref Common.MethodResult result)
        {
	        Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "GetBelrobexMasterBootDaemon");

            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    // ToList materializes the matches, so Count and the index below run on a list
                    // instead of sending further queries.
                    var masterBootDaemonList = dataContext.Belrobex_Masterbootdaemons
                                                .Where(i => i.MasterBootDaemon_Id == masterBootdaemonId).ToList();

                    if (masterBootDaemonList.Count != 0)
                    {
	                    sw.Stop();
						Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetBelrobexMasterBootDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
	                    return masterBootDaemonList[0];
                    }

	                sw.Stop();
					result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.DBNotFound));

					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		                "GetBelrobexMasterBootDaemon", "Requested MasterBootDaemon not found");

                    // On a miss the error code is added before logging, so the error is already in
                    // result when the caller checks it.
                    return null;
                }
                
				sw.Stop();
                
				return null;
            }
            catch (Exception error)
            {
				sw.Stop ();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "GetBelrobexMasterBootDaemon", error.Message));

				Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
					"GetBelrobexMasterBootDaemon : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));

                return null;
            }
        }

        /// <summary>
        /// Queues deletes for all daemons with the given id and submits once. Zero matches deletes
        /// nothing and adds no error.
        /// </summary>
        public void DeleteMasterBootDaemon(int contextId, int masterBootDaemonId, ref Common.MethodResult result)
        {
	        Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "DeleteMasterBootDaemon");
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    // daemons is a deferred query that runs when the foreach enumerates it, and
                    // DeleteOnSubmit inside the loop only queues each row.
                    var daemons = dataContext.Belrobex_Masterbootdaemons.Where(daemon => daemon.MasterBootDaemon_Id == masterBootDaemonId);
                    foreach (var daemon in daemons)
                    {
                        dataContext.Belrobex_Masterbootdaemons.DeleteOnSubmit(daemon);
                    }
                    dataContext.SubmitChanges();
                    sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: DeleteMasterBootDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception error)
            {
	            sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "DeleteMasterBootDaemon", error.Message));

	            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		            "DeleteMasterBootDaemon : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Overwrites all five IP address fields and the Running flag of the daemon with the given
        /// id, then submits. Every field is replaced, including with null strings if those are
        /// passed, so a caller changing one address must pass the current values for the others. If
        /// no daemon has that id, nothing is written, no error is added and the timing is still
        /// logged as on success.
        /// </summary>
        public void ModifyMasterBootDaemon(int contextId, int masterBootDaemonId, string lanIpAddress, string dcnIpAddress, string nodeIpAddress, string backupDcnIpAddress, string backupNodeIpAddress, bool running, ref Common.MethodResult result)
        {
	        Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "ModifyMasterBootDaemon");
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    var masterBootDaemonList = dataContext.Belrobex_Masterbootdaemons.Where(daemon => daemon.MasterBootDaemon_Id == masterBootDaemonId).ToList();
                    if (masterBootDaemonList != null && masterBootDaemonList.Count != 0)
                    {
                        // Only the first match is changed. The context tracks this loaded entity,
                        // so assigning its properties is enough for SubmitChanges to write them.
                        Belrobex_Masterbootdaemon masterBootDaemon = masterBootDaemonList[0];
                        masterBootDaemon.MasterBootDaemon_LanIpAddress = lanIpAddress;
                        masterBootDaemon.MasterBootDaemon_DcnIpAddress = dcnIpAddress;
                        masterBootDaemon.MasterBootDaemon_NodeIpAddress = nodeIpAddress;
                        masterBootDaemon.MasterBootDaemon_BackupDcnIpAddress = backupDcnIpAddress;
                        masterBootDaemon.MasterBootDaemon_BackupNodeIpAddress = backupNodeIpAddress;
                        masterBootDaemon.MasterBootDaemon_Running = running;
                        // Called only when a row was found, so a miss sends no update.
                        dataContext.SubmitChanges();
                    }
                    sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: ModifyMasterBootDaemon: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception error)
            {
	            sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "ModifyMasterBootDaemon", error.Message));

	            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		            "ModifyMasterBootDaemon : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Sets only MasterBootDaemon_Running on the daemon with the given id and leaves its
        /// addresses untouched, so it is the narrow alternative to ModifyMasterBootDaemon. A
        /// missing id is silent: nothing is written and no error code is added.
        /// </summary>
        public void MasterBootDaemonChangeRunning(int contextId, int masterBootDaemonId, bool running, ref Common.MethodResult result)
        {
	        Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "MasterBootDaemonChangeRunning");
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && dataContext != null)
                {
                    var masterBootDaemonList = dataContext.Belrobex_Masterbootdaemons.Where(daemon => daemon.MasterBootDaemon_Id == masterBootDaemonId).ToList();
                    if (masterBootDaemonList != null && masterBootDaemonList.Count != 0)
                    {
                        Belrobex_Masterbootdaemon masterBootDaemon = masterBootDaemonList[0];
                        // Only this one tracked property changes, so SubmitChanges has only the
                        // Running flag to write for this row.
                        masterBootDaemon.MasterBootDaemon_Running = running;
                        dataContext.SubmitChanges();
                    }
                    sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: MasterBootDaemonChangeRunning: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception error)
            {
	            sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "MasterBootDaemonChangeRunning", error.Message));

	            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		            "MasterBootDaemonChangeRunning : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
            }
        }

		/// <summary>
		/// Returns every daemon through the compiled query compiledGetAllMasterBootDaemons. It
		/// returns null, not an empty list, when the context is unavailable or an exception is
		/// caught, so callers must null-check, unlike with GetAllMeasurements.
		/// </summary>
		public List<Belrobex_Masterbootdaemon> GetAllMasterBootDaemons(int contextId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && dataContext != null)
                {
                    var listOfDaemons = compiledGetAllMasterBootDaemons.Invoke(dataContext).ToList();

                    sw.Stop();
                    Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetAllMasterBootDaemons: time in method: {0} ms", sw.ElapsedMilliseconds);

                    return listOfDaemons;
                }
                
				sw.Stop();
                
				return null;

            }
            catch (Exception error)
            {
	            sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "GetAllMasterBootDaemons", error.Message));

	            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
		            "GetAllMasterBootDaemons : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));

                return null;
            }
        }

        /// <summary>
        /// Calls the stored procedure Sp_DeleteMeasuredModel on the resolved context, passing
        /// timeStamp through unchanged. Timing is logged in the finally block, so it appears on
        /// every path, including an unavailable context and a caught exception.
        /// </summary>
        public void ClearMeasuredModel(int contextId, string timeStamp, ref Common.MethodResult result)
        {
	        var sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
	                Common.Logging.Write (Common.KnownTracer.Database, Common.TracingLevel.Information, "ClearMeasuredModel: clearing via stored procedure");
	                // The procedure is invoked only after the context check passes, so an
	                // unavailable context skips it without adding an error code here.
	                context.Sp_DeleteMeasuredModel (timeStamp);
					// The flag is set after the procedure call and before SubmitChanges, so the
					// submit runs with it already set.
					context.StoredProcedureExecuted = true;
					context.SubmitChanges();
                }
            }
            catch (Exception error)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "ClearMeasuredModel", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "ClearMeasuredModel : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
            }
            finally
            {
	            sw.Stop ();
				Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "ClearMeasuredModel : elapsed time {0}", sw.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Inserts a measurement and returns its Int64 Measurement_Id after the submit, or -1.
        /// Unlike the other inserts here, an unavailable context also adds
        /// nonExistingTransactionContextId to result, so every -1 from this method comes with an
        /// error code.
        /// </summary>
        public Int64 InsertMeasurement(int contextId, Belrobex_Measurement measurement, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    dataContext.Belrobex_Measurements.InsertOnSubmit(measurement);
                    dataContext.SubmitChanges();
                    sw.Stop ();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: InsertMeasurement: time in method: {0} ms", sw.ElapsedMilliseconds);

                    // Read after SubmitChanges, as in the other inserts, so a key written back on
                    // insert is returned.
                    return measurement.Measurement_Id;
                }

                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.nonExistingTransactionContextId, "InsertMeasurement"));
                sw.Stop();
                
				return -1;
            }
            catch (Exception error)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "InsertMeasurement", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "InsertMeasurement : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
                sw.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Queues deletion of every measurement with the given Int64 id and submits once, and zero
        /// matches is not an error. Unlike the other deletes, an unavailable context adds
        /// nonExistingTransactionContextId, so that case shows up in result.
        /// </summary>
        public void DeleteMeasurement(int contextId, Int64 measurementId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);
                if (result.Success && dataContext != null)
                {
                    // The query runs as the foreach enumerates it, and each matching row is only
                    // queued. The deletes are sent together by the SubmitChanges that follows.
                    foreach (var measurement in dataContext.Belrobex_Measurements.Where(measurement => measurement.Measurement_Id == measurementId))
                    {
                        dataContext.Belrobex_Measurements.DeleteOnSubmit(measurement);
                    }
                    dataContext.SubmitChanges();
                    sw.Stop();
					Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: DeleteMeasurement: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
                else
                {
	                sw.Stop();
                    result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.nonExistingTransactionContextId, "InsertMeasurement"));
                }
            }
            catch (Exception error)
            {
                sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "DeleteMeasurement", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "DeleteMeasurement : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
            }
        }

		/// <summary>
		/// Returns all measurements through the compiled query compiledGetMeasurements. Every
		/// failure path returns an empty list and adds an error code:
		/// nonExistingTransactionContextId for an unavailable context and generalExceptionInMethod
		/// for an exception. An empty list alone does not mean the table is empty, so callers
		/// should check result.
		/// </summary>
		public List<Belrobex_Measurement> GetAllMeasurements(int contextId, ref Common.MethodResult result)
        {
            var sw = Stopwatch.StartNew();
	        try
            {
                var dataContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dataContext != null)
                {
                    var measurements = compiledGetMeasurements.Invoke(dataContext).ToList();

                    sw.Stop();
                    Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Information, "DB: GetAllMeasurements: time in method: {0} ms", sw.ElapsedMilliseconds);
                    
					return measurements;
                }

                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.nonExistingTransactionContextId, "GetAllMeasurements"));
                
				sw.Stop();
                
				// A new empty list is returned instead of null, so callers that only iterate need
				// no null check.
				return new List<Belrobex_Measurement>();

            }
            catch (Exception error)
            {
                sw.Stop();
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "GetAllMeasurements", error.Message));

                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error,
                    "GetAllMeasurements : {0}", error.Message + " " + (error.InnerException != null ? error.InnerException.ToString() : ""));
                
				return new List<Belrobex_Measurement>();
            }
        }
    }
}
